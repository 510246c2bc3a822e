// The start: plays the engine's part. Composes the first scene, runs the frames at the fixed step, presses the
// keys given, and prints each scene load, the game's log lines and what is on screen as text.
//   dotnet run --project host -- [scene] [--frames N] [--keys "FRAME:Key FRAME:Key+ FRAME:Key-"] [--click "FRAME:Button Name"]
//                                [--mouse "FRAME:X,Y"] [--clipboard TEXT] [--data DIR] [--seed N] [--trace]
// scene: the first scene (default "splash screen"). --frames: how many frames to run (default 600, 30 per second).
// --keys: Key is a KeyCode name (Space, Return, UpArrow, LeftShift, W...): "Key" presses it for one frame, "Key+" holds
// it down, "Key-" lets it go. --data: the folder of the save file (default ./data). --seed: the random seed (default:
// the clock; it is printed, so a run can be repeated). --trace: print where each exception is thrown, with its stack.
// --click: a mouse click at that frame on the shown button or text field of that name (a text field then takes the keys
// typed), or else on the GUI button with that caption (may be given more than once). --clipboard: the text on the system clipboard, which Ctrl+V (e.g. --keys
// "9:LeftControl+ 10:V 11:LeftControl-") pastes into the text field on screen. --mouse: the pointer moves to X,Y at that
// frame (screen pixels of the 1280x720 screen from its bottom left; with "Mouse0+" in --keys it drags or paints).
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
		var clicks = new List<KeyValuePair<int, string>>();
		var mouse = new Dictionary<int, Vector2>();

		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			if (a == "--frames") frames = int.Parse(args[++i]);
			else if (a == "--data") data = Path.GetFullPath(args[++i]);
			else if (a == "--seed") seed = int.Parse(args[++i]);
			else if (a == "--trace") Trace();
			else if (a == "--clipboard") Engine.Clipboard = args[++i];
			else if (a == "--click")
			{
				string c = args[++i];
				int colon = c.IndexOf(':');
				clicks.Add(new KeyValuePair<int, string>(int.Parse(c.Substring(0, colon)), c.Substring(colon + 1)));
			}
			else if (a == "--mouse")
			{
				string[] m = args[++i].Split(':', ',');
				mouse[int.Parse(m[0])] = new Vector2(float.Parse(m[1]), float.Parse(m[2]));
			}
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

		string clipboard = Engine.Clipboard;
		Engine.Reset(data);
		Engine.Clipboard = clipboard;
		UnityEngine.Random.seed = seed ?? Environment.TickCount;
		Console.WriteLine("seed: " + UnityEngine.Random.seed + "  data: " + data);
		SceneComposer.Install();

		// each scene load is printed as it starts (after what was on screen in the frame before)
		List<string> lastScreen = new List<string>();
		string lastScene = null;
		Func<string, bool> compose = Engine.SceneComposer;
		Engine.SceneComposer = name =>
		{
			if (lastScene != null)
			{
				foreach (string line in lastScreen) Console.WriteLine("   " + line);
				if (lastScene == "splash screen") Console.WriteLine("   " + Intro());
			}
			Console.WriteLine("== scene: " + name + "  (frame " + Time.frameCount + ")");
			lastScene = name;
			return compose(name);
		};
		Engine.Start(scene);

		int f = 0;
		for (; f < frames && !Engine.QuitRequested; f++)
		{
			List<KeyValuePair<KeyCode, bool>> presses;
			if (keys.TryGetValue(f, out presses))
				foreach (KeyValuePair<KeyCode, bool> p in presses) Engine.SetKey(p.Key, p.Value);
			Vector2 pointer;
			if (mouse.TryGetValue(f, out pointer)) Engine.SetMouse(pointer.x, pointer.y);
			foreach (KeyValuePair<int, string> c in clicks)
				if (c.Key == f) Click(c.Value);
			Engine.Step();
			lastScreen = ScreenLines();
		}

		Console.WriteLine("== end: " + f + " frames, scene \"" + Application.loadedLevelName + "\"" + (Engine.QuitRequested ? ", quit" : ""));
		foreach (string line in ScreenLines()) Console.WriteLine("   " + line);
		if (Application.loadedLevelName == "splash screen") Console.WriteLine("   " + Intro());
		if (Application.loadedLevelName == "game" && GodControl.map != null) PrintMap();
		return 0;
	}

	static void At(SortedDictionary<int, List<KeyValuePair<KeyCode, bool>>> keys, int frame, KeyCode key, bool down)
	{
		if (!keys.ContainsKey(frame)) keys[frame] = new List<KeyValuePair<KeyCode, bool>>();
		keys[frame].Add(new KeyValuePair<KeyCode, bool>(key, down));
	}

	// a mouse click on the first shown, enabled button of that name, else on the immediate-mode GUI button with that caption;
	// a click on a shown text field of that name puts the keyboard on it, a click anywhere else takes it off
	static void Click(string name)
	{
		blindGUIButton button = Engine.Objects.Select(go => go.GetComponent<blindGUIButton>())
			.FirstOrDefault(b => b != null && b.name == name && b.m_enabled && Shown(b));
		blindGUITextField.focused = Engine.Objects.Select(go => go.GetComponent<blindGUITextField>())
			.FirstOrDefault(t => t != null && t.name == name && Shown(t));
		Console.WriteLine("(click) " + name);
		if (blindGUITextField.focused != null) return;
		if (button == null) Engine.ClickGUI(name);
		else
		{
			// an exception in the button's click delegate is logged and the run goes on, as the engine does with a script's event
			try { button.Press(); }
			catch (Exception e) { Engine.LogException(e); }
		}
	}

	static void Trace()
	{
		Exception last = null;
		AppDomain.CurrentDomain.FirstChanceException += (o, e) =>
		{
			if (e.Exception == last) return;
			last = e.Exception;
			Console.WriteLine("  (trace) " + e.Exception.GetType().Name + ": " + e.Exception.Message + "\n" + new System.Diagnostics.StackTrace(1, true));
		};
	}

	// ---- the screen as text ----

	// the visible texts, the buttons that can be pressed, and the transition overlay's caption
	static List<string> ScreenLines()
	{
		var lines = new List<string>();
		foreach (blindGUIText text in blindGUIText.Visible())
			if (!string.IsNullOrEmpty(text.m_text)) lines.Add("[" + text.name + "] " + text.m_text.Replace("\n", " / "));
		var buttons = Engine.Objects.Select(go => go.GetComponent<blindGUIButton>())
			.Where(b => b != null && b.m_enabled && b.m_buttonClickDelegate != null && Shown(b)).Select(b => b.name).ToList();
		if (buttons.Count > 0) lines.Add("buttons: " + string.Join(", ", buttons));
		foreach (string text in Engine.GUITexts) lines.Add("[gui] " + text.Replace("\n", " / "));
		if (TransitionControl.transitionAlpha > 0f && !string.IsNullOrEmpty(TransitionControl.loadingText))
			lines.Add("[transition " + TransitionControl.transitionAlpha.ToString("0.00") + "] " + TransitionControl.loadingText);
		return lines;
	}

	// shown as blindGUIText.Visible() counts it: active, and no element on the way up fully transparent
	static bool Shown(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.activeSelf) return false;
			var e = t.GetComponent<blindGUIParentElement>();
			if (e != null && e.m_alpha <= 0f) return false;
		}
		return true;
	}

	// the splash screen's pick, as it saved it
	static string Intro()
	{
		if (JSONPlayerPrefs.saveData == null || !JSONPlayerPrefs.HasKey("last_intro_type")) return "intro: (none yet)";
		string[] types = { "scissors", "hammer", "nunchucks" };
		string[] variants = { "last_scissor_intro", "last_hammer_intro", "last_nunchuck_intro" };
		int type = JSONPlayerPrefs.GetInt("last_intro_type");
		return "intro: " + types[type] + " " + JSONPlayerPrefs.GetInt(variants[type]);
	}

	// ---- the level ----

	static readonly Dictionary<string, char> Legend = new Dictionary<string, char>
	{
		{ "outside", ' ' }, { "air", '.' }, { "roomless", ',' }, { "permawall", '#' }, { "door", 'D' },
		{ "low wall", 'l' }, { "high wall", 'h' }, { "double wall", 'H' }, { "player", 'p' }, { "enemy", 'e' },
		{ "trap", '^' }, { "sequence", 's' }, { "key", 'k' }, { "gadget", 'g' }, { "health", '+' },
		{ "inventory", 'i' }, { "scanner", 'S' }, { "multiplier", 'x' }, { "gate", 'G' }, { "oven", 'O' },
	};

	// GodControl.map as characters, north at the top, with the hero (@) and the enemies (E: sentries, thieves, spotlights)
	// where they stand now
	static void PrintMap()
	{
		string[,] map = GodControl.map;
		int w = map.GetLength(0), h = map.GetLength(1);
		var movers = new Dictionary<int, char>();
		string hero = "";
		foreach (GameObject go in Engine.Objects)
		{
			char c = go.tag == "Player" ? '@' : go.tag == "Guard" || go.tag == "Thief" || go.GetComponent<SpotlightControl>() != null ? 'E' : '\0';
			if (c == '\0' || go.transform.parent != null) continue;
			Vector3 p = go.transform.position;
			int tx = (int)Math.Floor(p.x), ty = (int)Math.Floor(p.z);
			if (tx >= 0 && tx < w && ty >= 0 && ty < h) movers[tx * h + ty] = c;
			if (c == '@') hero = "  hero at (" + p.x.ToString("0.0") + ", " + p.z.ToString("0.0") + "), health " + PlayerControl.health.ToString("0.00");
		}
		// on the boss's floor, the stage its fight has reached
		string boss = GodControl.endingLevel == 2 && LevelControl.gameType == "campaign" ? ", boss stage " + BossControl.currentStage : "";
		Console.WriteLine("== map " + w + "x" + h + hero + boss + ", " + GodControl.levelStatus);
		var seen = new SortedSet<string>();
		for (int y = h - 1; y >= 0; y--)
		{
			var row = new char[w];
			for (int x = 0; x < w; x++)
			{
				string tile = map[x, y] ?? "";
				seen.Add(tile);
				char c;
				if (!Legend.TryGetValue(tile, out c)) c = '?';
				row[x] = movers.TryGetValue(x * h + y, out char m) ? m : c;
			}
			Console.WriteLine("   " + new string(row));
		}
		Console.WriteLine("legend: " + string.Join("  ", seen.Select(t => "'" + (Legend.ContainsKey(t) ? Legend[t] : '?') + "' " + (t == "" ? "(none)" : t)))
			+ (movers.Count > 0 ? "  '@' hero  'E' enemy now" : ""));
	}
}
