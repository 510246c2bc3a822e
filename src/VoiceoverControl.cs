using System;
using UnityEngine;

/// <summary>
/// Plays the narrated recording of a story entry (story 0..6, entry 0..2; story 7 holds the two
/// ending lines). A recording is looked up in Resources as "Voiceovers/story S entry E"; an entry
/// without one plays nothing. The voice has its own AudioSource that survives scene loads, so a
/// transition can wait for it (playing) before it loads the next scene.
/// </summary>
public class VoiceoverControl
{
	private static AudioSource voiceSource;

	public static bool playing
	{
		get { return voiceSource != null && voiceSource.isPlaying; }
	}

	public static void PlayEntry(int story, int entry)
	{
		AudioClip clip = Resources.Load("Voiceovers/story " + story + " entry " + entry) as AudioClip;
		if (clip == null)
			return;
		if (voiceSource == null)
		{
			GameObject voiceObject = new GameObject();
			voiceObject.name = "Voiceover";
			voiceSource = (AudioSource)voiceObject.AddComponent(typeof(AudioSource));
			// The voice follows the voices volume only, not the listener volume that pausing and
			// the sounds volume set.
			voiceSource.ignoreListenerVolume = true;
			UnityEngine.Object.DontDestroyOnLoad(voiceObject);
		}
		voiceSource.Stop();
		voiceSource.clip = clip;
		voiceSource.volume = AudioOptionsControl.voicesVolume;
		voiceSource.Play();
	}

	public static void Stop()
	{
		if (voiceSource != null)
			voiceSource.Stop();
	}
}
