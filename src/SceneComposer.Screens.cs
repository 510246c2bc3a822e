using UnityEngine;

public static partial class SceneComposer
{
	static void LittleBird() { Boot(); MainCamera(); }
	static void Intermission() { Boot(); MainCamera(); }
	static void Stats() { Boot(); MainCamera(); }
	static void Ending() { Boot(); MainCamera(); }
	static void Congrats() { Boot(); MainCamera(); }
}
