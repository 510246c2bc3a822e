using System;
using UnityEngine;

/// <summary>
/// Holds the game mode whose stats are being tracked for the current run.
/// </summary>
[Serializable]
public class StatTracker : MonoBehaviour
{
	[NonSerialized]
	public static TrackedGame asCurrentGame;
}

/// <summary>
/// A tracked game mode: its pizazz (the flourish shown with it) and its stat display.
/// </summary>
[Serializable]
public class TrackedGame
{
	public Component pizazz;
	public Component stat;
}

[Serializable]
public class AlphaSurvival : TrackedGame
{
}

[Serializable]
public class EndlessSurvival : TrackedGame
{
}

[Serializable]
public class Tutorial : TrackedGame
{
}

[Serializable]
public class BuildingCampaign : TrackedGame
{
}
