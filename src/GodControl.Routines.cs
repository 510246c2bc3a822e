/*
 * Builds the level's random colors and permanent walls as frame-sliced coroutines nested in
 * GodControl. Each routine is a serializable Boo generator that hands out a new enumerator holding
 * the owner. Each enumerator's MoveNext creates an inner iterator on its first call and advances
 * it one step per call. The color pass and the wall pass yield a frame whenever more than 0.02
 * seconds of real time has passed in the current slice. They read and write shared static
 * GodControl state (map, openTiles, paletteColors, pickingColors, carpetColor, endingLevel) and
 * WallpaperControl.wallpaperColors. The mirrored routine hands its work to
 * owner.generatePermawalls.
 */
using System;
using Boo.Lang.Runtime;

public partial class GodControl : global::UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Generator for the color pass; each enumeration gets its own enumerator, so a later run does
    /// not reuse the working fields of an earlier one.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ColorPickingRoutine : global::Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// GodControl whose palette and floor textures are reset, tinted and applied.
        /// </summary>
        internal GodControl owner;

        public ColorPickingRoutine(global::GodControl self_)
        {
            owner = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new global::GodControl.ColorPickingRoutine.ColorPickingEnumerator(owner);
        }

        /// <summary>
        /// Every working value is a field rather than a local, so it survives between the frames
        /// where Run yields.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ColorPickingEnumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, global::System.Collections.IEnumerator
        {
            /// <summary>
            /// Real time at the start of the current frame slice; Run compares it against a 0.02
            /// second budget before heavy steps.
            /// </summary>
            internal float frameStart;

            /// <summary>
            /// Scratch buffer, reused for each palette block and for each whole floor texture in
            /// turn.
            /// </summary>
            internal global::UnityEngine.Color[] pixels;

            /// <summary>
            /// Per-channel RGB multiplier; x, y and z scale r, g and b, and alpha is never touched
            /// by it.
            /// </summary>
            internal global::UnityEngine.Vector3 tint;

            internal int index;

            internal int floorIndex;

            /// <summary>
            /// One entry per original floor, each 0, 1 or 2, choosing which of the three generated
            /// colors tints that floor.
            /// </summary>
            internal int[] floorGroups;

            internal float hue;

            internal float saturation;

            internal float brightness;

            /// <summary>
            /// Hue spread: colors 0 and 2 sit this many degrees above and below the base hue.
            /// </summary>
            internal float hueOffset;

            /// <summary>
            /// Brightness multiplier: color 0 uses it once and color 2 uses it twice, so color 2 is
            /// never brighter than color 0.
            /// </summary>
            internal float brightnessFactor;

            internal global::UnityEngine.Color color;

            internal int sourceIndex;

            /// <summary>
            /// Palette height over 1024; block coordinates are written for a 1024-high palette and
            /// scaled by it. With a height of 512 the scale is 0.5, so the block at row 924 starts
            /// at row 462 and is 50 pixels square.
            /// </summary>
            internal float scale;

            /// <summary>
            /// Zero vectors assigned to tint before each new color is set up, so no channel carries
            /// over from the previous block.
            /// </summary>
            internal global::UnityEngine.Vector3 emptyTint1;

            internal global::UnityEngine.Vector3 emptyTint2;

            internal global::UnityEngine.Vector3 emptyTint3;

            internal global::UnityEngine.Vector3 emptyTint4;

            internal global::GodControl owner;

            /// <summary>
            /// Inner iterator from Run, created on the first MoveNext and then advanced one step
            /// per call.
            /// </summary>
            private global::System.Collections.Generic.IEnumerator<object> steps;

            public ColorPickingEnumerator(global::GodControl self_)
            {
                owner = self_;
            }

            /// <summary>
            /// Advances Run by one step per call and returns YieldDefault(2) while Run still has
            /// steps. Once Run finishes, it calls YieldDefault(1) and returns false.
            /// </summary>
            public override bool MoveNext()
            {
                if (steps == null)
                {
                    steps = Run();
                }
                if (steps.MoveNext())
                {
                    return YieldDefault(2);
                }
                YieldDefault(1);
                return false;
            }

            /// <summary>
            /// Resets all textures, picks a base hue, saturation and brightness, and derives three
            /// colors from them. It tints three palette blocks, their half-alpha copies and each
            /// floor's group, then tints two more blocks with a derived tint. Every texture is
            /// applied only after all the pixel writes.
            /// </summary>
            private global::System.Collections.Generic.IEnumerator<object> Run()
            {
                // Raised for the whole pass and cleared only on the last line. If enumeration
                // stops early, it stays true.
                global::GodControl.pickingColors = true;
                frameStart = default(float);
                // For these game types the random sequence is seeded from the building's
                // colorSeed, so the same building gets the same floor groups and colors each time.
                // Ending levels 1 and 3 are not seeded here.
                if (global::LevelControl.gameType == "building" || global::LevelControl.gameType == "tutorial" || global::LevelControl.gameType == "campaign" || global::LevelControl.gameType == "operation")
                {
                    if (global::GodControl.endingLevel != 1 && global::GodControl.endingLevel != 3)
                    {
                        global::UnityEngine.Random.seed = global::LevelControl.cBuilding.colorSeed;
                    }
                }
                pixels = null;
                tint = default(global::UnityEngine.Vector3);
                index = default(int);
                floorIndex = default(int);
                // The group draws come first after seeding, so with a fixed seed each floor keeps
                // its group. Random.Range with int arguments excludes the upper bound, so each
                // group is 0, 1 or 2.
                floorGroups = new int[owner.originalFloors.Length];
                for (index = 0; index < owner.originalFloors.Length; index++)
                {
                    floorGroups[index] = global::UnityEngine.Random.Range(0, 3);
                }
                hue = default(float);
                saturation = default(float);
                brightness = default(float);
                hueOffset = default(float);
                brightnessFactor = default(float);
                color = default(global::UnityEngine.Color);
                frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                // Copies the original palette and each original floor into the working textures,
                // so the tints below multiply fresh pixels instead of stacking on the result of an
                // earlier pass. The palette copy and the paletteColors allocation repeat on every
                // pass of this loop.
                for (sourceIndex = 0; sourceIndex < owner.originalFloors.Length; sourceIndex++)
                {
                    // Once more than 0.02 s (20 ms) of real time has been used since the slice
                    // began, yield one frame and restart the clock. The same check appears before
                    // each heavy step below.
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    // Left pointing at the last original floor once the loop ends.
                    owner.originalFloor = owner.originalFloors[sourceIndex];
                    global::GodControl.paletteColors = new global::UnityEngine.Color[3];
                    pixels = owner.originalPalette.GetPixels();
                    owner.paletteTexture.SetPixels(pixels);
                    pixels = owner.originalFloor.GetPixels();
                    owner.floorTextures[sourceIndex].SetPixels(pixels);
                }
                // Raising to 0.4 bends the draw upward: a value of 0.5 gives 0.5^0.4 ≈ 0.758, so
                // the hue spread is about 136°. brightnessFactor is the square root of 0.45 to 1,
                // about 0.67 to 1.
                hueOffset = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.value, 0.4f) * 180f;
                brightnessFactor = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0.45f, 1f), 0.5f);
                hue = global::UnityEngine.Random.Range(0f, 360f);
                // Saturation lies between 0 and 0.6^0.8 ≈ 0.66. Brightness is the square root of
                // 0.2 to 0.6, about 0.45 to 0.77.
                saturation = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0f, 0.6f), 0.8f);
                brightness = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0.2f, 0.6f), 0.5f);
                // A challenge with a forced hue fixes the base hue and uses stronger saturation
                // and brightness, with a hue spread of at most 15°. The default draws above still
                // happen first, so the random sequence advances the same way either way.
                if (global::LevelControl.gameType == "challenge" && global::ChallengeControl.selectedChallenge.forceHue != -1)
                {
                    hue = global::ChallengeControl.selectedChallenge.forceHue;
                    saturation = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0.5f, 0.7f), 0.8f);
                    brightness = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0.5f, 0.8f), 0.5f);
                    hueOffset = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.value, 0.4f) * 15f;
                    brightnessFactor = global::UnityEngine.Mathf.Pow(global::UnityEngine.Random.Range(0.35f, 1f), 0.5f);
                }
                scale = owner.paletteTexture.height / 1024f;

                // The palette row at 924 holds 100-pixel blocks: x 0, 100 and 200 hold tinted
                // colors 0 to 2, and x 300, 400 and 500 hold half-alpha copies of them. x 800 and
                // 900 take the derived tint. Each read comes from the palette that was just reset
                // from the original.
                pixels = owner.paletteTexture.GetPixels((int)(0f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale));
                emptyTint1 = default(global::UnityEngine.Vector3);
                tint = emptyTint1;
                // Color 0 is the base hue plus the spread, with brightness scaled once. The hue
                // can reach up to 540 here; how HSVToRGB treats values past 360 is its own
                // concern.
                color = owner.HSVToRGB(hue + hueOffset, saturation, brightness * brightnessFactor);
                global::WallpaperControl.wallpaperColors[0] = color;
                tint.x = color.r;
                tint.y = color.g;
                tint.z = color.b;
                // Stored in both shared arrays so other code can reuse the exact color at slot 0.
                global::GodControl.paletteColors[0] = color;
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].r = pixels[index].r * tint.x;
                    pixels[index].g = pixels[index].g * tint.y;
                    pixels[index].b = pixels[index].b * tint.z;
                }
                owner.paletteTexture.SetPixels(0, (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                // The buffer still holds the tinted block, so the block at x 300 is the same color
                // at alpha 0.5.
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].a = 0.5f;
                }
                owner.paletteTexture.SetPixels((int)(300f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                // Tints every floor in group 0 with color 0. carpetColor is overwritten by each
                // group pass that has a floor, so it ends as the color of the highest group in
                // use: groups {0, 0, 1} leave color 1. With no floors at all it is left unchanged.
                for (floorIndex = 0; floorIndex < owner.originalFloors.Length; floorIndex++)
                {
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    if (floorGroups[floorIndex] == 0)
                    {
                        global::GodControl.carpetColor = color;
                        pixels = owner.floorTextures[floorIndex].GetPixels();
                        for (index = 0; index < pixels.Length; index++)
                        {
                            pixels[index].r = pixels[index].r * tint.x;
                            pixels[index].g = pixels[index].g * tint.y;
                            pixels[index].b = pixels[index].b * tint.z;
                        }
                        owner.floorTextures[floorIndex].SetPixels(pixels);
                    }
                }

                // Color 1 uses the unmodified base hue, saturation and brightness and goes to
                // block x 100, its copy at x 400, and the group 1 floors.
                pixels = owner.paletteTexture.GetPixels((int)(100f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale));
                emptyTint2 = default(global::UnityEngine.Vector3);
                tint = emptyTint2;
                color = owner.HSVToRGB(hue, saturation, brightness);
                global::WallpaperControl.wallpaperColors[1] = color;
                tint.x = color.r;
                tint.y = color.g;
                tint.z = color.b;
                global::GodControl.paletteColors[1] = color;
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].r = pixels[index].r * tint.x;
                    pixels[index].g = pixels[index].g * tint.y;
                    pixels[index].b = pixels[index].b * tint.z;
                }
                owner.paletteTexture.SetPixels((int)(100f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].a = 0.5f;
                }
                owner.paletteTexture.SetPixels((int)(400f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                for (floorIndex = 0; floorIndex < owner.originalFloors.Length; floorIndex++)
                {
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    if (floorGroups[floorIndex] == 1)
                    {
                        global::GodControl.carpetColor = color;
                        pixels = owner.floorTextures[floorIndex].GetPixels();
                        for (index = 0; index < pixels.Length; index++)
                        {
                            pixels[index].r = pixels[index].r * tint.x;
                            pixels[index].g = pixels[index].g * tint.y;
                            pixels[index].b = pixels[index].b * tint.z;
                        }
                        owner.floorTextures[floorIndex].SetPixels(pixels);
                    }
                }

                // Color 2 is the base hue minus the spread, with brightness scaled twice. The hue
                // can drop below zero here.
                pixels = owner.paletteTexture.GetPixels((int)(200f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale));
                emptyTint3 = default(global::UnityEngine.Vector3);
                tint = emptyTint3;
                color = owner.HSVToRGB(hue - hueOffset, saturation, brightness * brightnessFactor * brightnessFactor);
                global::WallpaperControl.wallpaperColors[2] = color;
                tint.x = color.r;
                tint.y = color.g;
                tint.z = color.b;
                global::GodControl.paletteColors[2] = color;
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].r = pixels[index].r * tint.x;
                    pixels[index].g = pixels[index].g * tint.y;
                    pixels[index].b = pixels[index].b * tint.z;
                }
                owner.paletteTexture.SetPixels((int)(200f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].a = 0.5f;
                }
                // The budget check sits between building the half-alpha copy and writing it to x
                // 500; the buffer keeps its values across the yield.
                if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                {
                    yield return null;
                    frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                }
                owner.paletteTexture.SetPixels((int)(500f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                for (floorIndex = 0; floorIndex < owner.originalFloors.Length; floorIndex++)
                {
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    if (floorGroups[floorIndex] == 2)
                    {
                        global::GodControl.carpetColor = color;
                        pixels = owner.floorTextures[floorIndex].GetPixels();
                        for (index = 0; index < pixels.Length; index++)
                        {
                            pixels[index].r = pixels[index].r * tint.x;
                            pixels[index].g = pixels[index].g * tint.y;
                            pixels[index].b = pixels[index].b * tint.z;
                        }
                        owner.floorTextures[floorIndex].SetPixels(pixels);
                    }
                }

                // The tint for block x 800 is built from brightness rather than a palette color.
                // Red follows the brightness of the color given to floorGroups[0], so at least one
                // floor is needed, otherwise that index throws.
                pixels = owner.paletteTexture.GetPixels((int)(800f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale));
                emptyTint4 = default(global::UnityEngine.Vector3);
                tint = emptyTint4;
                if (floorGroups[0] == 0)
                {
                    // Matches color 0's brightness.
                    tint.x = brightness * brightnessFactor;
                }
                else if (floorGroups[0] == 1)
                {
                    // Matches color 1's brightness.
                    tint.x = brightness;
                }
                else if (floorGroups[0] == 2)
                {
                    // Matches color 2's brightness.
                    tint.x = brightness * brightnessFactor * brightnessFactor;
                }
                // Red is clamped to 0.4 to 0.8. The negated comparisons also map NaN to 0.4. For
                // example, brightness 0.6 with factor 0.8 in group 2 gives 0.6 × 0.64 = 0.384,
                // which is raised to 0.4.
                if (!(tint.x >= 0.4f))
                {
                    tint.x = 0.4f;
                }
                if (!(tint.x <= 0.8f))
                {
                    tint.x = 0.8f;
                }
                // Green is red times 0.3 to 0.75, and blue is green times the same range, so r ≥ g
                // ≥ b. With red 0.4 and both draws at 0.5, the tint is (0.4, 0.2, 0.1).
                tint.y = tint.x * global::UnityEngine.Random.Range(0.3f, 0.75f);
                tint.z = tint.y * global::UnityEngine.Random.Range(0.3f, 0.75f);
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].r = pixels[index].r * tint.x;
                    pixels[index].g = pixels[index].g * tint.y;
                    pixels[index].b = pixels[index].b * tint.z;
                }
                owner.paletteTexture.SetPixels((int)(800f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                {
                    yield return null;
                    frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                }

                // Block x 900 reuses the same tint as block x 800.
                pixels = owner.paletteTexture.GetPixels((int)(900f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale));
                for (index = 0; index < pixels.Length; index++)
                {
                    pixels[index].r = pixels[index].r * tint.x;
                    pixels[index].g = pixels[index].g * tint.y;
                    pixels[index].b = pixels[index].b * tint.z;
                }
                owner.paletteTexture.SetPixels((int)(900f * scale), (int)(924f * scale), (int)(100f * scale), (int)(100f * scale), pixels);
                if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                {
                    yield return null;
                    frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                }

                // Texture2D.Apply uploads the pixel changes. It runs once per texture, after all
                // SetPixels calls are done, with the time budget checked between floors.
                for (index = 0; index < owner.originalFloors.Length; index++)
                {
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    owner.floorTextures[index].Apply();
                }
                owner.paletteTexture.Apply();
                if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                {
                    yield return null;
                    frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                }
                // Reseeds from the frame count plus elapsed milliseconds, modulo 1412309, so later
                // random draws stop following colorSeed. This list leaves out tutorial, which the
                // opening check seeds but this one does not reseed.
                if (global::LevelControl.gameType == "building" || global::LevelControl.gameType == "campaign" || global::LevelControl.gameType == "operation")
                {
                    if (global::GodControl.endingLevel != 1 && global::GodControl.endingLevel != 3)
                    {
                        global::UnityEngine.Random.seed = (int)((global::UnityEngine.Time.frameCount + global::UnityEngine.Mathf.Floor(global::UnityEngine.Time.realtimeSinceStartup * 1000f)) % 1412309);
                    }
                }
                global::GodControl.pickingColors = false;
            }
        }
    }

    /// <summary>
    /// Generator for the free-standing wall pass; walls is the number of growth steps each
    /// candidate layout aims for.
    /// </summary>
    [global::System.Serializable]
    internal sealed class WallRoutine : global::Boo.Lang.GenericGenerator<object>
    {
        internal int walls;

        internal global::GodControl owner;

        public WallRoutine(int walls, global::GodControl self_)
        {
            this.walls = walls;
            owner = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new global::GodControl.WallRoutine.WallEnumerator(walls, owner);
        }

        /// <summary>
        /// Builds attemptCount candidate layouts on copies of map and openTiles, scores each by how
        /// many tiles it walled, and copies the best one back. Fields keep the state across yielded
        /// frames.
        /// </summary>
        [global::System.Serializable]
        internal sealed class WallEnumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, global::System.Collections.IEnumerator
        {
            /// <summary>
            /// Number of candidate layouts tried; also sizes candidateScores.
            /// </summary>
            internal int attemptCount;

            internal int reserved;

            /// <summary>
            /// One map copy per attempt; its index matches openTileCandidates and candidateScores.
            /// </summary>
            internal global::System.Collections.Generic.List<string[,]> mapCandidates;

            internal global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>> openTileCandidates;

            /// <summary>
            /// Per attempt, the count of placed wall tiles, the seed included.
            /// </summary>
            internal float[] candidateScores;

            internal int i;

            internal int j;

            internal int x;

            internal int y;

            internal int attempt;

            /// <summary>
            /// Counts seed picks in the seed loop, then growth steps, including failed ones, in the
            /// growth loop.
            /// </summary>
            internal int tries;

            internal global::UnityEngine.Vector2 tile;

            internal global::UnityEngine.Vector2 sideTile;

            internal global::UnityEngine.Vector2 direction;

            internal global::UnityEngine.Vector2 perpendicular;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> segment;

            /// <summary>
            /// Number of tiles left open in a segment: 0 on the first growth step, otherwise 1 or
            /// 2.
            /// </summary>
            internal int gapLength;

            internal int gapStart;

            internal float roll;

            internal bool flag;

            internal int spareIndex;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> freeDirections;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> openCandidates;

            internal string[,] candidateMap;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> placedTiles;

            internal float frameStart;

            internal int removeIndex;

            internal float bestScore;

            internal int bestIndex;

            internal int walls;

            internal global::GodControl owner;

            private global::System.Collections.Generic.IEnumerator<object> steps;

            public WallEnumerator(int walls, global::GodControl self_)
            {
                this.walls = walls;
                owner = self_;
            }

            /// <summary>
            /// Same lazy start and step forwarding as the color enumerator.
            /// </summary>
            public override bool MoveNext()
            {
                if (steps == null)
                {
                    steps = Run();
                }
                if (steps.MoveNext())
                {
                    return YieldDefault(2);
                }
                YieldDefault(1);
                return false;
            }

            private global::System.Collections.Generic.IEnumerator<object> Run()
            {
                attemptCount = 10;
                reserved = 0;
                mapCandidates = new global::System.Collections.Generic.List<string[,]>();
                openTileCandidates = new global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>>();
                candidateScores = new float[attemptCount];
                // Reset once per run but filled with the seed tile of every attempt, not only the
                // winning one. Segment tiles are never added to it.
                owner.allPermawallTiles = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
                i = default(int);
                j = default(int);
                x = default(int);
                y = default(int);
                attempt = default(int);
                tries = default(int);
                tile = default(global::UnityEngine.Vector2);
                sideTile = default(global::UnityEngine.Vector2);
                direction = default(global::UnityEngine.Vector2);
                perpendicular = default(global::UnityEngine.Vector2);
                segment = null;
                gapLength = default(int);
                gapStart = default(int);
                roll = default(float);
                flag = default(bool);
                spareIndex = default(int);
                freeDirections = null;
                openCandidates = null;
                candidateMap = null;
                placedTiles = null;
                // Limits growth steps, including those that produce too short a segment; walls 5
                // allows up to 11 steps.
                owner.maxWallIterations = walls * 2;
                // Ending level 1 gets a fixed wall down column 8: permawall outside rows 7 to 9
                // and a gate on rows 7 to 9. It writes straight into map, leaves openTiles alone
                // and skips the candidate search.
                if (global::GodControl.endingLevel == 1)
                {
                    for (i = 0; i < global::GodControl.levelWidth; i++)
                    {
                        for (j = 0; j < global::GodControl.levelHeight; j++)
                        {
                            if (i == 8)
                            {
                                if (j < 7 || j > 9)
                                {
                                    global::GodControl.map[i, j] = "permawall";
                                }
                                else
                                {
                                    global::GodControl.map[i, j] = "gate";
                                }
                            }
                        }
                    }
                    yield break;
                }
                frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                // With no walls requested, map and openTiles stay as they are.
                if (walls <= 0)
                {
                    yield break;
                }
                for (attempt = 0; attempt < attemptCount; attempt++)
                {
                    if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                    {
                        yield return null;
                        frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                    }
                    // Each attempt works on its own copy of openTiles and map, so attempts cannot
                    // see each other and the live map stays untouched until the winner is copied
                    // back.
                    placedTiles = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
                    openTileCandidates.Add(new global::System.Collections.Generic.List<global::UnityEngine.Vector2>());
                    openCandidates = openTileCandidates[openTileCandidates.Count - 1];
                    mapCandidates.Add(new string[global::GodControl.levelWidth, global::GodControl.levelHeight]);
                    candidateMap = mapCandidates[mapCandidates.Count - 1];
                    for (i = 0; i < global::GodControl.openTiles.Count; i++)
                    {
                        openCandidates.Add(global::GodControl.openTiles[i]);
                    }
                    for (i = 0; i < global::GodControl.levelWidth; i++)
                    {
                        for (j = 0; j < global::GodControl.levelHeight; j++)
                        {
                            candidateMap[i, j] = global::GodControl.map[i, j];
                        }
                    }
                    tries = 0;
                    // Picks a random open tile and retries while checkWallTile flags any tile in
                    // its 3×3 block, the tile itself included. Picks happen only while tries < 40,
                    // so the 40th pass ends the loop and accepts the last tile drawn, walled
                    // neighbors or not. At least one open tile is needed for the draw.
                    do
                    {
                        if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                        {
                            yield return null;
                            frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                        }
                        tries++;
                        flag = false;
                        if (tries < 40)
                        {
                            j = global::UnityEngine.Random.Range(0, openCandidates.Count);
                            tile = openCandidates[j];
                            for (x = (int)(tile.x - 1f); x <= tile.x + 1f; x++)
                            {
                                for (y = (int)(tile.y - 1f); y <= tile.y + 1f; y++)
                                {
                                    if (owner.checkWallTile(new global::UnityEngine.Vector2((float)x, (float)y), candidateMap))
                                    {
                                        flag = true;
                                    }
                                }
                            }
                        }
                    }
                    while (flag);
                    // j is still the index of the accepted tile, because the neighborhood scan
                    // used x and y.
                    openCandidates.RemoveAt(j);
                    owner.allPermawallTiles.Add(tile);
                    candidateMap[(int)tile.x, (int)tile.y] = "permawall";
                    placedTiles.Add(tile);
                    tries = 0;
                    // Each growth step picks a random wall tile already placed in this attempt and
                    // a random direction whose neighbor checkWallTile does not flag. If every side
                    // is flagged, it falls back to +x.
                    for (i = 0; i < walls; i++)
                    {
                        if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                        {
                            yield return null;
                            frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                        }
                        tries++;
                        tile = placedTiles[global::UnityEngine.Random.Range(0, placedTiles.Count)];
                        roll = global::UnityEngine.Random.value;
                        freeDirections = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
                        if (!owner.checkWallTile(new global::UnityEngine.Vector2(tile.x + 1f, tile.y), candidateMap))
                        {
                            freeDirections.Add(new global::UnityEngine.Vector2(1f, 0f));
                        }
                        if (!owner.checkWallTile(new global::UnityEngine.Vector2(tile.x - 1f, tile.y), candidateMap))
                        {
                            freeDirections.Add(new global::UnityEngine.Vector2(-1f, 0f));
                        }
                        if (!owner.checkWallTile(new global::UnityEngine.Vector2(tile.x, tile.y + 1f), candidateMap))
                        {
                            freeDirections.Add(new global::UnityEngine.Vector2(0f, 1f));
                        }
                        if (!owner.checkWallTile(new global::UnityEngine.Vector2(tile.x, tile.y - 1f), candidateMap))
                        {
                            freeDirections.Add(new global::UnityEngine.Vector2(0f, -1f));
                        }
                        if (freeDirections.Count > 0)
                        {
                            direction = freeDirections[global::UnityEngine.Random.Range(0, freeDirections.Count)];
                        }
                        else
                        {
                            direction = new global::UnityEngine.Vector2(1f, 0f);
                        }
                        // Swaps the components: (1,0) gives (0,1) and (0,−1) gives (−1,0). The
                        // sign is irrelevant because both sides are tested below.
                        perpendicular = new global::UnityEngine.Vector2(direction.y, direction.x);
                        flag = true;
                        segment = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
                        // Walks away from the start tile, which is itself not added. The walk
                        // stops on a flagged tile, or on a flagged tile one or two steps to either
                        // side. It also stops when the next tile ahead is free but a diagonal
                        // ahead is flagged. Every tile passing all of these checks joins segment.
                        while (flag)
                        {
                            if (global::UnityEngine.Time.realtimeSinceStartup - frameStart > 0.02f)
                            {
                                yield return null;
                                frameStart = global::UnityEngine.Time.realtimeSinceStartup;
                            }
                            tile += direction;
                            if (owner.checkWallTile(tile, candidateMap))
                            {
                                flag = false;
                                continue;
                            }
                            sideTile = tile + perpendicular;
                            if (owner.checkWallTile(sideTile, candidateMap) || owner.checkWallTile(sideTile + perpendicular, candidateMap))
                            {
                                flag = false;
                                continue;
                            }
                            sideTile = tile - perpendicular;
                            if (owner.checkWallTile(sideTile, candidateMap) || owner.checkWallTile(sideTile - perpendicular, candidateMap))
                            {
                                flag = false;
                                continue;
                            }
                            if (!owner.checkWallTile(tile + direction, candidateMap) && (owner.checkWallTile(tile + direction + perpendicular, candidateMap) || owner.checkWallTile(tile + direction - perpendicular, candidateMap)))
                            {
                                flag = false;
                                continue;
                            }
                            segment.Add(tile);
                        }
                        // Only segments of three or more tiles are placed. A shorter one undoes
                        // the step through i--, so it doesn't count toward walls, while tries
                        // still rises and bounds the retries.
                        if (segment.Count > 2)
                        {
                            if (i == 0)
                            {
                                gapLength = 0;
                            }
                            else
                            {
                                gapLength = global::UnityEngine.Random.Range(1, 3);
                            }
                            // gapStart runs from 0 to Count − gapLength − 1, so the gap always
                            // fits inside the segment. For 5 tiles and a gap of 2, it starts at 0,
                            // 1 or 2. Gap tiles stay open.
                            gapStart = global::UnityEngine.Random.Range(0, segment.Count - gapLength);
                            for (j = 0; j < segment.Count; j++)
                            {
                                flag = true;
                                if (gapLength > 0 && j >= gapStart && j < gapStart + gapLength)
                                {
                                    flag = false;
                                }
                                if (flag)
                                {
                                    placedTiles.Add(segment[j]);
                                    // Each placed tile is looked up in openCandidates. If it isn't
                                    // there, IndexOf gives −1 and RemoveAt throws.
                                    removeIndex = openCandidates.IndexOf(segment[j]);
                                    openCandidates.RemoveAt(removeIndex);
                                    candidateMap[(int)segment[j].x, (int)segment[j].y] = "permawall";
                                }
                            }
                        }
                        else
                        {
                            i--;
                        }
                        // Once the step limit is passed, i is pushed past walls to end the growth
                        // loop.
                        if (tries > owner.maxWallIterations)
                        {
                            i = 10000000;
                        }
                    }
                    candidateScores[attempt] = placedTiles.Count;
                }
                // Only a strictly higher score replaces the best, so ties keep the earliest
                // attempt. Each score is at least 1 for the seed, so some attempt is always
                // chosen.
                bestScore = 0f;
                bestIndex = -1;
                for (i = 0; i < candidateScores.Length; i++)
                {
                    if (!(candidateScores[i] <= bestScore))
                    {
                        bestScore = candidateScores[i];
                        bestIndex = i;
                    }
                }
                // Fresh collections are filled with copies of the winner's open tiles and map
                // cells.
                global::GodControl.openTiles = new global::System.Collections.Generic.List<global::UnityEngine.Vector2>();
                global::GodControl.map = new string[global::GodControl.levelWidth, global::GodControl.levelHeight];
                for (i = 0; i < openTileCandidates[bestIndex].Count; i++)
                {
                    global::GodControl.openTiles.Add(openTileCandidates[bestIndex][i]);
                }
                for (i = 0; i < global::GodControl.levelWidth; i++)
                {
                    for (j = 0; j < global::GodControl.levelHeight; j++)
                    {
                        global::GodControl.map[i, j] = mapCandidates[bestIndex][i, j];
                    }
                }
            }
        }
    }

    [global::System.Serializable]
    internal sealed partial class MirroredWallRoutine : global::Boo.Lang.GenericGenerator<object>
    {
        internal int walls;

        /// <summary>
        /// Passed through unchanged to generatePermawalls.
        /// </summary>
        internal bool mirrorAxis;

        internal global::GodControl owner;

        public MirroredWallRoutine(int walls, bool mirrorAxis, global::GodControl self_)
        {
            this.walls = walls;
            this.mirrorAxis = mirrorAxis;
            owner = self_;
        }

        /// <summary>
        /// Each enumeration gets a new enumerator carrying the same wall count and axis.
        /// </summary>
        public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return new global::GodControl.MirroredWallRoutine.MirroredWallEnumerator(walls, mirrorAxis, owner);
        }

        [global::System.Serializable]
        internal sealed partial class MirroredWallEnumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, global::System.Collections.IEnumerator
        {
            internal int attemptCount;

            internal int reserved;

            internal global::System.Collections.Generic.List<string[,]> mapCandidates;

            internal global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::UnityEngine.Vector2>> openTileCandidates;

            internal float[] candidateScores;

            internal int i;

            internal int j;

            internal int x;

            internal int y;

            internal int attempt;

            internal global::UnityEngine.Vector2 tile;

            internal global::UnityEngine.Vector2 sideTile;

            internal global::UnityEngine.Vector2 direction;

            internal global::UnityEngine.Vector2 perpendicular;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> segment;

            internal int gapLength;

            internal int gapStart;

            internal float roll;

            internal bool flag;

            internal int spareIndex;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> freeDirections;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> secondaryTiles;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> tertiaryTiles;

            internal int listIndex;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> openCandidates;

            internal string[,] candidateMap;

            internal global::System.Collections.Generic.List<global::UnityEngine.Vector2> placedTiles;

            internal float frameStart;

            internal float bestScore;

            internal int bestIndex;

            internal int walls;

            internal bool mirrorAxis;

            internal global::GodControl owner;

            public MirroredWallEnumerator(int walls, bool mirrorAxis, global::GodControl self_)
            {
                this.walls = walls;
                this.mirrorAxis = mirrorAxis;
                owner = self_;
            }

            /// <summary>
            /// Iterator returned by owner.generatePermawalls, created on the first MoveNext and
            /// kept for later calls.
            /// </summary>
            private global::System.Collections.IEnumerator steps;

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
                // Once generatePermawalls has no more steps, this enumerator reports completion.
                YieldDefault(1);
                return false;
            }
        }
    }
}
