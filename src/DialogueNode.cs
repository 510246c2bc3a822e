/*
 * Plain serializable data for one named dialogue step: lines, responses and destinations.
 */
using UnityEngine;

[System.Serializable]public class DialogueNode {

	public string name;
	public string[] npcLines;
	public string[] playerResponses;
	public string[] responseDestinations;

}
