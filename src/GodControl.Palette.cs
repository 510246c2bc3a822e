using UnityEngine;

/// <summary>
/// The progress and palette helpers AwakeCoroutine calls.
/// </summary>
public partial class GodControl
{
	/// <summary>
	/// Reads the player's saved experience, and with it the unlock level, as ProgressControl does
	/// when it wakes.
	/// </summary>
	public virtual void LoadProgress()
	{
		if (JSONPlayerPrefs.HasKey("Experience Points"))
		{
			ProgressControl.experiencePoints = JSONPlayerPrefs.GetFloat("Experience Points");
		}
		ProgressControl.SetLevel();
	}

	/// <summary>
	/// Palette n tints every one of the 96 palette entries with one colour: palette 0 is the
	/// untinted base (white), and palettes 1 and up step round the hue circle by 72 degrees.
	/// </summary>
	public virtual void assignPalette(int index)
	{
		paletteColors = new Color[96];
		for (int i = 0; i < paletteColors.Length; i++)
		{
			paletteColors[i] = HSVToRGB(index * 72f, index == 0 ? 0f : 0.3f, 1f);
		}
	}

	/// <summary>
	/// Blends palette index half-way over the palette already assigned.
	/// </summary>
	public virtual void nextPalette(int index)
	{
		Color next = HSVToRGB(index * 72f, index == 0 ? 0f : 0.3f, 1f);
		for (int i = 0; i < paletteColors.Length; i++)
		{
			paletteColors[i] = Color.Lerp(paletteColors[i], next, 0.5f);
		}
	}

	/// <summary>
	/// The red filter of the ending floors: the level's shadow-casting light turns red.
	/// </summary>
	public virtual void redFilterize()
	{
		VideoOptionsControl.shadowLight.color = new Color(1f, 0.25f, 0.25f);
	}
}
