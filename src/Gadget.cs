/*
 * Builds a gadget from a type string: the constructor looks up a tooltip, rewrites its bracketed
 * key names into readable labels, then picks a charge rate and capacity from a fixed table and
 * sets the starting charge. The tooltip comes from PlayerControl.gadgetTooltips, keyed by the same
 * type string that selects the charge values. ReplaceKeyNames edits tip in place and reads only
 * tip, so it can run before the charge table. The start charge depends on GodControl.endingLevel,
 * which must already be set when a gadget is created.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Marked Serializable so its public fields can be stored and shown by Unity's serializer.
/// </summary>
[Serializable]
public class Gadget : Object
{
    
    /// <summary>
    /// Exact, case-sensitive key used for both the tooltip lookup and the charge table; a value
    /// matching no branch leaves chargeSpeed and maxCharge at their default of 0.
    /// </summary>
    public String type;
    
    /// <summary>
    /// Charge rate per type, set only by the constructor table; 0 for tagger, freebie, freebie+,
    /// quickcharge, armor and any unknown type.
    /// </summary>
    public float chargeSpeed;
    
    /// <summary>
    /// Current charge, starting at either 0 or maxCharge depending on GodControl.endingLevel.
    /// </summary>
    public float charge;
    
    /// <summary>
    /// Capacity per type; 100 for most charging gadgets, 200 for teleport, 300 for blocks+ and
    /// dig+.
    /// </summary>
    public float maxCharge;
    
    /// <summary>
    /// Tooltip text after key-name substitution, so it holds display labels rather than the raw
    /// bracketed names.
    /// </summary>
    public String tip;
    
    /// <summary>
    /// Not assigned anywhere in this class.
    /// </summary>
    public bool mandatory;
    
    public Gadget(String gadgetType)
    {
        type = gadgetType;
        // The "as String" cast gives null if the entry is missing or not a string, and
        // ReplaceKeyNames then reads tip.Length, so every type passed in needs a string entry in
        // gadgetTooltips.
        tip = PlayerControl.gadgetTooltips[type] as String;
        ReplaceKeyNames();
        // Each plain type and its "+" variant get separate values; for example sprint uses 2.5 per
        // unit while sprint+ uses 2, both with a cap of 100.
        if (type == "invisible")
        {
            chargeSpeed = 1;
            maxCharge = 100;
        }
        else
        {
            if (type == "invisible+")
            {
                chargeSpeed = 0.4f;
                maxCharge = 100;
            }
            else
            {
                if (type == "sprint")
                {
                    chargeSpeed = 2.5f;
                    maxCharge = 100;
                }
                else
                {
                    if (type == "sprint+")
                    {
                        chargeSpeed = 2;
                        maxCharge = 100;
                    }
                    else
                    {
                        if (type == "blocks")
                        {
                            chargeSpeed = 1;
                            maxCharge = 100;
                        }
                        else
                        {
                            // blocks+ keeps the blocks rate of 1 but triples the cap from 100 to
                            // 300; dig+ follows the same pattern over dig.
                            if (type == "blocks+")
                            {
                                chargeSpeed = 1;
                                maxCharge = 300;
                            }
                            else
                            {
                                if (type == "teleport")
                                {
                                    chargeSpeed = 1;
                                    maxCharge = 200;
                                }
                                else
                                {
                                    if (type == "teleport+")
                                    {
                                        // teleport+ has a smaller cap than teleport (100 vs 200)
                                        // but a rate five times lower (0.2 vs 1).
                                        chargeSpeed = 0.2f;
                                        maxCharge = 100;
                                    }
                                    else
                                    {
                                        if (type == "dig")
                                        {
                                            chargeSpeed = 2;
                                            maxCharge = 100;
                                        }
                                        else
                                        {
                                            if (type == "dig+")
                                            {
                                                chargeSpeed = 2;
                                                maxCharge = 300;
                                            }
                                            else
                                            {
                                                if (type == "hologram")
                                                {
                                                    chargeSpeed = 0.5f;
                                                    maxCharge = 100;
                                                }
                                                else
                                                {
                                                    if (type == "stun")
                                                    {
                                                        chargeSpeed = 0.5f;
                                                        maxCharge = 100;
                                                    }
                                                    else
                                                    {
                                                        if (type == "tagger")
                                                        {
                                                            // Types from here down to armor, apart from
                                                            // quickcharge+, get zero rate and zero cap, so they
                                                            // never store charge.
                                                            chargeSpeed = 0;
                                                            maxCharge = 0;
                                                        }
                                                        else
                                                        {
                                                            if (type == "freebie")
                                                            {
                                                                chargeSpeed = 0;
                                                                maxCharge = 0;
                                                            }
                                                            else
                                                            {
                                                                if (type == "freebie+")
                                                                {
                                                                    chargeSpeed = 0;
                                                                    maxCharge = 0;
                                                                }
                                                                else
                                                                {
                                                                    if (type == "quickcharge")
                                                                    {
                                                                        chargeSpeed = 0;
                                                                        maxCharge = 0;
                                                                    }
                                                                    else
                                                                    {
                                                                        // Unlike plain quickcharge, the "+" variant does
                                                                        // have a charge, at rate 0.2 and cap 100.
                                                                        if (type == "quickcharge+")
                                                                        {
                                                                            chargeSpeed = 0.2f;
                                                                            maxCharge = 100;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (type == "armor")
                                                                            {
                                                                                chargeSpeed = 0;
                                                                                maxCharge = 0;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // When endingLevel is 2 every gadget starts empty; otherwise it starts full, which for
        // zero-capacity types is still 0. This runs after the table so maxCharge is already set.
        if (GodControl.endingLevel == 2) charge = 0; else charge = maxCharge;
    }
    
    /// <summary>
    /// Rewrites each "[Name]" in tip into a display label, either a fixed controller-button string
    /// or the text cInput returns for that key name.
    /// </summary>
    public virtual void ReplaceKeyNames()
    {
        int i;
        int j;
        String Key_InMenu;
        {
            // tip.Length is read again on every pass, so the bound follows the string as
            // replacements shorten or lengthen it.
            for (i = 0; i < tip.Length; i++)
            {
                if (tip.Substring(i, 1) == "[")
                {
                    {
                        // Searches only for the first "]" after this "["; the break at the end of
                        // the match stops the inner loop, so each "[" is handled at most once.
                        for (j = (i + 1); j < tip.Length; j++)
                        {
                            if (tip.Substring(j, 1) == "]")
                            {
                                // Takes the text between the brackets. For "Press [UseGadget]
                                // now", i is 6 and j is 16, so Substring(7, 9) gives "UseGadget".
                                Key_InMenu = tip.Substring((i + 1), (j - (i + 1)));
                                // In this mode, names with no case below keep their text but lose
                                // their brackets, because the splice still runs.
                                if (AlphaVersionControl.amazonVersion)
                                {
                                    switch (Key_InMenu)
                                    {
                                        case "Steal":
                                        {
                                            Key_InMenu = "(A)";
                                            break;
                                        }
                                        case "Crouch":
                                        {
                                            Key_InMenu = "(B)";
                                            break;
                                        }
                                        case "UseGadget":
                                        {
                                            Key_InMenu = "(X)";
                                            break;
                                        }
                                        case "DropGadget":
                                        {
                                            Key_InMenu = "(Y)";
                                            break;
                                        }
                                        case "Next Gadget":
                                        {
                                            Key_InMenu = "(R1)";
                                            break;
                                        }
                                        case "Previous Gadget":
                                        {
                                            Key_InMenu = "(L1)";
                                            break;
                                        }
                                    }
                                    // Drops the whole "[Name]" span and puts the label in its
                                    // place: "Press [UseGadget] now" becomes "Press (X) now".
                                    // op_Addition is the Boo runtime's addition, used here to join
                                    // strings.
                                    tip = ((RuntimeServices.op_Addition(RuntimeServices.op_Addition(tip.Substring(0, i), Key_InMenu), tip.Substring((j + 1)))) as String);
                                    // Moves i past the inserted label so the scan does not look
                                    // into its characters again; the loop's i++ then steps one
                                    // more place, to index 10 in the example.
                                    i += Key_InMenu.Length;
                                }
                                else
                                {
                                    // Only names cInput knows are replaced; an unknown name leaves
                                    // "[Name]" unchanged, and the scan moves on from the next
                                    // character.
                                    if (cInput.IsKeyDefined(Key_InMenu))
                                    {
                                        Key_InMenu = (cInput.GetText(Key_InMenu, 1) as String);
                                        // Turns the raw mouse-button names cInput can return into
                                        // words for the tooltip; any other key text is used as
                                        // returned.
                                        if (Key_InMenu == "Mouse0") Key_InMenu = "Left Click"; else if (Key_InMenu == "Mouse1") Key_InMenu = "Right Click";
                                        tip = ((RuntimeServices.op_Addition(RuntimeServices.op_Addition(tip.Substring(0, i), Key_InMenu), tip.Substring((j + 1)))) as String);
                                        i += Key_InMenu.Length;
                                    }
                                }
                                // Ends the search for "]" once the first one is handled, whether
                                // or not a substitution happened.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
