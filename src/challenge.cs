/*
 * Holds the settings for one challenge level. The parameterless constructor fills in defaults, and
 * a copy constructor duplicates an existing challenge. SetDimensions works out levelWidth and
 * levelHeight from the text in map, replacing the 16 by 16 defaults.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Challenge
{
	public string map;
	public int levelWidth, levelHeight;
	
	public string objective;
	public int sequenceLength;
	public List<string> enemies;
	public float density;
	
	public float startingHealth;
	public int inventorySlots;
	public List<string> inventoryItems;
	
	public float burglaryGoal;
	
	public float wallMultiplier;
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
	public Challenge altVersion;
		
	public Challenge()
	{
		map = "";
		levelWidth = 16;
		levelHeight = 16;
		
		objective = "sequence";
		sequenceLength = -1;
		enemies = new List<string>();
		inventoryItems = new List<string>();
		
		density = .3f;
		
		startingHealth = 1;
		inventorySlots = 0;
		
		burglaryGoal = .7f;
		
		wallMultiplier = 1;
		
		items = new List<string>();
		
		healthPacks = 0;
		
		trapDifficulty = .5f;
		
		infiniteCharge = false;
		
		bigFloorTraps = 0;
		scanItems = false;
		digCaves = false;
		allFurniture = false;
		
		forceHue = -1;
		
		alwaysSprint = false;
	}
	
	/// <summary>
	/// Fields are copied one by one, and the lists are assigned by reference, so the copy and the
	/// source share their enemies, inventoryItems and items lists; a change through either one
	/// shows in both.
	/// </summary>
	public Challenge (Challenge cloned)
	{
		map = cloned.map;
		levelWidth = cloned.levelWidth;
		levelHeight = cloned.levelHeight;
		
		objective = cloned.objective;
		sequenceLength = cloned.sequenceLength;
		enemies = cloned.enemies;
		density = cloned.density;
		
		startingHealth = cloned.startingHealth;
		inventorySlots = cloned.inventorySlots;
		inventoryItems = cloned.inventoryItems;
		
		burglaryGoal = cloned.burglaryGoal;
		
		wallMultiplier = cloned.wallMultiplier;
		
		items = cloned.items;
		
		healthPacks = cloned.healthPacks;
		
		trapDifficulty = cloned.trapDifficulty;
		
		infiniteCharge = cloned.infiniteCharge;
		
		allFurniture = cloned.allFurniture;
		
		bigFloorTraps = cloned.bigFloorTraps;
		
		alwaysSprint = cloned.alwaysSprint;
		
		scanItems = cloned.scanItems;

		forceHue = cloned.forceHue;
	
		digCaves = cloned.digCaves;
		
		title = cloned.title;
		alternateTitle = cloned.alternateTitle;
		fastestTime = cloned.fastestTime;
		
		description = cloned.description;
		altDescription = cloned.altDescription;
		enemyString = cloned.enemyString;
		itemString = cloned.itemString;
	}
	
	/// <summary>
	/// Width counts the characters before the first newline, and height counts newlines plus one.
	/// For example, "ab\ncd" gives a width of 2 and a height of 2. An empty map gives 0 by 1, and a
	/// trailing newline adds an extra row.
	/// </summary>
	public virtual void SetDimensions()
	{
		levelWidth = 0;
		levelHeight = 1;
		int i;
		bool writingTop =false;
		for(i=0;i<map.Length;i++)
		{
			if(map.Substring(i,1) == "\n")
			{
				levelHeight++;
				// Once the first newline is seen, later rows stop adding to the width, so rows of
				// different lengths are not compared.
				writingTop = true;
			}
			else if(!writingTop)
				levelWidth++;
			
		}
	}
}
