// Stand-in for the Steam client service and its managed wrapper (SteamworksManaged): records what the game sends.
using System.Collections.Generic;
using System.IO;
using SteamworksManaged;

/// <summary>
/// The global entry point to the Steam connection. SteamInterface is null when Steam is not
/// connected; here the connection is always up and the stats service records what it is sent.
/// </summary>
public static class Steamworks
{
	public static ISteam SteamInterface = new ISteam();
}

namespace SteamworksManaged
{
	public class ISteam
	{
		public IStats Stats = new IStats();
	}

	/// <summary>Steam user stats/achievements. Nothing leaves the machine; a test reads the lists.</summary>
	public class IStats
	{
		/// <summary>Achievements set, in order (a name set twice is listed once).</summary>
		public static List<string> Achievements = new List<string>();
		/// <summary>How many times StoreStats was called.</summary>
		public static int StoreCount;

		public bool SetAchievement(string name)
		{
			if (!Achievements.Contains(name)) Achievements.Add(name);
			return true;
		}

		public bool StoreStats()
		{
			StoreCount++;
			return true;
		}
	}

	/// <summary>
	/// The Steam session: whether it started, and the user's cloud files. No Steam client runs
	/// beside this build, so the session never starts. A cloud file holds one string per line and
	/// lives in the game's data folder under "Steam Cloud".
	/// </summary>
	public static class SteamManager
	{
		public static bool Initialized = false;

		public static string CloudFolder
		{
			get { return Path.Combine(UnityEngine.Application.dataPath, "Steam Cloud"); }
		}

		/// <summary>The named cloud file's lines, or null while it is not there.</summary>
		public static string[] LoadStringArray(string name)
		{
			string path = Path.Combine(CloudFolder, name + ".txt");
			if (!File.Exists(path)) return null;
			return File.ReadAllLines(path);
		}
	}
}
