using UnityEngine;

public static partial class SceneComposer
{
	static void Game()
	{
		Boot();
		Tables();
		MainCamera();
	}
}
