/// <summary>
/// The last reason MapDrawToolControl.VerifyMap refused a custom map. None until a check fails.
/// </summary>
public enum MapError
{
	None,
	NoOpenTiles,
	DisconnectedTiles
}
