using UnityEngine;

public static partial class SceneComposer
{
	/// <summary>
	/// The first scene: the boot singletons and the studio intro (scissors, hammer or nunchucks).
	/// The two intro layers start hidden; only the scissors intro shows them.
	/// </summary>
	static void SplashScreen()
	{
		Boot();
		Tables();
		MainCamera();

		Transform gui = GUIRoot();
		blindGUILayer background = Layer("Background Layer", gui, 0f);
		blindGUILayer scissors = Layer("Scissors Layer", gui, 0f);
		blindGUILayer studio = Layer("Studio Layer", gui);

		SplashScreenControl splash = Add<SplashScreenControl>("Splash Screen");
		splash.backgroundLayer = background;
		splash.scissorsLayer = scissors;
		splash.backgroundGradient = Element<blindGUITexturedContainer>("Background Gradient", background.transform);
		splash.scissorBack = Element<blindGUITexturedContainer>("Scissor Back", scissors.transform);
		splash.scissorFront = Element<blindGUITexturedContainer>("Scissor Front", scissors.transform);
		splash.studioDisplay = Text("Studio Name", studio.transform);
		splash.scissorFrontAngles = new float[] { 0f, 45f };
		splash.scissorBackAngles = new float[] { 0f, -45f };
		splash.prefixes = new string[] { "Prefix A", "Prefix B", "Prefix C" };
		splash.suffixes = new string[] { "Suffix A", "Suffix B", "Suffix C" };

		// the intro finds the two handles by name, and their distance is the chain length
		GameObject nunchuck = Prefab("Nunchucks");
		Obj("Nunchuck Handle", nunchuck.transform);
		Obj("Nunchuck Handle 2", nunchuck.transform).transform.localPosition = new Vector3(0f, -1f, 0f);
		splash.nunchuckPrefab = nunchuck;
	}
}
