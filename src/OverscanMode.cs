/// <summary>
/// How far OverscanControl shrinks the GUI layers. The numbers are stored in PlayerPrefs
/// "Overscan" and cycled Off, Mild, Heavy, Off by OverscanControl.CycleOverscan.
/// </summary>
public enum OverscanMode
{
	Off = 0,
	Mild = 1,
	Heavy = 2
}
