// The game's build flavour: which storefront/version this build is. Read by many scripts to gate features.

/// <summary>
/// Static flags naming the build. This build is the full desktop game sold on Steam, so only
/// steamVersion is set; alpha, beta, demo and amazon builds are other flavours of the same code.
/// </summary>
public class AlphaVersionControl
{
	public static bool steamVersion = true;
	public static bool alphaVersion = false;
	public static bool betaVersion = false;
	public static bool demoVersion = false;
	public static bool amazonVersion = false;
}
