using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's start code. No scene files exist, so each scene the code loads is composed here:
/// the GameObjects the scripts find by name or tag, holding the components the scripts read,
/// with art as blank placeholders and data in its plainest working form. Application.LoadLevel
/// calls Compose through Engine.SceneComposer; a name with no scene returns false.
/// </summary>
public static partial class SceneComposer
{
	public static void Install()
	{
		Engine.SceneComposer = Compose;
		Engine.ResourceComposer = Resource;
	}

	public static bool Compose(string scene)
	{
		made = new List<Component>();
		switch (scene)
		{
			case "splash screen": SplashScreen(); break;
			case "game": Game(); break;
			case "menu": Menu(); break;
			case "little bird": LittleBird(); break;
			case "intermission": Intermission(); break;
			case "stats": Stats(); break;
			case "ending": Ending(); break;
			case "congrats": Congrats(); break;
			case "subtitle utility": SubtitleTool(); break;   // the developers' cue editor (no code loads it; the host can)
			case "debug menu": DebugMenu(); break;   // the developers' old menu of modes (no code loads it; the host can)
			default: return false;
		}
		// what the inspector holds for every script placed above
		for (int i = 0; i < made.Count; i++) Inspector(made[i]);
		made = null;
		return true;
	}

	// ---- the objects every scene starts with ----

	/// <summary>
	/// The persistent singletons (save file with the audio and video options, music, Kongregate
	/// hook) come with the first scene played; later scenes skip the ones already alive. Every
	/// scene has its own Steam hook and input setup.
	/// </summary>
	static void Boot()
	{
		if (JSONPlayerPrefs.instance == null)
		{
			GameObject save = Obj("JSONPlayerPrefs");
			Add<JSONPlayerPrefs>(save);
			Add<AudioOptionsControl>(save);
			Add<VideoOptionsControl>(save);
		}
		if (MusicControl.instance == null) Music();
		if (GameObject.Find("Kongregate API") == null) Add<KongAPIControl>("Kongregate API");
		Add<SteamAPIControl>("Steam API");
		Add<ControllerControl>("Controller Setup");
	}

	static void Music()
	{
		MusicControl music = Add<MusicControl>("Music");
		music.stems = new List<MusicStem> { Stem("sneak"), Stem("caution"), Stem("engage") };
		music.bossStems = new List<MusicStem> { Stem("boss sneak", "sneak"), Stem("boss caution", "caution"), Stem("boss engage", "engage") };
		music.trackPrefab = Prefab("Track", typeof(AudioSource));
	}

	static MusicStem Stem(string name, string tag = null)
	{
		MusicStem stem = new MusicStem();
		stem.name = name;
		stem.tags = new List<string> { tag ?? name };
		stem.blacklist = new List<string>();
		return stem;
	}

	/// <summary>
	/// The fade between scenes, in every scene after the splash screen (which fades itself and
	/// leaves its "Initializing..." caption for the next scene's overlay).
	/// </summary>
	static TransitionControl Transition()
	{
		TransitionControl transition = Add<TransitionControl>("Transition");
		transition.transitionSpeed = 1f;
		return transition;
	}

	static Camera MainCamera(string name = "Main Camera")
	{
		Camera camera = Add<Camera>(name, null, "MainCamera");
		Add<AudioListenerControl>(camera.gameObject).myAudioListener = Add<AudioListener>(camera.gameObject);
		return camera;
	}

	/// <summary>The tables built from code (challenges, unlocks, experience, tutorial topics).</summary>
	static TutorialControl Tables()
	{
		GameObject tables = Obj("Game Tables");
		Add<ChallengeControl>(tables);
		Add<UnlockControl>(tables);
		Add<ProgressControl>(tables);
		return Add<TutorialControl>(tables);
	}

	// ---- helpers ----

	static List<Component> made;

