/// <summary>
/// How TransitionControl covers the screen between scenes: a plain fade of the transition style, or
/// the alpha-clipped transition textures.
/// </summary>
public enum TransitionType
{
	SimpleFade,
	AlphaClip
}
