using UnityEngine;

/// <summary>
/// The GodControl parts no other piece holds: the level builder's link to its GodControl, the
/// step of the mirrored wall routine, and the progress and palette helpers AwakeCoroutine calls.
/// </summary>
public partial class GodControl
{
	internal sealed partial class m
	{
		internal sealed partial class n
		{
			internal GodControl jg;

			public n(GodControl self_)
			{
				jg = self_;
			}
		}
	}

	internal sealed partial class MirroredWallRoutine
	{
		internal sealed partial class MirroredWallEnumerator
		{
			private System.Collections.IEnumerator steps;

			/// <summary>
			/// The mirrored segment layout is generatePermawalls, run with this routine's wall count
			/// and mirror axis; each of its steps is handed on as one frame.
			/// </summary>
			public override bool MoveNext()
			{
				if (steps == null)
				{
					steps = owner.generatePermawalls(walls, mirrorAxis);
				}
				if (steps.MoveNext())
				{
					return YieldDefault(2);
				}
				YieldDefault(1);
				return false;
			}
		}
	}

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
