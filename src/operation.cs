/*
 * A serializable description of an operation: its ordered list of levels, shared player settings
 * and mode flags, plus a cursor to the current level.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Operation
{
	public string title;
	public string description;
	public string unlockHint;
	public List<string> enemies;
	public float startingHealth;
	public float maxHealth;
	
	public List<OperationLevel> levels;
	public float highScore;
	public int cLevelIndex;
	public OperationLevel cLevel;
	
	public float multiplier;
	
	public int inventorySlots;
	public string[] mandatoryItems;
	
	public int scanners;
	
	public bool forceRectangularBuilding;
	
	public bool teleportFestival;
	
	public bool mashySmashyMode;
	
	public bool fpsMode;

	public Operation()
	{
		startingHealth = 1;
		maxHealth = 2;
		multiplier = 1.5f;
		inventorySlots = 2;
		mandatoryItems = new string[0];
	}

	/// <summary>
	/// cLevelIndex must be set first; SetLevel then points cLevel at that same OperationLevel
	/// object without copying it. An index outside levels throws.
	/// </summary>
	public virtual void SetLevel()
	{
		cLevel = levels[cLevelIndex];
	}
}
