/*
 * After its camera renders, asks InterfaceControl.instance to draw labels with that camera.
 */
using System;
using UnityEngine;

[Serializable]
public class SpacialUIControl : MonoBehaviour
{
	public SpacialUIControl()
	{
	}

	public new virtual void OnPostRender()
	{
		InterfaceControl.instance.RenderLabels(camera);
	}

	public new virtual void Main()
	{
	}
}
