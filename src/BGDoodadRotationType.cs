/// <summary>
/// How CampusTileControl turns a background doodad it spawns (BGDoodad.rotationType).
/// </summary>
public enum BGDoodadRotationType
{
	AimAtCenter,
	RandomCardinal,
	RandomCardinalOrDiagonal,
	Random
}
