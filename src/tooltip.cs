/*
 * Holds one on-screen tutorial hint. The constructor picks the text, height offset, lifetime and
 * repeat behaviour for the topic, then spawns a pooled text object and parents it under
 * TutorialControl's layer. ReplaceKeyNames turns bracketed action names in the text into either
 * inline symbol quads or the names of the bound keys. The constructor needs
 * TutorialControl.myScript to be set already. After construction, TutorialControl.Update reads and
 * writes the public fields every frame to move, fade and remove the tooltip.
 */
using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class Tooltip
{
    /// <summary>
    /// oscillator and oscillatorTimer are flipped by TutorialControl.Update every third unpaused
    /// frame.
    /// </summary>
    public bool oscillator;
    public int oscillatorTimer;
    public string text;
    /// <summary>
    /// Seconds left before the tooltip expires; PositiveInfinity means it never expires on its own.
    /// </summary>
    public float timer;
    /// <summary>
    /// When true, expiry sets dontMarkRead so the topic is not recorded as seen.
    /// </summary>
    public bool repeatable;
    public bool dontMarkRead;
    public string topic;
    public Transform myTransform;
    /// <summary>
    /// Vertical stacking offset; it starts at (0,-1,0) so that the first Update snaps it to its
    /// stacked height.
    /// </summary>
    public Vector3 myStackVector;
    /// <summary>
    /// Set to true only for the "story pedestal" topic in this constructor.
    /// </summary>
    public bool proximityActivated;
    /// <summary>
    /// Added to the target's position each frame, after the stacking offset.
    /// </summary>
    public Vector3 positionOffset;
    public GameObject gameObject;
    public TooltipTextControl myTextScript;
    /// <summary>
    /// Starts the fade-out; the tooltip is removed only after its alpha reaches 0.
    /// </summary>
    public bool deleteMe;

    public Tooltip(string myTopic, Transform targetTransform)
    {
        this.topic = myTopic;
        this.myTransform = targetTransform;
        // Infinite by default, so a tooltip lasts until CloseTutorial is called or its target
        // disappears, unless a branch below sets a finite value.
        this.timer = float.PositiveInfinity;
        this.repeatable = false;
        this.myStackVector = -Vector3.up;

        // Every topic in TutorialControl.allTopics has a branch in this chain. Some branches give
        // different text when amazonVersion is set.
        if (this.topic == "player start")
        {
            if (AlphaVersionControl.amazonVersion)
            {
                this.text = "Roll around with\nthe left analog stick.";
            }
            else
            {
                // The bracketed names are placeholders that ReplaceKeyNames later replaces.
                this.text = "Roll around with \n[MoveUp], [MoveDown],\n[MoveLeft], and [MoveRight].";
            }
            // Crouching and eating stay blocked while this tooltip is up. Closing "player start"
            // restores crouching, but eating waits until "player move" is closed.
            TutorialControl.canCrouch = false;
            TutorialControl.canEat = false;
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }
        else if (this.topic == "player move")
        {
            this.text = "Crouch with [Crouch]\n to hide behind low cover.";
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }
        else if (this.topic == "furniture")
        {
            this.text = "This is furniture.\nPress [Steal]\nto eat furniture.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "gadget start")
        {
            this.text = "Blue boxes contain useful items.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "elevator start")
        {
            if (AlphaVersionControl.amazonVersion)
            {
                this.text = "Rotate the camera with\nthe right analog stick.";
            }
            else
            {
                this.text = "Rotate the camera with the mouse\nto look around the level.";
            }
            this.positionOffset = new Vector3(0, 3f, 0);
        }
        else if (this.topic == "elevator ready")
        {
            this.text = "These green lights mean you can\nreturn to the elevator and press\n[Steal] to win.";
            this.positionOffset = new Vector3(0, 3f, 0);
        }
        else if (this.topic == "health box")
        {
            this.text = "Health boxes refill 50 health.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "upgrade start")
        {
            this.text = "This is an upgrade box.  It is locked\nuntil you are ready to finish the level.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "upgrade unlock")
        {
            this.text = "This upgrade is now\nunlocked and ready to take.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "inventory")
        {
            if (AlphaVersionControl.amazonVersion)
            {
                this.text = "You now have two inventory slots.\nPick items with\n[Previous Gadget] and [Next Gadget]";
            }
            else
            {
                this.text = "You now have two inventory slots.\nPick items with the number keys or\n[Next Gadget] and [Previous Gadget].";
            }
            // Expires after 4 s and, because it is not repeatable, still counts as seen when it
            // fades out.
            this.timer = 4f;
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "scanner")
        {
            this.text = "Scanners reveal the contents\nof one item box per level.";
            this.timer = 4f;
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "scanner activate")
        {
            this.text = "Your Scanner shows what's\ninside this box.";
            this.positionOffset = new Vector3(0, 1.5f, 0);
        }
        else if (this.topic == "multiplier")
        {
            this.text = "Multipliers increase your final\nscore, meaning you unlock\nnew content faster.";
            this.timer = 4f;
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "pick up gadget")
        {
            this.text = "Use items with\n[UseGadget].";
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }
        else if (this.topic == "use gadget")
        {
            this.text = "Inventory full:\ndiscard items by holding\n[DropGadget].";
            // A repeatable topic with a 5 s timer; when it expires, it stays unseen and can be
            // shown again.
            this.repeatable = true;
            this.timer = 5f;
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }
        else if (this.topic == "guard")
        {
            this.text = "This is a sentry.\n\nDo not let sentries see you.";
            this.positionOffset = new Vector3(0, 1f, 0);
        }
        else if (this.topic == "recharging")
        {
            this.text = "This gadget is out of charges.\nGadgets recharge as\nyou eat furniture.";
            this.positionOffset = new Vector3(0, 1f, 0);
            this.timer = 5f;
        }
        else if (this.topic == "freebie")
        {
            this.text = "Your Freebie has saved you.\nWhen ready, respawn\nwith [UseGadget].";
            this.positionOffset = new Vector3(0, 1, 0);
        }
        else if (this.topic == "sequence start")
        {
            this.text = "NEW OBJECTIVE:\nCount down through the Sequence.";
            this.positionOffset = new Vector3(0, 4f, 0);
        }
        else if (this.topic == "tagger start")
        {
            this.text = "NEW OBJECTIVE:\nPick up the Tagger.";
            this.positionOffset = new Vector3(0, 1.5f, 0);
        }
        else if (this.topic == "pick up tagger")
        {
            this.text = "Get close and use the\nTagger on all indicated enemies.";
            this.timer = 5f;
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }
        else if (this.topic == "story pedestal")
        {
            this.proximityActivated = true;
            this.text = "Laptops like this may\ncontain some information\nabout this place...";
            this.positionOffset = new Vector3(0, 1.2f, 0);
        }
        else if (this.topic == "mashy smashy start")
        {
            this.text = "Throw bombs by pressing\n[Steal].\nBe careful.";
            this.positionOffset = new Vector3(0, 0.5f, 0);
        }

        // Spawned at the origin and later moved into place by TutorialControl.Update.
        this.gameObject = (GameObject)ParticleGod.Instantiate(TutorialControl.myScript.tooltipPrefab, Vector3.zero, Quaternion.identity);
        this.gameObject.transform.localScale = Vector3.one * 1.25f;
        this.myTextScript = (TooltipTextControl)this.gameObject.GetComponent(typeof(TooltipTextControl));
        // Must run before the text is assigned, because it rewrites this.text in place.
        this.ReplaceKeyNames();
        this.myTextScript.myText.text = this.text;
        this.gameObject.transform.parent = TutorialControl.myScript.tutorialLayer.transform;
    }

    /// <summary>
    /// Finds the position of input symbols in the tag image
    /// </summary>
    /// <returns>
    /// The symbol position.
    /// </returns>
    /// <param name='index'>
    /// Index.
    /// </param>
    public virtual string FindSymbolPosition(int index)
    {
        // Maps indices 0–5 onto two columns and three rows: x is 0 or 0.5, and y steps down from
        // 0.75 in steps of 0.25. For example, index 3 gives x=0.5 and y=0.75−1×0.25=0.5.
        float x = 0.5f * (index % 2);
        float y = 0.75f - Mathf.Floor(index / 2) * 0.25f;

        // InvariantCulture keeps '.' as the decimal separator, so index 3 yields "size=70 x=0.50
        // y=0.50 width=0.5 height=0.25".
        return "size=70 x=" + x.ToString("0.00", CultureInfo.InvariantCulture) + " y=" + y.ToString("0.00", CultureInfo.InvariantCulture) + " width=0.5 height=0.25";
    }

    /// <summary>
    /// Replaces key names with the key image
    /// </summary>
    public virtual void ReplaceKeyNames()
    {
        int j;
        int k;
        string keyName;
        // Reset for each text; it becomes true only if a symbol quad is inserted.
        this.myTextScript.containsSymbol = false;

        // The loop re-reads text.Length on each pass because the replacements change the length of
        // the string.
        for (j = 0; j < this.text.Length; j++)
        {
            if (this.text.Substring(j, 1) == "[")
            {
                k = j + 1;
                while (k < this.text.Length)
                {
                    if (this.text.Substring(k, 1) == "]")
                    {
                        // Takes the name between the brackets, so "[Steal]" gives "Steal".
                        keyName = this.text.Substring(j + 1, k - j - 1);

                        if (AlphaVersionControl.amazonVersion)
                        {
                            // Names that are not in the switch keep their plain text, but the line
                            // below still removes their brackets.
                            switch (keyName)
                            {
                                case "Steal":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(0) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;
                                case "Crouch":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(1) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;
                                case "UseGadget":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(2) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;
                                case "DropGadget":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(3) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;
                                case "Next Gadget":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(4) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;
                                case "Previous Gadget":
                                    keyName = "<quad material=1 " + this.FindSymbolPosition(5) + " />";
                                    this.myTextScript.containsSymbol = true;
                                    break;

                            }
                            this.text = this.text.Substring(0, j) + keyName + this.text.Substring(k + 1);
                            // Moves past the inserted text so that its contents are not scanned
                            // again for brackets.
                            j += keyName.Length;
                        }
                        else
                        {
                            // Only names that cInput defines are replaced; any other name keeps
                            // its brackets.
                            if (cInput.IsKeyDefined(keyName))
                            {
                                keyName = cInput.GetText(keyName, 1);
                                // Mouse button names are turned into readable labels, so "Mouse0"
                                // becomes "Left Click".
                                if (keyName == "Mouse0")
                                {
                                    keyName = "Left Click";
                                }
                                else if (keyName == "Mouse1")
                                {
                                    keyName = "Right Click";
                                }

                                this.text = this.text.Substring(0, j) + keyName + this.text.Substring(k + 1);
                                j += keyName.Length;
                            }

                        }
                        // Each '[' is paired with the nearest ']' after it; a '[' with no closing
                        // bracket is left unchanged.
                        break;
                    }
                    k++;
                }
            }
        }

    }
}
