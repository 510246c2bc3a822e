/*
 * Defines serializable data records for level generation: building edges, enemy and sequence
 * layouts with fitness scores, furniture placements, doors and obstacle descriptions. Only Room
 * holds logic, building a random subset of the given obstacles and making sure at least one chosen
 * piece has maxInstances of 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BuildingEdge {
	public Vector2 dir; 
	public int pos;
	public GameObject gameObject;
	public Vector3 insideNormal;
}

[System.Serializable]
public class EnemyPosition {
	public string type;
	public Vector2 position;
}
[System.Serializable]
public class EnemyLayout {
	public List<EnemyPosition> myPositions;
	public int tileTraps;
	public float fitness;
	public float elevatorPressure;
}

[System.Serializable]
public class SequenceLayout {
	public List<Vector2> myPositions;
	public float fitness;
}
[System.Serializable]
public class FurnitureLayout {
	public List<Vector2> gadgetPositions;
	public List<Vector2> healthPositions;
	public List<Vector2> upgradePositions;
	public List<PotentialFurniture>furnitureObjects;
	/// <summary>
	/// Lists start empty so callers can add positions straight away.
	/// </summary>
	public FurnitureLayout(){
		gadgetPositions = new List<Vector2>();
		healthPositions = new List<Vector2>();
		upgradePositions = new List<Vector2>();
		furnitureObjects = new List<PotentialFurniture>();
	}
}

[System.Serializable]
public class PotentialFurniture {
	public Obstacle myFurniture;
	public Vector3 myPosition;
	public float myRotation;
}
[System.Serializable]
public class Door {
	public Vector2 position;
	public int length;
	public Vector2 direction;
}

[System.Serializable]
public class Room {
	public List<Obstacle> furniturePieces;
	public Room(List<Obstacle> myAvailableObstacles){
		// Cleaning up this list
		int i;
		// Copies the input so the random removals below leave the caller's list intact.
		List<Obstacle> chosen = new List<Obstacle>();
		for(i = 0; i < myAvailableObstacles.Count; i++)
			chosen.Add(myAvailableObstacles[i]);
		// The integer Random.Range excludes its upper bound, so with 6 obstacles the room keeps 3,
		// 4 or 5.
		int maxObstacles = Random.Range (3, myAvailableObstacles.Count);
		while(chosen.Count > maxObstacles)
			chosen.RemoveAt(Random.Range (0, chosen.Count));
		furniturePieces = new List<Obstacle>();
		bool noobCheck = false;
		for(i = 0; i < chosen.Count; i++){
			furniturePieces.Add(chosen[i]);
			if(furniturePieces[furniturePieces.Count-1].maxInstances == 0)
				noobCheck = true;
		}
		// Obstacle is a class, so this sets maxInstances on the shared object the caller passed
		// in, not on a copy.
		if(!noobCheck)
			furniturePieces[Random.Range (0, furniturePieces.Count)].maxInstances = 0;
	}
}

[System.Serializable]
public class UpgradeBox {
	public string type;
	public GameObject myPrefab;
}
[System.Serializable]
public class Obstacle {
	public Vector2[] tiles;
	public bool[] stackableTiles;
	public float value;
	public int height;
	public bool floored;
	public GameObject graphic;
	public int maxInstances;
}
