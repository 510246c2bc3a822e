/*
 * Grid pathfinding over the static GodControl.map, where only tiles holding "air" can be entered
 * and moves go one tile along x or y inside levelWidth by levelHeight. FindPath and
 * FindPathDirection search layer by layer and return at once; when wanderLength is not -1 they
 * stop after that many layers and return a random frontier path. FastPath starts a coroutine on
 * the static instance that runs a time-sliced best-first search and writes the result into an
 * agent's cPath. BossPath searches for a two-by-two footprint, checked by BossFits. Awake must run
 * before any FastPath call, and Start must run before the synchronous searches can drop orb
 * markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so that the FastPath family has an object to start its coroutines on. The rest
/// of the search code is static and reaches this object through instance.
/// </summary>
[Serializable]
public class Pathfinding : MonoBehaviour
{
    /// <summary>
    /// Matches on the x and y fields rather than on the object, so a newly built Vector2I finds an
    /// equal one already in the list. It returns the first matching index, or -1 if there is none.
    /// The scan is linear, so every neighbour test in the searches costs time in proportion to the
    /// size of the closed list.
    /// </summary>
    public static int V2IndexOf(List<Vector2I> haystack, Vector2I needle)
    {
        for (var i = 0; i < haystack.Count; i++)
        {
            if (haystack[i].x == needle.x && haystack[i].y == needle.y)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The last component to run Awake becomes the shared instance. FastPath dereferences it, so a
    /// call made before any Awake fails.
    /// </summary>
    public virtual void Awake()
    {
        instance = this;
    }

    public virtual void Start()
    {
        // Start overwrites any value set earlier, so FindPath always begins with the images
        // fallback.
        furnitureFitness = false;
        // FindPath and FindPathDirection are static and have no access to the serialized
        // orbPrefab, so they instantiate their markers from this copy.
        staticOrbPrefab = orbPrefab;
    }

    public GodControl godScript;
    public GameObject orbPrefab;
    /// <summary>
    /// Set in Awake and used only by the static FastPath overloads.
    /// </summary>
    [NonSerialized]
    public static Pathfinding instance;
    [NonSerialized]
    public static GameObject staticOrbPrefab;
    /// <summary>
    /// Flipped once by each FindPath, FindPathDirection or FastPathInternal run that gets past its
    /// endpoint checks.
    /// </summary>
    [NonSerialized]
    public static bool orbTicker;
    /// <summary>
    /// Counts FastPathInternal expansions against its cap of 400. Because the field is static,
    /// every running search coroutine shares it, and each new search resets it to 0.
    /// </summary>
    [NonSerialized]
    public static int iterations;
    /// <summary>
    /// Filled by Update on first sight of an object tagged "Player".
    /// </summary>
    [NonSerialized]
    public static Transform heroTransform;
    /// <summary>
    /// Picks what FindPath returns when a wander search runs out of frontier: a random expanded
    /// path when false, or a list of placeholder entries when true.
    /// </summary>
    [NonSerialized]
    public static bool furnitureFitness;

    /// <summary>
    /// A breadth-first search in layers. With wanderLength -1 it looks for endPoint and returns an
    /// empty list if it cannot be reached. With any other value it still returns early on reaching
    /// endPoint, but otherwise stops after wanderLength layers.
    /// </summary>
    public static List<Vector2I> FindPath(Vector2I startPoint, Vector2I endPoint, int wanderLength)
    {
        // The end tile is only checked in find mode. In wander mode endPoint is never used as a
        // map index, so it may be blocked or out of range.
        if (wanderLength == -1 && GodControl.map[endPoint.x, endPoint.y] != "air")
        {
            return new List<Vector2I>();
        }
        var time = Time.realtimeSinceStartup;
        if (!orbTicker)
        {
            orbTicker = true;
        }
        else
        {
            orbTicker = false;
        }
        var i = 0;
        var j = 0;
        var k = 0;
        var fitAdd = false;
        // Holds every tile already queued, and is checked before a tile is queued. The start tile
        // is never added to it.
        var closedList = new List<Vector2I>();
        var paths = new List<TilePath>();
        // Collects every path once it has been expanded, including the one-tile start path.
        // FindPath falls back to it when the wander frontier empties.
        var images = new List<TilePath>();
        List<TilePath> news = null;
        Vector2I cur = null;
        TilePath temp = null;
        TilePath tempB = null;
        paths.Add(new TilePath(startPoint));
        var sanityCounter = 0;
        // Each pass of this loop is one layer, so all paths in paths have the same length, which
        // is sanityCounter tiles at the start of a pass.
        while (paths.Count > 0)
        {
            sanityCounter++;
            news = new List<TilePath>();
            for (i = 0; i < paths.Count; i++)
            {
                temp = paths[i];
                cur = temp.tiles[temp.tiles.Count - 1];
                // On reaching the end, an orb is placed at the centre of each tile on the path,
                // 0.1 above the ground, and the path's own tile list is returned.
                if (cur == endPoint)
                {
                    GameObject clone = null;
                    PathOrbControl cloneScript = null;
                    for (j = 0; j < temp.tiles.Count; j++)
                    {
                        clone = (GameObject) Instantiate(staticOrbPrefab, new Vector3((temp.tiles[j].x + 0.5f), 0.1f, (temp.tiles[j].y + 0.5f)), Quaternion.identity);
                        cloneScript = (PathOrbControl) clone.GetComponent(typeof(PathOrbControl));
                    }
                    return temp.tiles;
                }
                else
                {
                    j = 0;
                    fitAdd = true;
                    if (fitAdd)
                    {
                        // Neighbours are tried in the order +x, -x, +y, -y. This order sets their
                        // order in news, and so the order of the next layer.
                        if (cur.x < GodControl.levelWidth - 1)
                        {
                            if (GodControl.map[cur.x + 1, cur.y] == "air" && V2IndexOf(closedList, new Vector2I(cur.x + 1, cur.y)) == -1)
                            {
                                // tempB gets the parent's tiles rebuilt in sequence and then the
                                // neighbour appended, giving one path for each accepted neighbour.
                                tempB = new TilePath(temp.tiles[0]);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x + 1, cur.y));
                                news.Add(tempB);
                                // A tile is closed when it is queued, not when it is expanded, so
                                // two parents in the same layer cannot both queue it.
                                closedList.Add(new Vector2I(cur.x + 1, cur.y));
                                j++;
                            }
                        }
                        if (cur.x > 0)
                        {
                            if (GodControl.map[cur.x - 1, cur.y] == "air" && V2IndexOf(closedList, new Vector2I(cur.x - 1, cur.y)) == -1)
                            {
                                tempB = new TilePath(temp.tiles[0]);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x - 1, cur.y));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x - 1, cur.y));
                                j++;
                            }
                        }
                        if (cur.y < GodControl.levelHeight - 1)
                        {
                            if (GodControl.map[cur.x, cur.y + 1] == "air" && V2IndexOf(closedList, new Vector2I(cur.x, cur.y + 1)) == -1)
                            {
                                tempB = new TilePath(temp.tiles[0]);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x, cur.y + 1));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x, cur.y + 1));
                                j++;
                            }
                        }
                        if (cur.y > 0)
                        {
                            if (GodControl.map[cur.x, cur.y - 1] == "air" && V2IndexOf(closedList, new Vector2I(cur.x, cur.y - 1)) == -1)
                            {
                                tempB = new TilePath(temp.tiles[0]);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x, cur.y - 1));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x, cur.y - 1));
                                j++;
                            }
                        }
                    }
                    // Each path is moved to images once expanded, and i is stepped back so the
                    // same index is read again with the next path. After the for loop, paths is
                    // empty and the next layer comes from news.
                    images.Add(paths[i]);
                    paths.RemoveAt(i);
                    i--;
                }
            }
            if (news.Count > 0)
            {
                for (i = 0; i < news.Count; i++)
                {
                    paths.Add(news[i]);
                }
            }
            // In wander mode the stop is checked after each layer. For example, with wanderLength
            // 3 and open ground, the third pass leaves four-tile paths (start plus three steps),
            // and one of them is returned at random.
            if (wanderLength != -1)
            {
                if ((sanityCounter == wanderLength || paths.Count == 0))
                {
                    if (paths.Count > 0)
                    {
                        // UnityEngine.Random.Range with int arguments excludes the upper bound, so
                        // any index from 0 to Count-1 can be picked.
                        return paths[UnityEngine.Random.Range(0, paths.Count)].tiles;
                    }
                    else
                    {
                        // A non-empty closedList means at least one step was possible before the
                        // frontier ran out.
                        if (closedList.Count > 0)
                        {
                            if (!furnitureFitness)
                            {
                                return images[UnityEngine.Random.Range(0, images.Count)].tiles;
                            }
                            else
                            {
                                // Returns sanityCounter default-constructed entries, so the length
                                // equals the number of layers searched.
                                var l = new List<Vector2I>();
                                for (i = 0; i < sanityCounter; i++)
                                {
                                    l.Add(new Vector2I());
                                }
                                return l;
                            }
                        }
                        else
                        {
                            // The start tile had no open neighbour, so there is no wander path at
                            // all.
                            return new List<Vector2I>();
                        }
                    }
                }
            }
        }
        // Reached only in find mode, once every reachable tile has been expanded without meeting
        // endPoint.
        return new List<Vector2I>();
    }

    /// <summary>
    /// Orders paths from highest to lowest heuristic. For example, a.heuristic 5 and b.heuristic 9
    /// gives 1, which places a after b. After List.Sort the cheapest path is therefore last, where
    /// FastPathInternal takes it.
    /// </summary>
    public static int ComparePaths(TilePath a, TilePath b)
    {
        if (a.heuristic < b.heuristic)
        {
            return 1;
        }
        else if (a.heuristic > b.heuristic)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// These overloads are static entry points for the two agent types, and both pass through the
    /// shared instance. Each request runs as its own coroutine.
    /// </summary>
    public static void FastPath(Vector2I startPoint, Vector2I endPoint, GuardControl script)
    {
        instance.FastPathLauncher(startPoint, endPoint, script);
    }

    public static void FastPath(Vector2I startPoint, Vector2I endPoint, ThiefControl script)
    {
        instance.FastPathLauncher(startPoint, endPoint, script);
    }

    public virtual void FastPathLauncher(Vector2I startPoint, Vector2I endPoint, GuardControl script)
    {
        StartCoroutine(FastPathInstance(startPoint, endPoint, script));
    }

    public virtual void FastPathLauncher(Vector2I startPoint, Vector2I endPoint, ThiefControl script)
    {
        StartCoroutine(FastPathInstance(startPoint, endPoint, script));
    }

    /// <summary>
    /// pathSearching lets only one search run per agent; a call made while one is running does
    /// nothing. During the search the agent's cPath is a new list holding only startPoint. The
    /// yield waits until FastPathInternal has finished filling that same list.
    /// </summary>
    public virtual IEnumerator FastPathInstance(Vector2I startPoint, Vector2I endPoint, GuardControl script)
    {
        if (!script.pathSearching)
        {
            script.pathSearching = true;
            var oldPath = script.cPath;
            script.cPath = new List<Vector2I>();
            script.cPath.Add(startPoint);
            yield return StartCoroutine(FastPathInternal(startPoint, endPoint, script.cPath));
            // An empty result counts as failure, so the previous path comes back if there was one.
            // With no previous path the agent is left with the empty list.
            if (script.cPath.Count == 0 && !RuntimeServices.EqualityOperator(oldPath, null))
            {
                script.cPath = oldPath;
            }
            script.pathSearching = false;
        }
    }

    /// <summary>
    /// Follows the same steps as the GuardControl overload, working on a ThiefControl's
    /// pathSearching and cPath.
    /// </summary>
    public virtual IEnumerator FastPathInstance(Vector2I startPoint, Vector2I endPoint, ThiefControl script)
    {
        if (!script.pathSearching)
        {
            script.pathSearching = true;
            var oldPath = script.cPath;
            script.cPath = new List<Vector2I>();
            script.cPath.Add(startPoint);
            yield return StartCoroutine(FastPathInternal(startPoint, endPoint, script.cPath));
            if (script.cPath.Count == 0 && !RuntimeServices.EqualityOperator(oldPath, null))
            {
                script.cPath = oldPath;
            }
            script.pathSearching = false;
        }
    }

    /// <summary>
    /// Best-first search that writes the result into targetPath by clearing and refilling it on
    /// success, and leaves it empty on failure. It yields whenever a frame's time slice runs out.
    /// </summary>
    public virtual IEnumerator FastPathInternal(Vector2I startPoint, Vector2I endPoint, List<Vector2I> targetPath)
    {
        var ystartTime = Time.realtimeSinceStartup;
        var i = 0;
        var j = 0;
        var k = 0;
        var fitAdd = false;
        var fit = false;
        var closedList = new List<Vector2I>();
        var paths = new List<TilePath>();
        List<TilePath> news = null;
        Vector2I cur = null;
        TilePath temp = null;
        TilePath tempB = null;
        // An endpoint outside the level ends the search with targetPath empty.
        if (Mathf.Floor(endPoint.x) < 0 || Mathf.Floor(endPoint.x) >= GodControl.levelWidth || Mathf.Floor(endPoint.y) < 0 || Mathf.Floor(endPoint.y) >= GodControl.levelHeight)
        {
            targetPath.Clear();
            yield break;
        }
        else if (GodControl.map[(int) Mathf.Floor(endPoint.x), (int) Mathf.Floor(endPoint.y)] != "air")
        {
            fit = false;
            // A solid end tile is replaced by a nearby open one. The offsets are tried four at
            // distance one, then four at distance two, then the four diagonals, and the first that
            // passes wins. For example, with (5,5) solid and (6,5) open and in sight, the target
            // becomes (6,5).
            var variants = new Vector2I[12]
            {
                new Vector2I(1, 0),
                new Vector2I(-1, 0),
                new Vector2I(0, 1),
                new Vector2I(0, -1),
                new Vector2I(2, 0),
                new Vector2I(-2, 0),
                new Vector2I(0, 2),
                new Vector2I(0, -2),
                new Vector2I(1, 1),
                new Vector2I(-1, 1),
                new Vector2I(1, -1),
                new Vector2I(-1, -1)
            };
            for (i = 0; i < variants.Length; i++)
            {
                // Physics.Linecast runs from the candidate tile's centre to endPoint, both at
                // height 0.5. Only colliders in layer mask 256 can block it, and a blocked line
                // rules out that candidate.
                if (!Physics.Linecast(new Vector3((Mathf.Floor(endPoint.x) + 0.5f + variants[i].x), 0.5f, (Mathf.Floor(endPoint.y) + 0.5f + variants[i].y)), new Vector3(endPoint.x, 0.5f, endPoint.y), 256))
                {
                    // The bounds test comes before the map lookup, so an offset past the level
                    // edge is skipped rather than used as an index.
                    if (!(Mathf.Floor(endPoint.x + variants[i].x) < 0) && !(Mathf.Floor(endPoint.x + variants[i].x) >= GodControl.levelWidth) && !(Mathf.Floor(endPoint.y + variants[i].y) < 0) && !(Mathf.Floor(endPoint.y + variants[i].y) >= GodControl.levelHeight))
                    {
                        if (GodControl.map[(int) Mathf.Floor(endPoint.x + variants[i].x), (int) Mathf.Floor(endPoint.y + variants[i].y)] == "air")
                        {
                            endPoint += variants[i];
                            fit = true;
                            break;
                        }
                    }
                }
            }
            if (fit == false)
            {
                targetPath.Clear();
                yield break;
            }
        }
        // From here on, coordinates are whole tile indices, so the goal test and the map lookups
        // use integers.
        startPoint.x = (int) Mathf.Floor(startPoint.x);
        startPoint.y = (int) Mathf.Floor(startPoint.y);
        endPoint.x = (int) Mathf.Floor(endPoint.x);
        endPoint.y = (int) Mathf.Floor(endPoint.y);
        if (!orbTicker)
        {
            orbTicker = true;
        }
        else
        {
            orbTicker = false;
        }
        paths.Add(new TilePath(startPoint));
        iterations = 0;
        var tyieldTime = Time.realtimeSinceStartup;
        while (paths.Count > 0)
        {
            // When more than 0.005 seconds of real time have passed since the last resume, the
            // coroutine yields until the next frame. The check comes before the expansion, so
            // every resume performs at least one expansion.
            if ((Time.realtimeSinceStartup - tyieldTime) > 0.005f)
            {
                yield return null;
                tyieldTime = Time.realtimeSinceStartup;
            }
            iterations++;
            // Hard cap of 400 expansions. Past that, the search gives up and targetPath is left
            // empty.
            if (iterations > 400)
            {
                break;
            }
            news = new List<TilePath>();
            // Re-sorting before each expansion keeps the lowest heuristic at the end of the list.
            // It costs a full sort on every expansion.
            paths.Sort((Comparison<TilePath>) ComparePaths);
            temp = paths[paths.Count - 1];
            cur = temp.tiles[temp.tiles.Count - 1];
            if (cur == endPoint)
            {
                GameObject clone = null;
                PathOrbControl cloneScript = null;
                for (j = 0; j < temp.tiles.Count; j++)
                {
                    temp.tiles[j] = new Vector2I((int) Mathf.Floor(temp.tiles[j].x), (int) Mathf.Floor(temp.tiles[j].y));
                }
                clone = null;
                cloneScript = null;
                // The start tile is dropped, so targetPath begins with the first step. If
                // startPoint equals endPoint, the result is empty, which FastPathInstance treats
                // as a failure.
                temp.tiles.RemoveAt(0);
                // targetPath is the list FastPathInstance stored in the agent's cPath. Filling it
                // in place is how the agent receives the route.
                targetPath.Clear();
                for (j = 0; j < temp.tiles.Count; j++)
                {
                    targetPath.Add(temp.tiles[j]);
                }
                yield break;
            }
            j = 0;
            fitAdd = true;
            if (fitAdd)
            {
                if (cur.x < GodControl.levelWidth - 1)
                {
                    if (GodControl.map[cur.x + 1, cur.y] == "air" && V2IndexOf(closedList, new Vector2I(cur.x + 1, cur.y)) == -1)
                    {
                        tempB = new TilePath(temp.tiles[0]);
                        for (k = 1; k < temp.tiles.Count; k++)
                        {
                            tempB.tiles.Add(temp.tiles[k]);
                        }
                        tempB.tiles.Add(new Vector2I(cur.x + 1, cur.y));
                        // The score is the path length plus twice the Manhattan distance from cur,
                        // the parent, to the goal. For example, with cur (2,3), goal (5,3) and a
                        // child path of 4 tiles, the score is 4 + 3*2 = 10. All children of one
                        // parent get the same distance term.
                        tempB.heuristic = tempB.tiles.Count;
                        tempB.heuristic += (Mathf.Abs(cur.x - endPoint.x) + Mathf.Abs(cur.y - endPoint.y)) * 2;
                        news.Add(tempB);
                        closedList.Add(new Vector2I(cur.x + 1, cur.y));
                        j++;
                    }
                }
                if (cur.x > 0)
                {
                    if (GodControl.map[cur.x - 1, cur.y] == "air" && V2IndexOf(closedList, new Vector2I(cur.x - 1, cur.y)) == -1)
                    {
                        tempB = new TilePath(temp.tiles[0]);
                        for (k = 1; k < temp.tiles.Count; k++)
                        {
                            tempB.tiles.Add(temp.tiles[k]);
                        }
                        tempB.tiles.Add(new Vector2I(cur.x - 1, cur.y));
                        tempB.heuristic = tempB.tiles.Count;
                        tempB.heuristic += (Mathf.Abs(cur.x - endPoint.x) + Mathf.Abs(cur.y - endPoint.y)) * 2;
                        news.Add(tempB);
                        closedList.Add(new Vector2I(cur.x - 1, cur.y));
                        j++;
                    }
                }
                if (cur.y < GodControl.levelHeight - 1)
                {
                    if (GodControl.map[cur.x, cur.y + 1] == "air" && V2IndexOf(closedList, new Vector2I(cur.x, cur.y + 1)) == -1)
                    {
                        tempB = new TilePath(temp.tiles[0]);
                        for (k = 1; k < temp.tiles.Count; k++)
                        {
                            tempB.tiles.Add(temp.tiles[k]);
                        }
                        tempB.tiles.Add(new Vector2I(cur.x, cur.y + 1));
                        tempB.heuristic = tempB.tiles.Count;
                        tempB.heuristic += (Mathf.Abs(cur.x - endPoint.x) + Mathf.Abs(cur.y - endPoint.y)) * 2;
                        news.Add(tempB);
                        closedList.Add(new Vector2I(cur.x, cur.y + 1));
                        j++;
                    }
                }
                if (cur.y > 0)
                {
                    if (GodControl.map[cur.x, cur.y - 1] == "air" && V2IndexOf(closedList, new Vector2I(cur.x, cur.y - 1)) == -1)
                    {
                        tempB = new TilePath(temp.tiles[0]);
                        for (k = 1; k < temp.tiles.Count; k++)
                        {
                            tempB.tiles.Add(temp.tiles[k]);
                        }
                        tempB.tiles.Add(new Vector2I(cur.x, cur.y - 1));
                        tempB.heuristic = tempB.tiles.Count;
                        tempB.heuristic += (Mathf.Abs(cur.x - endPoint.x) + Mathf.Abs(cur.y - endPoint.y)) * 2;
                        news.Add(tempB);
                        closedList.Add(new Vector2I(cur.x, cur.y - 1));
                        j++;
                    }
                }
            }
            // The expanded path is still last here. Removing it before news is appended ensures a
            // new child is not removed instead.
            paths.RemoveAt(paths.Count - 1);
            if (news.Count > 0)
            {
                for (i = 0; i < news.Count; i++)
                {
                    paths.Add(news[i]);
                }
            }
        }
        // Reached when the 400-expansion cap is hit or every reachable tile has been tried.
        targetPath.Clear();
        yield break;
    }

    /// <summary>
    /// Works like FindPath, except a neighbour is accepted only if it lies roughly in rayDirection
    /// as seen from rayPosition. There is no expanded-path fallback: an empty frontier yields an
    /// empty list.
    /// </summary>
    public static List<Vector2I> FindPathDirection(Vector2I startPoint, Vector2I endPoint, int wanderLength, Vector2I rayPosition, Vector2 rayDirection)
    {
        if (wanderLength == -1 && GodControl.map[endPoint.x, endPoint.y] != "air")
        {
            return new List<Vector2I>();
        }
        var time = Time.realtimeSinceStartup;
        if (!orbTicker)
        {
            orbTicker = true;
        }
        else
        {
            orbTicker = false;
        }
        var i = 0;
        var j = 0;
        var k = 0;
        var closedList = new List<Vector2I>();
        var paths = new List<TilePath>();
        List<TilePath> news = null;
        Vector2I cur = null;
        TilePath temp = null;
        TilePath tempB = null;
        var dot = (float) 0;
        paths.Add(new TilePath(startPoint));
        var sanityCounter = 0;
        while (paths.Count > 0)
        {
            sanityCounter++;
            news = new List<TilePath>();
            for (i = 0; i < paths.Count; i++)
            {
                temp = paths[i];
                cur = temp.tiles[temp.tiles.Count - 1];
                if (cur == endPoint)
                {
                    GameObject clone = null;
                    PathOrbControl cloneScript = null;
                    for (j = 0; j < temp.tiles.Count; j++)
                    {
                        clone = (GameObject) Instantiate(staticOrbPrefab, new Vector3((temp.tiles[j].x + 0.5f), 0.1f, (temp.tiles[j].y + 0.5f)), Quaternion.identity);
                        cloneScript = (PathOrbControl) clone.GetComponent(typeof(PathOrbControl));
                    }
                    return temp.tiles;
                }
                else
                {
                    j = 0;
                    if (cur.x < GodControl.levelWidth - 1)
                    {
                        if (GodControl.map[cur.x + 1, cur.y] == "air")
                        {
                            // The neighbour passes when the dot product is at least 0.2. If
                            // rayDirection has length 1, that means within about 78 degrees of it.
                            // A neighbour sitting exactly on rayPosition gives a zero vector,
                            // which normalizes to zero and is rejected.
                            dot = Vector2.Dot(rayDirection, (new Vector2((float) (cur.x + 1), (float) cur.y) - rayPosition).normalized);
                            // A neighbour rejected by the direction test is not closed, so it can
                            // still be queued later from another parent at a better angle.
                            if (!(dot < 0.2f) && V2IndexOf(closedList, new Vector2I(cur.x + 1, cur.y)) == -1)
                            {
                                // Starting from startPoint gives the same first tile as
                                // temp.tiles[0], because every path in this search begins with
                                // startPoint.
                                tempB = new TilePath(startPoint);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x + 1, cur.y));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x + 1, cur.y));
                                j++;
                            }
                        }
                    }
                    if (cur.x > 0)
                    {
                        if (GodControl.map[cur.x - 1, cur.y] == "air")
                        {
                            dot = Vector2.Dot(rayDirection, (new Vector2((float) (cur.x - 1), (float) cur.y) - rayPosition).normalized);
                            if (!(dot < 0.2f) && V2IndexOf(closedList, new Vector2I(cur.x - 1, cur.y)) == -1)
                            {
                                tempB = new TilePath(startPoint);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x - 1, cur.y));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x - 1, cur.y));
                                j++;
                            }
                        }
                    }
                    if (cur.y < GodControl.levelHeight - 1)
                    {
                        if (GodControl.map[cur.x, cur.y + 1] == "air")
                        {
                            dot = Vector2.Dot(rayDirection, (new Vector2((float) cur.x, (float) (cur.y + 1)) - rayPosition).normalized);
                            if (!(dot < 0.2f) && V2IndexOf(closedList, new Vector2I(cur.x, cur.y + 1)) == -1)
                            {
                                tempB = new TilePath(startPoint);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x, cur.y + 1));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x, cur.y + 1));
                                j++;
                            }
                        }
                    }
                    if (cur.y > 0)
                    {
                        if (GodControl.map[cur.x, cur.y - 1] == "air")
                        {
                            dot = Vector2.Dot(rayDirection, (new Vector2((float) cur.x, (float) (cur.y - 1)) - rayPosition).normalized);
                            if (!(dot < 0.2f) && V2IndexOf(closedList, new Vector2I(cur.x, cur.y - 1)) == -1)
                            {
                                tempB = new TilePath(startPoint);
                                for (k = 1; k < temp.tiles.Count; k++)
                                {
                                    tempB.tiles.Add(temp.tiles[k]);
                                }
                                tempB.tiles.Add(new Vector2I(cur.x, cur.y - 1));
                                news.Add(tempB);
                                closedList.Add(new Vector2I(cur.x, cur.y - 1));
                                j++;
                            }
                        }
                    }
                    // As in FindPath, stepping i back lets the loop empty paths so the next layer
                    // comes only from news.
                    paths.RemoveAt(i);
                    i--;
                }
            }
            if (news.Count > 0)
            {
                for (i = 0; i < news.Count; i++)
                {
                    paths.Add(news[i]);
                }
            }
            if (wanderLength != -1)
            {
                if ((sanityCounter == wanderLength || paths.Count == 0))
                {
                    if (paths.Count > 0)
                    {
                        return paths[UnityEngine.Random.Range(0, paths.Count)].tiles;
                    }
                    else
                    {
                        // Unlike FindPath, an exhausted frontier in wander mode gives an empty
                        // list.
                        return new List<Vector2I>();
                    }
                }
            }
        }
        return new List<Vector2I>();
    }

    /// <summary>
    /// Tests the two-by-two block whose lowest corner is position. For example, (4,7) checks (4,7),
    /// (4,8), (5,7) and (5,8).
    /// </summary>
    public static bool BossFits(Vector2I position)
    {
        int x = 0;
        int y = 0;
        int s = 0;
        for (x = position.x; (x <= (position.x + 1)); x++)
        {
            for (y = position.y; (y <= (position.y + 1)); y++)
            {
                // Cells outside the level are not counted, so a block overlapping the edge cannot
                // reach four.
                if (((((x >= 0) && (x < GodControl.levelWidth)) && (y >= 0)) && (y < GodControl.levelHeight)))
                {
                    if ((GodControl.map[x, y] == "air"))
                    {
                        s++;
                    }
                }
            }
        }
        // The result is true exactly when all four cells are in range and hold "air".
        return ((s == 4) ? 1 : 0) != 0;
    }

    /// <summary>
    /// A layered search in which each step must leave room for the two-by-two footprint. It
    /// succeeds as soon as a position comes within bossRadius of endPoint. iChecks plays the role
    /// of the closed list and, unlike the other searches, starts with the start tile.
    /// </summary>
    public static TilePath BossPath(Vector2I startPoint, Vector2I endPoint)
    {
        var iChecks = new List<Vector2I>();
        List<TilePath> bossPaths = null;
        var newBossPaths = new List<TilePath>();
        TilePath tempBossPath = null;
        TilePath tempCount = null;
        Vector2I bossPathIter = null;
        int i, j, k;
        int bossPathCounter = 0;
        var bossRadius = 3.5f;
        iChecks = new List<Vector2I>();
        iChecks.Add(startPoint);
        bossPaths = new List<TilePath>();
        bossPaths.Add(new TilePath(startPoint));
        // A start that is already within bossRadius of the goal returns a one-tile path without
        // searching.
        if (((startPoint - endPoint).magnitude < bossRadius))
        {
            return new TilePath(startPoint);
        }
        while ((bossPaths.Count > 0))
        {
            i = 0;
            j = newBossPaths.Count;
            k = 0;
            // The bound is at most 1, but each pass removes bossPaths[k] and steps k back to -1.
            // The loop therefore keeps taking element 0 until bossPaths is empty, expanding the
            // whole current layer in order.
            for (
            ;
            (k < Mathf.Min(1, bossPaths.Count));
            k++)
            {
                bossPathCounter++;
                // The counter runs across all layers, so on the 101st expansion the search gives
                // up. It returns the path it was about to expand, the oldest unexpanded path of
                // the current layer.
                if ((bossPathCounter > 100))
                {
                    return bossPaths[0];
                }
                bossPathIter = bossPaths[k].tiles[(bossPaths[k].tiles.Count - 1)] + new Vector2I(1, 0);
                if (((V2IndexOf(iChecks, bossPathIter) == -1) && BossFits(bossPathIter)))
                {
                    // The new path is built from the current one through TilePath's TilePath
                    // constructor, and the neighbour is then added to its tiles.
                    tempBossPath = new TilePath(bossPaths[k]);
                    tempBossPath.tiles.Add(bossPathIter);
                    tempBossPath.heuristic = tempBossPath.tiles.Count;
                    tempBossPath.heuristic += (bossPathIter - endPoint).magnitude;
                    // newBossPaths is reused across layers. The first i slots are overwritten and
                    // any leftover slots are trimmed after the layer.
                    if ((i >= newBossPaths.Count))
                    {
                        newBossPaths.Add(tempBossPath);
                    }
                    else
                    {
                        newBossPaths[i] = tempBossPath;
                    }
                    i++;
                    iChecks.Add(bossPathIter);
                    // The goal test runs on each new position as it is queued, so the first
                    // position within reach returns at once.
                    if (((bossPathIter - endPoint).magnitude < bossRadius))
                    {
                        return tempBossPath;
                    }
                }
                bossPathIter = bossPaths[k].tiles[(bossPaths[k].tiles.Count - 1)] + new Vector2I(-1, 0);
                if (((V2IndexOf(iChecks, bossPathIter) == -1) && BossFits(bossPathIter)))
                {
                    tempBossPath = new TilePath(bossPaths[k]);
                    tempBossPath.tiles.Add(bossPathIter);
                    tempBossPath.heuristic = tempBossPath.tiles.Count;
                    tempBossPath.heuristic += (bossPathIter - endPoint).magnitude;
                    if ((i >= newBossPaths.Count))
                    {
                        newBossPaths.Add(tempBossPath);
                    }
                    else
                    {
                        newBossPaths[i] = tempBossPath;
                    }
                    i++;
                    iChecks.Add(bossPathIter);
                    if (((bossPathIter - endPoint).magnitude < bossRadius))
                    {
                        return tempBossPath;
                    }
                }
                bossPathIter = bossPaths[k].tiles[(bossPaths[k].tiles.Count - 1)] + new Vector2I(0, 1);
                if (((V2IndexOf(iChecks, bossPathIter) == -1) && BossFits(bossPathIter)))
                {
                    tempBossPath = new TilePath(bossPaths[k]);
                    tempBossPath.tiles.Add(bossPathIter);
                    tempBossPath.heuristic = tempBossPath.tiles.Count;
                    tempBossPath.heuristic += (bossPathIter - endPoint).magnitude;
                    if ((i >= newBossPaths.Count))
                    {
                        newBossPaths.Add(tempBossPath);
                    }
                    else
                    {
                        newBossPaths[i] = tempBossPath;
                    }
                    i++;
                    iChecks.Add(bossPathIter);
                    if (((bossPathIter - endPoint).magnitude < bossRadius))
                    {
                        return tempBossPath;
                    }
                }
                bossPathIter = bossPaths[k].tiles[(bossPaths[k].tiles.Count - 1)] + new Vector2I(0, -1);
                if (((V2IndexOf(iChecks, bossPathIter) == -1) && BossFits(bossPathIter)))
                {
                    tempBossPath = new TilePath(bossPaths[k]);
                    tempBossPath.tiles.Add(bossPathIter);
                    tempBossPath.heuristic = tempBossPath.tiles.Count;
                    tempBossPath.heuristic += (bossPathIter - endPoint).magnitude;
                    if ((i >= newBossPaths.Count))
                    {
                        newBossPaths.Add(tempBossPath);
                    }
                    else
                    {
                        newBossPaths[i] = tempBossPath;
                    }
                    i++;
                    iChecks.Add(bossPathIter);
                    if (((bossPathIter - endPoint).magnitude < bossRadius))
                    {
                        return tempBossPath;
                    }
                }
                bossPaths.RemoveAt(k);
                k--;
            }
            // Removes stale entries left from a larger earlier layer, so only this layer's paths
            // remain.
            for (var l = (newBossPaths.Count - 1); l >= i; l--)
            {
                newBossPaths.RemoveAt(l);
            }
            // bossPaths is empty here because the inner loop drained it, so appending makes
            // newBossPaths the next frontier.
            var oldBossPathsLength = bossPaths.Count;
            for (int m = 0; (m < newBossPaths.Count); m++)
            {
                bossPaths.Add(newBossPaths[m]);
            }
            if ((newBossPaths.Count < oldBossPathsLength))
            {
                for (
                var n = (oldBossPathsLength - 1);
                (n >= newBossPaths.Count);
                n--)
                {
                    bossPaths.RemoveAt(n);
                }
            }
        }
        // The frontier ran out before any position came within bossRadius, so the result is a path
        // built with TilePath's parameterless constructor.
        return new TilePath();
    }

    public virtual void Update()
    {
        // Unity's null comparison is also true for a destroyed object, so the lookup runs again
        // every frame until a "Player" object exists.
        if ((heroTransform == null))
        {
            var playerGO = GameObject.FindWithTag("Player");
            if ((playerGO != null))
            {
                heroTransform = playerGO.transform;
            }
        }
    }

    public virtual void Main()
    {
    }
}
