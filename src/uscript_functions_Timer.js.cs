/*
 * Serializable record that groups a timer type with its pie timer, container and guard target.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer
{
	public string type;
	public PieTimerControl myScript;
	public blindGUITexturedContainer myContainer;
	public Transform myTarget;
	public GuardControl myTargetScript;
}
