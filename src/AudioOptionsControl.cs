using System;
using UnityEngine;

/// <summary>
/// The three volume settings, as fractions 0..1. OptionsMenuControl's sliders write them,
/// MusicControl, AudioListenerControl, VoiceoverControl and the one-shot sounds read them.
/// They are read from the save file when this component wakes (it sits beside JSONPlayerPrefs in
/// the first scene) and written back by SaveAudioOptions.
/// </summary>
[Serializable]
public class AudioOptionsControl : MonoBehaviour
{
	[NonSerialized]
	public static float musicVolume = 1;

	[NonSerialized]
	public static float soundsVolume = 1;

	[NonSerialized]
	public static float voicesVolume = 1;

	public virtual void Awake()
	{
		musicVolume = LoadVolume("Music Volume");
		soundsVolume = LoadVolume("Sounds Volume");
		voicesVolume = LoadVolume("Voices Volume");
	}

	// A volume never saved is full.
	private static float LoadVolume(string key)
	{
		if (JSONPlayerPrefs.HasKey(key))
			return JSONPlayerPrefs.GetFloat(key);
		return 1;
	}

	public static void SaveAudioOptions()
	{
		JSONPlayerPrefs.SetFloat("Music Volume", musicVolume);
		JSONPlayerPrefs.SetFloat("Sounds Volume", soundsVolume);
		JSONPlayerPrefs.SetFloat("Voices Volume", voicesVolume);
		JSONPlayerPrefs.Save();
	}
}