	static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
	{
		return Add<T>(Obj(name, parent, tag));
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)Attach(go, typeof(T));
	}

	/// <summary>A component on an object; the game's own scripts get their inspector values at the end, a sound its clip.</summary>
	static Component Attach(GameObject go, Type type)
	{
		Component c = go.AddComponent(type);
		if (c is MonoBehaviour && type.Assembly != engineAssembly) made.Add(c);
		if (c is AudioSource) ((AudioSource)c).clip = new AudioClip();
		return c;
	}

	/// <summary>A blank prefab (a template outside the scene) holding the given components.</summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Engine.MakePrefab(name);
		foreach (Type t in components) Attach(go, t);
		return go;
	}

	static blindGUIText Text(string name, Transform parent) { return Add<blindGUIText>(name, parent); }

	static T Element<T>(string name, Transform parent, float alpha = 1f) where T : blindGUIParentElement
	{
		T e = Add<T>(name, parent);
		e.m_alpha = alpha;
		return e;
	}

	/// <summary>A button; buttons of one screen sit in a column, one row apart, for the keyboard navigation.</summary>
	static blindGUIButton Button(string name, Transform parent, int row = 0)
	{
		blindGUIButton button = Add<blindGUIButton>(name, parent);
		button.m_offset = new Vector2(0f, 60f * row);
		button.m_size = new Vector2(300f, 50f);
		return button;
	}

	/// <summary>
	/// The parts of a prefab that its script holds in the named fields, each a child object named
	/// after its field: a Transform or GameObject is a plain child; a Renderer a child with a
	/// MeshRenderer; a Collider a child with a BoxCollider; any other component type a child
	/// holding it. An array field gets one part, or as many as "name:count" says.
	/// </summary>
	static void Parts(Component script, params string[] fields)
	{
		foreach (string spec in fields)
		{
			string[] bits = spec.Split(':');
			FieldInfo f = script.GetType().GetField(bits[0]);
			if (f.FieldType.IsArray)
			{
				int count = bits.Length > 1 ? int.Parse(bits[1]) : 1;
				Array parts = Array.CreateInstance(f.FieldType.GetElementType(), count);
				for (int i = 0; i < count; i++) parts.SetValue(Part(script.gameObject, f.FieldType.GetElementType(), bits[0] + " " + (i + 1)), i);
				f.SetValue(script, parts);
			}
			else f.SetValue(script, Part(script.gameObject, f.FieldType, bits[0]));
		}
	}

	static object Part(GameObject parent, Type type, string name)
	{
		GameObject child = Obj(name, parent.transform);
		if (type == typeof(GameObject)) return child;
		if (type == typeof(Transform)) return child.transform;
		if (type == typeof(Renderer)) return Mesh(child);
		if (type == typeof(Collider)) return Add<BoxCollider>(child);
		return Attach(child, type);
	}

	/// <summary>A drawn mesh on the object: its filter and renderer, with blank materials.</summary>
	static Renderer Mesh(GameObject go, int materials = 1)
	{
		Add<MeshFilter>(go);
		MeshRenderer r = Add<MeshRenderer>(go);
		var list = new Material[materials];
		for (int i = 0; i < materials; i++) list[i] = new Material(Shader.Find("Unlit/Texture"));
		r.sharedMaterials = list;
		return r;
	}

	static Texture[] Textures(int count)
	{
		var list = new Texture[count];
		for (int i = 0; i < count; i++) list[i] = new Texture2D(1, 1);
		return list;
	}

	static blindGUILayer Layer(string name, Transform parent, float alpha = 1f) { return Element<blindGUILayer>(name, parent, alpha); }

	/// <summary>
	/// The root of the scene's blindGUI elements ("GUI Container", where achievement windows
	/// show up over everything else).
	/// </summary>
	static Transform GUIRoot(string tag = null)
	{
		Transform gui = Add<blindGUIController>("GUI Container", null, tag).transform;
		AchievementManagerControl achievements = Add<AchievementManagerControl>(gui.gameObject);
		achievements.myLayer = Layer("Achievement Layer", gui);
		GameObject window = Prefab("Achievement Window", typeof(blindGUITexturedContainer), typeof(AchievementWindowControl));
		window.GetComponent<AchievementWindowControl>().myWindow = window.GetComponent<blindGUITexturedContainer>();
		achievements.windowPrefab = window;
		return gui;
	}

	/// <summary>Keyboard and gamepad navigation of the scene's buttons.</summary>
	static MenuControllerControl Navigator(Transform gui)
	{
		MenuControllerControl navigator = Add<MenuControllerControl>(gui.gameObject);
		navigator.arrowIcon = Element<blindGUITexturedContainer>("Arrow Icon", gui);
		navigator.instantIcon = Element<blindGUITexturedContainer>("Instant Icon", gui);
		navigator.bounceSpeed = 6f;
		navigator.bounceDistance = 30f;
		return navigator;
	}

	// ---- the inspector ----

	static readonly Assembly engineAssembly = typeof(GameObject).Assembly;

	/// <summary>
	/// What a scene file gives a script besides what the code above sets: the serializer's
	/// values (empty strings, arrays and lists; a new GUIStyle, curve or data object) and, for
	/// every art slot left unset, a blank placeholder: a texture, material, clip or font, a
	/// prefab with no parts, and a child object for a sound, light, particle or GUI element.
	/// Slots the designer can't set ([HideInInspector]) and references to other scripts,
	/// transforms or cameras are left as they are.
	/// </summary>
	static void Inspector(object target)
	{
		Inspector(target, target as Component, 0);
	}

	static void Inspector(object target, Component owner, int depth)
	{
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (f.GetValue(target) != null) continue;
				object value = Placeholder(f.FieldType, f.Name, owner, depth, f.IsDefined(typeof(HideInInspector), false));
				if (value != null) f.SetValue(target, value);
			}
		}
	}

	static object Placeholder(Type type, string name, Component owner, int depth, bool hidden)
	{
		if (type == typeof(string)) return string.Empty;
		if (type.IsArray) return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		if (type == typeof(GUIStyle)) return new GUIStyle();
		if (type == typeof(AnimationCurve)) return AnimationCurve.Linear(0, 0, 1, 1);
		if (typeof(Delegate).IsAssignableFrom(type)) return null;
		if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// a data object of the game's own: the serializer makes it, with its own fields filled alike
			if (depth >= 7 || type.Assembly == typeof(object).Assembly || !type.IsSerializable || type.IsAbstract) return null;
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			object data = Activator.CreateInstance(type);
			Inspector(data, owner, depth + 1);
			return data;
		}
		if (hidden) return null;
		if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1);
		if (type == typeof(Material)) return new Material(Shader.Find("Unlit/Texture"));
		if (type == typeof(Shader)) return Shader.Find("Unlit/Texture");
		if (type == typeof(AudioClip)) return new AudioClip();
		if (type == typeof(Font)) return new Font();
		if (type == typeof(GameObject)) return Prefab(name);
		if (owner == null) return null;
		if (type == typeof(AudioSource) || type == typeof(Light) || type == typeof(ParticleSystem)
			|| type == typeof(AudioHighPassFilter) || type == typeof(AudioLowPassFilter)
			|| (typeof(blindGUIParentElement).IsAssignableFrom(type) && type.Assembly == engineAssembly))
			return Attach(Obj(name, owner.transform), type);
		return null;
	}
}
