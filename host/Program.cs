// The start: plays the engine's part. Composes the first scene, runs the frames at the fixed step,
// presses the keys given, and prints each scene load, the game's log lines and, at the end, the screen as text.
//   dotnet run --project host -- [scene] [--frames N] [--keys "FRAME:Key FRAME:Key+ FRAME:Key-"] [--data DIR] [--seed N]
// Key is a KeyCode name (Space, Return, UpArrow, LeftShift, A...): "Key" presses it for one frame, "Key+" holds it, "Key-" lets go.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "splash screen";
		int frames = 600;
		string data = Path.Combine(Environment.CurrentDirectory, "data");
		int? seed = null;
		var keys = new SortedDictionary<int, List<KeyValuePair<KeyCode, bool>>>();

		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			if (a == "--frames") frames = int.Parse(args[++i]);
			else if (a == "--data") data = Path.GetFullPath(args[++i]);
			else if (a == "--seed") seed = int.Parse(args[++i]);
			else if (a == "--keys")
			{
				foreach (string k in args[++i].Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int colon = k.IndexOf(':');
					int frame = int.Parse(k.Substring(0, colon));
					string name = k.Substring(colon + 1);
					char mode = name.EndsWith("+") || name.EndsWith("-") ? name[name.Length - 1] : '=';
					if (mode != '=') name = name.Substring(0, name.Length - 1);
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
					if (mode != '-') At(keys, frame, key, true);
					if (mode != '+') At(keys, mode == '=' ? frame + 1 : frame, key, false);
				}
			}
			else if (a.StartsWith("--")) { Console.Error.WriteLine("unknown option " + a); return 2; }
			else scene = a;
		}

		Engine.Reset(data);
		UnityEngine.Random.seed = seed ?? Environment.TickCount;
		Console.WriteLine("seed: " + UnityEngine.Random.seed + "  data: " + data);
		SceneComposer.Install();
		Engine.LevelLoaded += name => Console.WriteLine("== scene: " + name + "  (frame " + Time.frameCount + ")");
		Engine.Start(scene);

		int f = 0;
		for (; f < frames && !Engine.QuitRequested; f++)
		{
			List<KeyValuePair<KeyCode, bool>> presses;
			if (keys.TryGetValue(f, out presses))
				foreach (KeyValuePair<KeyCode, bool> p in presses) Engine.SetKey(p.Key, p.Value);
			Engine.Step();
		}

		Console.WriteLine("== end: " + f + " frames, scene \"" + Application.loadedLevelName + "\"" + (Engine.QuitRequested ? ", quit" : ""));
		PrintScreen();
		return 0;
	}

	static void At(SortedDictionary<int, List<KeyValuePair<KeyCode, bool>>> keys, int frame, KeyCode key, bool down)
	{
		if (!keys.ContainsKey(frame)) keys[frame] = new List<KeyValuePair<KeyCode, bool>>();
		keys[frame].Add(new KeyValuePair<KeyCode, bool>(key, down));
	}

	static void PrintScreen()
	{
		Console.WriteLine("== screen");
		foreach (blindGUIText text in blindGUIText.Visible())
		{
			if (string.IsNullOrEmpty(text.m_text)) continue;
			Console.WriteLine("[" + text.name + "] " + text.m_text.Replace("\n", " / "));
		}
		if (TransitionControl.transitionAlpha > 0f && TransitionControl.loadingText != string.Empty)
			Console.WriteLine("[transition " + TransitionControl.transitionAlpha.ToString("0.00") + "] " + TransitionControl.loadingText);
		if (Application.loadedLevelName == "game" && GodControl.map != null) PrintMap();
	}

	// the level's tiles as characters, north at the top
	static readonly Dictionary<string, char> Legend = new Dictionary<string, char>
	{
		{ "outside", ' ' }, { "air", '.' }, { "roomless", ',' }, { "permawall", '#' }, { "door", 'D' },
		{ "low wall", 'l' }, { "high wall", 'h' }, { "double wall", 'H' }, { "player", '@' }, { "enemy", 'E' },
		{ "trap", '^' }, { "sequence", 's' }, { "key", 'k' }, { "gadget", 'g' }, { "health", '+' },
		{ "inventory", 'i' }, { "scanner", 'S' }, { "multiplier", 'x' }, { "gate", 'G' }, { "oven", 'O' },
	};

	static void PrintMap()
	{
		string[,] map = GodControl.map;
		int w = map.GetLength(0), h = map.GetLength(1);
		Console.WriteLine("== map " + w + "x" + h);
		var seen = new SortedSet<string>();
		for (int y = h - 1; y >= 0; y--)
		{
			var row = new char[w];
			for (int x = 0; x < w; x++)
			{
				string tile = map[x, y] ?? "";
				char c;
				if (!Legend.TryGetValue(tile, out c)) c = '?';
				row[x] = c;
				seen.Add(tile);
			}
			Console.WriteLine(new string(row).TrimEnd());
		}
		Console.WriteLine("legend: " + string.Join("  ", seen.Select(t => "'" + (Legend.ContainsKey(t) ? Legend[t] : '?') + "' " + (t == "" ? "(none)" : t))));
	}
}
