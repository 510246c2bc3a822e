/*
 * Tracks which tutorial topics the player has already seen and drives the on-screen tooltips for
 * the ones not yet seen, saving progress as "tutorial_<topic>" keys in JSONPlayerPrefs. Awake must
 * run before any static method or Tooltip constructor, because it sets myScript and builds
 * allTopics, seenTopics and currentTooltips, which every other member uses. ShowTutorial adds a
 * Tooltip to currentTooltips and CloseTutorial flags it for deletion. Update then positions,
 * stacks and fades every tooltip each frame. Once a tooltip has fully faded out, Update records
 * its topic as seen and returns its object to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialControl : MonoBehaviour
{
    /// <summary>
    /// Each Tooltip's spawned object is parented under this layer's transform.
    /// </summary>
    public blindGUILayer tutorialLayer;
    /// <summary>
    /// Instantiated through ParticleGod once for every Tooltip that is created.
    /// </summary>
    public GameObject tooltipPrefab;
    public UnityEngine.Texture[] tutorialBackgrounds;

    [NonSerialized]
    public static List<string> allTopics;

    [NonSerialized]
    public static List<bool> seenTopics;

    [NonSerialized]
    public static List<Tooltip> currentTooltips;

    [NonSerialized]
    public static TutorialControl myScript;

    [NonSerialized]
    public static bool canCrouch = true;

    [NonSerialized]
    public static bool canSpawn = true;

    [NonSerialized]
    public static bool canEat = true;

    public virtual void Awake()
    {
        // The three flags are reset here because they are static and would otherwise keep the
        // values of the previous instance.
        TutorialControl.canSpawn = true;
        TutorialControl.canCrouch = true;
        TutorialControl.canEat = true;
        TutorialControl.myScript = (TutorialControl)this.gameObject.GetComponent(typeof(TutorialControl));


        // A new list replaces any earlier one, so tooltips tracked by a previous instance are
        // dropped from tracking here.
        TutorialControl.currentTooltips = new List<Tooltip>();

        int j;

        // List order fixes the indices used in seenTopics; each new topic also needs its own text
        // branch in the Tooltip constructor.
        TutorialControl.allTopics = new List<string>(new string[] {
			"player start",
			"player move",
			"use gadget",
			"elevator start",
			"elevator ready",
			"furniture",
			"upgrade start",
			"upgrade unlock",
			"inventory",
			"scanner",
			"scanner activate",
			"multiplier",
			"health box",
			"gadget start",
			"pick up gadget",
			"guard",
			"recharging",
			"freebie",
			"sequence start",
			"tagger start",
			"pick up tagger",
			"story pedestal",
			"mashy smashy start"
		});

        TutorialControl.seenTopics = new List<bool>();
        // Only the presence of the key counts, not its value; for example, a stored
        // "tutorial_furniture" key makes seenTopics[5] true.
        for (j = 0; j < TutorialControl.allTopics.Count; j++)
        {
            // The false entry is added first so that index j exists before the branches assign to
            // it.
            TutorialControl.seenTopics.Add(false);
            if (JSONPlayerPrefs.HasKey("tutorial_" + TutorialControl.allTopics[j]))
            {
                TutorialControl.seenTopics[j] = true;
            }
            else
            {
                TutorialControl.seenTopics[j] = false;
            }
        }
    }

    /// <summary>
    /// Resets every topic to unseen and deletes its key, clears the "Item_" keys and, if it already
    /// exists, the encounteredItems list, then saves. Tooltips already on screen stay in
    /// currentTooltips.
    /// </summary>
    public static void RestartTutorial()
    {
        int j;

        for (j = 0; j < TutorialControl.allTopics.Count; j++)
        {
            TutorialControl.seenTopics[j] = false;
            JSONPlayerPrefs.DeleteKey("tutorial_" + TutorialControl.allTopics[j]);
        }

        JSONPlayerPrefs.DeleteKey("Item_invisible");
        JSONPlayerPrefs.DeleteKey("Item_invisible+");

        JSONPlayerPrefs.DeleteKey("Item_sprint");
        JSONPlayerPrefs.DeleteKey("Item_sprint+");

        JSONPlayerPrefs.DeleteKey("Item_blocks");
        JSONPlayerPrefs.DeleteKey("Item_blocks+");

        JSONPlayerPrefs.DeleteKey("Item_teleport");
        JSONPlayerPrefs.DeleteKey("Item_teleport+");

        JSONPlayerPrefs.DeleteKey("Item_dig");
        JSONPlayerPrefs.DeleteKey("Item_dig+");

        JSONPlayerPrefs.DeleteKey("Item_stun");

        JSONPlayerPrefs.DeleteKey("Item_freebie");
        JSONPlayerPrefs.DeleteKey("Item_freebie+");

        JSONPlayerPrefs.DeleteKey("Item_quickcharge");
        JSONPlayerPrefs.DeleteKey("Item_quickcharge+");

        JSONPlayerPrefs.DeleteKey("Item_armor");

        // The list is replaced only if it already exists; a null list stays null.
        if (InventorySlotControl.encounteredItems != null)
        {
            InventorySlotControl.encounteredItems = new List<string>();
        }

        // Writes the deletions to storage, so the reset is kept.
        JSONPlayerPrefs.Save();
    }

    /// <summary>
    /// Marks all tutorials as seen.
    /// </summary>
    public static void MarkAllTutorialsRead()
    {
        int j;

        // Each key is set to 1, but Awake only checks whether the key exists, so any value counts
        // as seen.
        for (j = 0; j < TutorialControl.allTopics.Count; j++)
        {
            TutorialControl.seenTopics[j] = true;
            JSONPlayerPrefs.SetInt("tutorial_" + TutorialControl.allTopics[j], 1);
        }

        JSONPlayerPrefs.SetInt("Item_invisible", 1);
        JSONPlayerPrefs.SetInt("Item_invisible+", 1);

        JSONPlayerPrefs.SetInt("Item_sprint", 1);
        JSONPlayerPrefs.SetInt("Item_sprint+", 1);

        JSONPlayerPrefs.SetInt("Item_blocks", 1);
        JSONPlayerPrefs.SetInt("Item_blocks+", 1);

        JSONPlayerPrefs.SetInt("Item_teleport", 1);
        JSONPlayerPrefs.SetInt("Item_teleport+", 1);

        JSONPlayerPrefs.SetInt("Item_dig", 1);
        JSONPlayerPrefs.SetInt("Item_dig+", 1);

        JSONPlayerPrefs.SetInt("Item_stun", 1);

        JSONPlayerPrefs.SetInt("Item_freebie", 1);
        JSONPlayerPrefs.SetInt("Item_freebie+", 1);

        JSONPlayerPrefs.SetInt("Item_quickcharge", 1);
        JSONPlayerPrefs.SetInt("Item_quickcharge+", 1);

        JSONPlayerPrefs.SetInt("Item_armor", 1);

        // Replaces the list with the 16 item names whose "Item_" keys were just set.
        InventorySlotControl.encounteredItems = new List<string>(new string[] {
			"invisible",
			"invisible+",
			"sprint",
			"sprint+",
			"blocks",
			"blocks+",
			"teleport",
			"teleport+",
			"dig",
			"dig+",
			"stun",
			"freebie",
			"freebie+",
			"quickcharge",
			"quickcharge+",
			"armor"
		});
    }

    /// <summary>
    /// Unknown topics only log a message, and seen topics are ignored. A topic that already has a
    /// tooltip on screen is also skipped, so calling this every frame for "furniture" still creates
    /// just one tooltip.
    /// </summary>
    public static void ShowTutorial(String topic, Transform targetTransform)
    {
        int i = TutorialControl.allTopics.IndexOf(topic);
        int j;
        bool freshTip = true;

        if (i != -1)
        {
            if (!TutorialControl.seenTopics[i])
            {
                for (j = 0; j < TutorialControl.currentTooltips.Count; j++)
                {
                    if (TutorialControl.currentTooltips[j].topic == topic)
                    {
                        freshTip = false;
                        break;
                    }
                }
                if (freshTip)
                {
                    TutorialControl.currentTooltips.Add(new Tooltip(topic, targetTransform));
                }
            }
        }
        else
        {
            Debug.Log("Tutorial topic \"" + topic + "\" not found.  Is there a typo?");
        }
    }

    /// <summary>
    /// Only the first tooltip whose topic matches is flagged. The fade-out and the saving of the
    /// seen state happen later in Update. If no tooltip has that topic, nothing changes.
    /// </summary>
    public static void CloseTutorial(string topic)
    {
        int i;
        Tooltip tooltip = null;

        for (i = 0; i < TutorialControl.currentTooltips.Count; i++)
        {
            tooltip = TutorialControl.currentTooltips[i];
            if (tooltip.topic == topic)
            {
                if (topic == "player start")
                {
                    TutorialControl.canCrouch = true;
                }
                if (topic == "player move")
                {
                    TutorialControl.canEat = true;
                }
                tooltip.deleteMe = true;
                break;
            }
        }
    }

    /// <summary>
    /// Searches the list linearly; a topic that is not in the list logs a message and returns
    /// false.
    /// </summary>
    public static bool HasReadTutorial(string topic)
    {
        for (int i = 0; i < TutorialControl.allTopics.Count; i++)
        {
            if (TutorialControl.allTopics[i] == topic)
            {
                return TutorialControl.seenTopics[i];
            }
        }
        Debug.Log("tutorial " + topic + " not found");
        return false;
    }

    /// <summary>
    /// Runs each frame over all current tooltips. Tooltips that share a target are stacked upward,
    /// and each tooltip then fades in or out. A tooltip is removed once it has faded out
    /// completely.
    /// </summary>
    public virtual void Update()
    {
        int i;
        int stackIndex;
        Tooltip myTooltip = null;
        // Parallel lists that count how many tooltips have already been placed on each target
        // transform during this frame.
        List<Transform> transformsDone = new List<Transform>();
        List<int> transformCounters = new List<int>();
        Vector3 newStackVector;

        for (i = 0; i < TutorialControl.currentTooltips.Count; i++)
        {
            myTooltip = TutorialControl.currentTooltips[i];
            if (myTooltip.myTransform != null)
            {
                stackIndex = transformsDone.IndexOf(myTooltip.myTransform);
                // The first tooltip on a target gets no offset. Later ones rise by 2 units each,
                // so the second gets (0,2,0) and the third gets (0,4,0).
                if (stackIndex == -1)
                {
                    transformsDone.Add(myTooltip.myTransform);
                    transformCounters.Add(0);
                    newStackVector = Vector3.zero;
                }
                else
                {
                    transformCounters[stackIndex] = transformCounters[stackIndex] + 1;
                    newStackVector = Vector3.up * transformCounters[stackIndex] * 2f;
                }
                // Moving upward snaps at once, while moving downward eases at 4 × deltaTime; at 60
                // fps this closes about 6.7% of the gap per frame. Because the constructor starts
                // the vector at (0,-1,0), the first frame always snaps.
                if (newStackVector.y > myTooltip.myStackVector.y)
                {
                    myTooltip.myStackVector = newStackVector;
                }
                else
                {
                    myTooltip.myStackVector = Vector3.Lerp(myTooltip.myStackVector, newStackVector, 4f * Time.deltaTime);
                }

                Vector3 worldSpace = myTooltip.myTransform.position + myTooltip.positionOffset + myTooltip.myStackVector;
                myTooltip.myTextScript.transform.position = worldSpace;
                // While the game is not paused, the oscillator flag flips every third frame, since
                // the timer counts 2, 1, 0 and then -1 before it resets to 2.
                if (!GodControl.paused)
                {

                    if (myTooltip.oscillator)
                    {
                        myTooltip.oscillatorTimer--;
                        if (myTooltip.oscillatorTimer < 0)
                        {
                            myTooltip.oscillatorTimer = 2;
                            myTooltip.oscillator = false;
                        }
                    }
                    else
                    {
                        myTooltip.oscillatorTimer--;
                        if (myTooltip.oscillatorTimer < 0)
                        {
                            myTooltip.oscillatorTimer = 2;
                            myTooltip.oscillator = true;
                        }
                    }
                }
            }
            else
            {
                // A target that has been destroyed or cleared compares equal to null, so the
                // tooltip starts to fade out.
                myTooltip.deleteMe = true;
            }

            //destroy if timer is up
            if (myTooltip.timer > 0)
            {
                myTooltip.timer -= Time.deltaTime;
                if (myTooltip.timer <= 0)
                {
                    myTooltip.deleteMe = true;
                    if (myTooltip.repeatable)
                    {
                        // A repeatable tooltip that expires does not mark its topic as seen, so
                        // ShowTutorial can show it again, as with "use gadget".
                        myTooltip.dontMarkRead = true;
                    }
                }
            }

            if (!myTooltip.deleteMe)
            {
                if (myTooltip.myTextScript.alpha < 1f)
                {
                    // Fades in at 2/3 alpha per second, so going from 0 to 1 takes 1.5 s; the
                    // fade-out below uses the same rate.
                    myTooltip.myTextScript.alpha = myTooltip.myTextScript.alpha + 2f / 3f * Time.deltaTime;
                }
                else
                {
                    myTooltip.myTextScript.alpha = 1f;
                }
            }
            else
            {
                if (myTooltip.myTextScript.alpha > 0)
                {
                    myTooltip.myTextScript.alpha = myTooltip.myTextScript.alpha - 2f / 3f * Time.deltaTime;
                }
                else
                {

                    // Seen state is saved only after the fade-out completes, not when
                    // CloseTutorial is called.
                    if (!myTooltip.dontMarkRead)
                    {
                        for (stackIndex = 0; stackIndex < TutorialControl.allTopics.Count; stackIndex++)
                        {
                            if (TutorialControl.allTopics[stackIndex] == myTooltip.topic)
                            {
                                TutorialControl.seenTopics[stackIndex] = true;
                                JSONPlayerPrefs.SetInt("tutorial_" + myTooltip.topic, 1);
                            }
                        }
                    }

                    // Returns the object to the pool by using the prefab recorded on its
                    // PooledParticleControl. The index is then decremented after RemoveAt so that
                    // the next tooltip is not skipped.
                    ParticleGod.Destroy(myTooltip.gameObject, ((PooledParticleControl)myTooltip.gameObject.GetComponent(typeof(PooledParticleControl))).myPrefab);
                    TutorialControl.currentTooltips.RemoveAt(i);
                    i--;
                }
            }

        }
    }
}
