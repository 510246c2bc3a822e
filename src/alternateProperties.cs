/*
 * A serializable bundle of level settings with the same fields as Challenge, minus sequenceLength,
 * wallMultiplier and altVersion. It has no constructor or methods, so an instance made with new
 * starts with null strings and lists, zero numbers and false flags.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AlternateProperties
{
	public string map;
	public int levelWidth, levelHeight;
	
	public string objective;
	public List<string> enemies;
	public float density;
	
	public float startingHealth;
	public int inventorySlots;
	public List<string> inventoryItems;
	
	public float burglaryGoal;
	
	public List<string> items;
	
	public int healthPacks;
	
	public bool infiniteCharge;
	
	public bool allFurniture;
	public int bigFloorTraps;
	public bool alwaysSprint;
	public bool scanItems;
	public float forceHue;
	public bool digCaves;
	
	public float trapDifficulty;
	
	public string title;
	public string alternateTitle;
	public float fastestTime;
	
	public string description, altDescription;
	public string enemyString, itemString;
}
