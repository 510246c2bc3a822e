using UnityEngine;

public static partial class SceneComposer
{
	static void Menu()
	{
		Boot();
		Tables();
		MainCamera();
	}
}
