/*
 * Grows mirrored permanent-wall runs on the level grid as a Unity coroutine that yields once a
 * frame slice passes 20 ms. It makes ten independent attempts, each on its own copy of map and
 * openTiles. Each attempt seeds a wall on a clear tile plus its mirrorVector counterpart, then
 * extends straight runs from existing walls and turns one or two tiles of each run back into air.
 * The attempt whose permawallsTmp list ends largest replaces map, openTiles and allPermawallTiles,
 * so levelWidth, levelHeight, map and openTiles must be set before it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//[Serializable]
public partial class GodControl : MonoBehaviour
{
	public IEnumerator generatePermawalls(int PERMAWALL_ITERS, bool mirror)
	{
		int GiveLoop = 10;
		List<string[,]> giveMaps = new List<string[,]>();
		List<List<Vector2>> giveOpenTiles = new List<List<Vector2>>();
		List<List<Vector2>> givePermawallTiles = new List<List<Vector2>>();
		float[] giveSizes = new float[GiveLoop];
		// Halved and rounded up, so 5 becomes 3; maxWallIterations is then 4 times that, 12.
		PERMAWALL_ITERS = (int)Mathf.Ceil(PERMAWALL_ITERS / 2f);
		allPermawallTiles = new List<Vector2>();
		int j = 0;
		int ii = 0;
		int jj = 0;
		int kk = 0;
		int tries = 0;
		Vector2 tmpV = default(Vector2);
		Vector2 newTile = default(Vector2);
		Vector2 dir = default(Vector2);
		Vector2 side = default(Vector2);
		List<Vector2> allowedWallTiles = null;
		int length = 0;
		int start = 0;
		float xx = 0.0F;
		bool searching = false;
		List<Vector2> toPermawall = new List<Vector2>();
		List<Vector2> toRemove = new List<Vector2>();
		List<Vector2> directions = null;
		List<Vector2> openTilesTmp = null;
		string[,] currentMap = null;
		List<Vector2> permawallsTmp = null;
		float timeElapsed = Time.realtimeSinceStartup;
		maxWallIterations = PERMAWALL_ITERS * 4;
		if (PERMAWALL_ITERS > 0)
		{
			for (int i = 0; i < GiveLoop; i++)
			{
				// Yields to the next frame once 20 ms of real time have passed since the last
				// resume, spreading the work over frames.
				if (Time.realtimeSinceStartup - timeElapsed > 0.02f)
				{
					yield return null;
					timeElapsed = Time.realtimeSinceStartup;
				}
				permawallsTmp = new List<Vector2>();
				allPermawallTiles = new List<Vector2>();
				givePermawallTiles.Add(allPermawallTiles);
				giveOpenTiles.Add(new List<Vector2>());
				openTilesTmp = giveOpenTiles[giveOpenTiles.Count - 1];
				giveMaps.Add(new string[levelWidth, levelHeight]);
				currentMap = giveMaps[giveMaps.Count - 1];
				// Each attempt edits its own copies, so the shared map and openTiles stay
				// unchanged until the best attempt is chosen.
				for (j = 0; j < openTiles.Count; j++) openTilesTmp.Add(openTiles[j]);
				for (j = 0; j < levelWidth; j++)
				{
					for (ii = 0; ii < levelHeight; ii++) currentMap[j, ii] = map[j, ii];
				}

				// pick a free tile with no wall around it
				tries = 0;
				do
				{
					if (Time.realtimeSinceStartup - timeElapsed > 0.02f)
					{
						yield return null;
						timeElapsed = Time.realtimeSinceStartup;
					}
					tries++;
					searching = false;
					// After 39 draws no new tile is picked and searching stays false, so the last
					// candidate is used even if a wall touches it.
					if (tries < 40)
					{
						ii = UnityEngine.Random.Range(0, openTilesTmp.Count);
						tmpV = openTilesTmp[ii];
						for (jj = (int)(tmpV.x - 1); jj <= tmpV.x + 1; jj++)
						{
							for (kk = (int)(tmpV.y - 1); kk <= tmpV.y + 1; kk++)
							{
								if (checkWallTile(new Vector2(jj, kk), currentMap)) searching = true;
							}
						}
					}
				}
				while (searching);

				// The mirror tile is removed from the open list only if it is present there.
				openTilesTmp.RemoveAt(ii);
				allPermawallTiles.Add(tmpV);
				currentMap[(int)tmpV.x, (int)tmpV.y] = "permawall";
				permawallsTmp.Add(tmpV);
				tmpV = mirrorVector(tmpV, mirror);
				ii = openTilesTmp.IndexOf(tmpV);
				if (ii != -1) openTilesTmp.RemoveAt(openTilesTmp.IndexOf(tmpV));
				allPermawallTiles.Add(tmpV);
				currentMap[(int)tmpV.x, (int)tmpV.y] = "permawall";
				permawallsTmp.Add(tmpV);

				tries = 0;
				for (j = 0; j < PERMAWALL_ITERS; j++)
				{
					if (Time.realtimeSinceStartup - timeElapsed > 0.02f)
					{
						yield return null;
						timeElapsed = Time.realtimeSinceStartup;
					}
					tries++;
					// Extension starts from a random existing wall, heading in a random
					// neighbouring direction not reported as a wall, or +x when all four are
					// blocked.
					tmpV = permawallsTmp[UnityEngine.Random.Range(0, permawallsTmp.Count)];
					xx = UnityEngine.Random.value;
					directions = new List<Vector2>();
					if (!checkWallTile(new Vector2(tmpV.x + 1, tmpV.y), currentMap)) directions.Add(new Vector2(1, 0));
					if (!checkWallTile(new Vector2(tmpV.x - 1, tmpV.y), currentMap)) directions.Add(new Vector2(-1, 0));
					if (!checkWallTile(new Vector2(tmpV.x, tmpV.y + 1), currentMap)) directions.Add(new Vector2(0, 1));
					if (!checkWallTile(new Vector2(tmpV.x, tmpV.y - 1), currentMap)) directions.Add(new Vector2(0, -1));
					if (directions.Count > 0) dir = directions[UnityEngine.Random.Range(0, directions.Count)];
					else dir = new Vector2(1, 0);
					// Swapping components gives the perpendicular axis, so dir (1,0) yields side
					// (0,1).
					side = new Vector2(dir.y, dir.x);

					// walk along the direction while both sides stay clear
					searching = true;
					allowedWallTiles = new List<Vector2>();
					// A tile is accepted only while it and the three tiles on each side of it are
					// clear, which keeps runs at least three tiles away from parallel walls.
					while (searching)
					{
						if (Time.realtimeSinceStartup - timeElapsed > 0.02f)
						{
							yield return null;
							timeElapsed = Time.realtimeSinceStartup;
						}
						tmpV += dir;
						if (!checkWallTile(tmpV, currentMap))
						{
							newTile = tmpV + side;
							if (!checkWallTile(newTile, currentMap) && !checkWallTile(newTile + side, currentMap) && !checkWallTile(newTile + side * 2, currentMap))
							{
								newTile = tmpV - side;
								if (!checkWallTile(newTile, currentMap) && !checkWallTile(newTile - side, currentMap) && !checkWallTile(newTile - side * 2, currentMap))
								{
									// The walk stops one tile early when the tile ahead is clear
									// but a diagonal tile ahead is a wall, so the run never meets
									// another wall corner to corner.
									if (!checkWallTile(tmpV + dir, currentMap) && (checkWallTile(tmpV + dir + side, currentMap) || checkWallTile(tmpV + dir - side, currentMap)))
									{
										searching = false;
									}
									else
									{
										allowedWallTiles.Add(tmpV);
									}
								}
								else searching = false;
							}
							else searching = false;
						}
						else searching = false;
					}

					// Runs of fewer than three tiles are discarded and j is stepped back, so such
					// retries are bounded only by tries and maxWallIterations.
					if (allowedWallTiles.Count > 2)
					{
						// length is 1 or 2 and start runs from 0 to Count-length-1; with 4 tiles
						// and length 2 the gap covers indices 0-1 or 1-2, never the last tile.
						length = UnityEngine.Random.Range(1, 3);
						start = UnityEngine.Random.Range(0, allowedWallTiles.Count - length);
						toRemove = new List<Vector2>();
						toPermawall = new List<Vector2>();
						for (ii = 0; ii < allowedWallTiles.Count; ii++)
						{
							if (length > 0 && ii >= start && ii < start + length)
							{
								toRemove.Add(allowedWallTiles[ii]);
								toRemove.Add(mirrorVector(allowedWallTiles[ii], mirror));
							}
							permawallsTmp.Add(allowedWallTiles[ii]);
							openTilesTmp.RemoveAt(openTilesTmp.IndexOf(allowedWallTiles[ii]));
							toPermawall.Add(mirrorVector(allowedWallTiles[ii], mirror));
							currentMap[(int)allowedWallTiles[ii].x, (int)allowedWallTiles[ii].y] = "permawall";
							allPermawallTiles.Add(new Vector2(allowedWallTiles[ii].x, allowedWallTiles[ii].y));
						}
						// Mirrored tiles are walled only if they are not already in permawallsTmp,
						// in case a run overlaps its own mirror.
						for (ii = 0; ii < toPermawall.Count; ii++)
						{
							if (permawallsTmp.IndexOf(toPermawall[ii]) == -1)
							{
								permawallsTmp.Add(toPermawall[ii]);
								jj = openTilesTmp.IndexOf(toPermawall[ii]);
								if (jj != -1) openTilesTmp.RemoveAt(jj);
								currentMap[(int)toPermawall[ii].x, (int)toPermawall[ii].y] = "permawall";
								allPermawallTiles.Add(new Vector2(toPermawall[ii].x, toPermawall[ii].y));
							}
						}
						// Gap tiles and their mirrors go back to air and to the open list.
						for (ii = 0; ii < toRemove.Count; ii++)
						{
							jj = permawallsTmp.IndexOf(toRemove[ii]);
							if (jj != -1)
							{
								permawallsTmp.RemoveAt(jj);
								openTilesTmp.Add(toRemove[ii]);
								currentMap[(int)toRemove[ii].x, (int)toRemove[ii].y] = "air";
							}
						}
					}
					else j--;
					// Pushing j past any iteration count ends this attempt once the try budget is
					// spent.
					if (tries > maxWallIterations) j = 10000000;
				}
				// The attempt's score is its wall count after its gaps are reopened.
				giveSizes[i] = permawallsTmp.Count;
			}

			// keep the attempt with the most walls
			float biggest = 0;
			// The strict comparison keeps the earliest attempt among ties.
			int biggestIndex = -1;
			for (j = 0; j < giveSizes.Length; j++)
			{
				if (giveSizes[j] > biggest)
				{
					biggest = giveSizes[j];
					biggestIndex = j;
				}
			}
			openTiles = new List<Vector2>();
			allPermawallTiles = givePermawallTiles[biggestIndex];
			map = new string[levelWidth, levelHeight];
			for (j = 0; j < giveOpenTiles[biggestIndex].Count; j++) openTiles.Add(giveOpenTiles[biggestIndex][j]);
			for (j = 0; j < levelWidth; j++)
			{
				for (ii = 0; ii < levelHeight; ii++) map[j, ii] = giveMaps[biggestIndex][j, ii];
			}
		}
	}
}
