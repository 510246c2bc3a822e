/*
 * Holds the settings for one generated building: level size, difficulty range and floor count come
 * from the caller. The chunk seed, color seed and window jitter are drawn from timing and
 * randomness.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Building {
	public int levelWidth;
	public int levelHeight;
	public int chunkSeed;
	public int colorSeed;
	public float startDifficulty;
	public float finalDifficulty;
	public int floors;
	public int currentFloor;
	public float windowJitter;
	public bool specialLevelUsed;
	
	public Building(int w, int h, float startDiff, float finalDiff, int floorCount) {
		levelWidth = w;
		levelHeight = h;
		startDifficulty = startDiff;
		finalDifficulty = finalDiff;
		floors = floorCount;

		// The seed mixes real time, a random factor and the frame count, so buildings created on
		// different frames get different chunk seeds.
		chunkSeed = (int) (Mathf.Floor(Time.realtimeSinceStartup * UnityEngine.Random.value * 797) + Time.frameCount);
		colorSeed = Time.frameCount;
		currentFloor = 0;
		windowJitter = UnityEngine.Random.Range(0f, 4f);
	}
}
