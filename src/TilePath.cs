using System;
using System.Collections.Generic;

/// <summary>
/// One path of a pathfinding frontier: the tiles from the start to the head (the last tile), and
/// the cost the best-first searches sort by.
/// </summary>
[Serializable]
public class TilePath
{
	public List<Vector2I> tiles;

	public float heuristic;

	/// <summary>
	/// An empty path.
	/// </summary>
	public TilePath()
	{
		tiles = new List<Vector2I>();
	}

	public TilePath(Vector2I start)
	{
		tiles = new List<Vector2I>();
		tiles.Add(start);
	}

	/// <summary>
	/// A copy with its own tile list, so growing the copy leaves the original as it was.
	/// </summary>
	public TilePath(TilePath copy)
	{
		tiles = new List<Vector2I>(copy.tiles);
		heuristic = copy.heuristic;
	}
}
