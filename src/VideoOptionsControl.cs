using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The video settings, kept as a list of VideoOption records: "resolution" (an index into
/// Screen.resolutions), "lighting" (values 2..4: spark lights from 3, deferred lights at 4) and
/// "ssao" (0 or 1). The options menu's sliders are named after these options and move their
/// index; ApplyVideoSettings turns the indices into SSAO, maxLighting and the screen resolution,
/// SaveVideoSettings writes them to the save file. graphicsPreset picks a row of the preset
/// table, or is -1 when the advanced values are the player's own.
/// A copy sits beside JSONPlayerPrefs in the first scene, where it loads and applies the saved
/// settings, and a copy sits on each level's shadow-casting light, which becomes shadowLight.
/// </summary>
[Serializable]
public class VideoOptionsControl : MonoBehaviour
{
	[NonSerialized]
	public static int graphicsPreset = 2;

	[NonSerialized]
	public static bool SSAO;

	[NonSerialized]
	public static bool maxLighting;

	[NonSerialized]
	public static Light shadowLight;

	[NonSerialized]
	private static List<VideoOption> options;

	// Lighting and SSAO indices of each graphics preset button: Sparse, Simple, Standard, Stellar.
	private static int[,] presets = new int[,] { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 2, 1 } };

	public virtual void Awake()
	{
		if (light != null)
			shadowLight = light;
		else
		{
			LoadVideoSettings();
			ApplyVideoSettings(true);
		}
	}

	/// <summary>
	/// Builds the option list and reads the saved indices. A setting never saved takes the
	/// current screen size and the values of the saved (or default) preset.
	/// </summary>
	private static void LoadVideoSettings()
	{
		int i;
		VideoOption option;
		Resolution[] resolutions = Screen.resolutions;
		int[] resolutionValues;
		string[] resolutionTitles;
		int currentResolution = -1;

		// The resolution list can be empty (a windowed or web build); the current size is then
		// the only choice.
		if (resolutions.Length == 0)
		{
			resolutionValues = new int[] { -1 };
			resolutionTitles = new string[] { Screen.width + " x " + Screen.height };
			currentResolution = 0;
		}
		else
		{
			resolutionValues = new int[resolutions.Length];
			resolutionTitles = new string[resolutions.Length];
			for (i = 0; i < resolutions.Length; i++)
			{
				resolutionValues[i] = i;
				resolutionTitles[i] = resolutions[i].width + " x " + resolutions[i].height;
				if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
					currentResolution = i;
			}
			if (currentResolution == -1)
				currentResolution = resolutions.Length - 1;
		}

		options = new List<VideoOption>();
		options.Add(new VideoOption("resolution", resolutionValues, resolutionTitles));
		options.Add(new VideoOption("lighting", new int[] { 2, 3, 4 }, new string[] { "Low", "High", "Maximum" }));
		options.Add(new VideoOption("ssao", new int[] { 0, 1 }, new string[] { "Off", "On" }));

		// Standard is the preset of a first run.
		graphicsPreset = 2;
		if (JSONPlayerPrefs.HasKey("Graphics Preset"))
			graphicsPreset = JSONPlayerPrefs.GetInt("Graphics Preset");
		ApplyPreset();
		options[0].currentValue = currentResolution;

		for (i = 0; i < options.Count; i++)
		{
			option = options[i];
			if (JSONPlayerPrefs.HasKey("Video " + option.name) && JSONPlayerPrefs.GetInt("Video " + option.name) < option.values.Length)
				option.currentValue = JSONPlayerPrefs.GetInt("Video " + option.name);
		}
	}

	private static VideoOption GetOption(string option)
	{
		int i;
		if (options == null)
			LoadVideoSettings();
		for (i = 0; i < options.Count; i++)
		{
			if (options[i].name == option)
				return options[i];
		}
		return null;
	}

	/// <summary>
	/// The slider position of an option.
	/// </summary>
	public static int GetIndex(string option)
	{
		return GetOption(option).currentValue;
	}

	/// <summary>
	/// The setting an option's slider position stands for.
	/// </summary>
	public static int GetValue(string option)
	{
		VideoOption o = GetOption(option);
		return o.values[o.currentValue];
	}

	/// <summary>
	/// The text the options menu shows for an option's slider position.
	/// </summary>
	public static string GetDescriptiveValue(string option)
	{
		VideoOption o = GetOption(option);
		return o.titles[o.currentValue];
	}

	/// <summary>
	/// Moves an option's slider position. Nothing changes on screen until ApplyVideoSettings.
	/// </summary>
	public static void SetOption(string option, int index)
	{
		GetOption(option).currentValue = index;
	}

	/// <summary>
	/// Sets the advanced options to the row of graphicsPreset. -1 (own values) leaves them.
	/// </summary>
	public static void ApplyPreset()
	{
		if (graphicsPreset < 0 || graphicsPreset >= presets.GetLength(0))
			return;
		GetOption("lighting").currentValue = presets[graphicsPreset, 0];
		GetOption("ssao").currentValue = presets[graphicsPreset, 1];
	}

	/// <summary>
	/// Puts the chosen options into effect. At start-up the screen already has the saved size,
	/// so only the quality settings are applied then.
	/// </summary>
	public static void ApplyVideoSettings(bool startup)
	{
		SSAO = GetValue("ssao") == 1;
		maxLighting = GetValue("lighting") >= 4;
		if (!startup && GetValue("resolution") != -1)
		{
			Resolution resolution = Screen.resolutions[GetValue("resolution")];
			Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
		}
	}

	public static void SaveVideoSettings()
	{
		int i;
		JSONPlayerPrefs.SetInt("Graphics Preset", graphicsPreset);
		for (i = 0; i < options.Count; i++)
			JSONPlayerPrefs.SetInt("Video " + options[i].name, options[i].currentValue);
		JSONPlayerPrefs.Save();
	}
}
