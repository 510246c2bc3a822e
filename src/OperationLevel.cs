/*
 * A serializable settings record for one level of an operation.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OperationLevel
{
	public int levelWidth, levelHeight;
	
	public string objective;
	public float difficulty;
	public float burglaryGoal;
	public int sequenceLength;
	public int healthBoxes;
	public string itemString;//default: rr
	public string enemyString;
	
	public float density;
	public float wallMultiplier;
	public List<string> items;

	public int endingLevel;

	/// <summary>
	/// The constructor sets only these fields, so every other field keeps its C# default.
	/// </summary>
	public OperationLevel()
	{
		burglaryGoal = -1;
		sequenceLength = -1;
		itemString = "rr";
		density = .3f;
		wallMultiplier = 1;
	}
}
