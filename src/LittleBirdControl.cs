/*
 * Runs the scene named "little bird": a bird graphic tilts back and forth while a queue of lines
 * is shown one at a time. Start picks the message list from the static @event, treating null as
 * "testing". For "secrets" it rotates through three lists using a counter kept in JSONPlayerPrefs.
 * Update animates the tilt, fades each line in and calls SetText for the next line on input. When
 * the queue runs out, SetText sets TransitionControl.transitionAction to "menu".
 */
using System;
using Boo.Lang.Runtime;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LittleBirdControl : MonoBehaviour
{
    public blindGUITexturedContainer birdMain;
    public blindGUITexturedContainer birdBack;
    public blindGUIText birdText;
    /// <summary>
    /// Distance of the text from the pivot; the text orbits the pivot following the bird's angle.
    /// </summary>
    public float textRadius;
    /// <summary>
    /// Seconds for one full tilt cycle.
    /// </summary>
    public float sipDuration;
    /// <summary>
    /// Maps the tilt position 0..1 to the blend between -113 and 20 degrees.
    /// </summary>
    public AnimationCurve sipCurve;
    [NonSerialized]
    public static string @event;
    /// <summary>
    /// Sine of the cycle phase, from -1 to 1.
    /// </summary>
    private float birdAngle;
    private float sipTimer;
    private string cMessage;
    private List<string> messages;
    /// <summary>
    /// Which of the three secret lists is shown: 0, 1 and 2 in turn across visits.
    /// </summary>
    private int secretBirdIndex;
    
    /// <summary>
    /// Maps birdAngle from -1..1 to 0..1, shapes it with sipCurve, and rotates both bird layers
    /// between -113 and 20 degrees. The text sits on a circle of radius textRadius around (0, 10);
    /// at 20 degrees it is at x ≈ 0.34·R, y ≈ 10 - 0.94·R.
    /// </summary>
    public virtual void SetAngle()
    {
        float _t_ = birdAngle * 0.5F + 0.5F;
        _t_ = sipCurve.Evaluate(_t_);
        birdMain.m_angle = Mathf.Lerp(-113.0F, 20.0F, _t_);
        birdBack.m_angle = Mathf.Lerp(-113.0F, 20.0F, _t_);
        float _tt_ = birdMain.m_angle * Mathf.PI / 180.0F;
        birdText.m_offset.y = 10.0F - Mathf.Cos(_tt_) * textRadius;
        birdText.m_offset.x = Mathf.Sin(_tt_) * textRadius;
    }
    
    /// <summary>
    /// Shows the next queued line with "\n|" appended and removes it from the queue. Alpha restarts
    /// at -0.3, so with the fade of 0.8 per second the line stays invisible for about 0.4 s and is
    /// fully shown after about 1.6 s. With no lines left, it blanks the text and requests the menu.
    /// </summary>
    public virtual void SetText()
    {
        if (messages.Count > 0)
        {
            cMessage = RuntimeServices.op_Addition(messages[0], "\n|");
            messages.RemoveAt(0);
            birdText.m_alpha = -0.3F;
        }
        else
        {
            cMessage = string.Empty;
            TransitionControl.transitionAction = "menu";
        }
        birdText.m_text = cMessage;
    }
    
    public virtual void Start()
    {
        // Acts only in the bird scene.
        if (Application.loadedLevelName == "little bird")
        {
            if (RuntimeServices.EqualityOperator(@event, null))
                @event = "testing";
            if (@event == "start")
                messages = new List<string>(new string[] {"\"Oh, hello there.\nYou seem to be new around here.\nLet me tell you something nice.\"", "\"This game is a very simple one.\"", "\"However, the game itself\nlevels up, instead of the player...\"", "\"...so the more you play,\nthe less simple it becomes.\"", "\"Every level is randomly generated,\nso if you mess one up, you can\nnever try it again...\"", "\"So please, take your time.\nThere's no need to rush.\"", "- Little Bird"});
            else
                if (@event == "repeat start")
                messages = new List<string>(new string[] {"\"Oh, hello there.\nYou seem to be new around-\n...\"", "\"Wait, it's just you again.\"", "\"...Interesting.\"", "\"Well, enjoy your stay.\"", "- Little Bird"});
            else
                    if (@event == "inventory upgrade")
                messages = new List<string>(new string[] {"\"Wow!\nThat was most impressive.\"", "\"With that alarming run,\nyou've unlocked a permanently\nimproved inventory.\"", "\"This is the only permanent player upgrade of its kind,\nso don't go expecting any more handouts!\"", "\"...Whelp, see you soon!\"", "- Little Bird"});
            else
                        if (@event == "unlocks complete")
                messages = new List<string>(new string[] {"\"Jeepers!\"", "\"You're pretty good.\"", "\"With your help, the game has been\nable to level up to its full potential.\"", "\"We are now ready to make\nour very best levels for you!\"", "\"Oh, and just so you know...\"", "\"I heard that something really special happens\nto robots who make it all the way to Building Seven.\"", "\"Anyway, I've got a whole lot to get done,\nso I'll probably catch you later.\"", "- Little Bird"});
            else
                            if (@event == "demo complete")
                messages = new List<string>(new string[] {"\"Goodness.\"", "\"Looks like you've finished\nthe free portion of our\nunlock progression.\"", "\"Fret not, though - you are\nstill allowed to play.\"", "\"Six Operations are unlockable\nin this version...\nHow many have you found?\"", "\"I bet it's a lot.\"", "\"...Oh, I almost forgot-\nthere's also a paid version\nof Not the Robots.\"", "\"It includes a lot more stuff\nfor you to play with.\"", "\"Perhaps we shall meet again!\"", "- Little Bird"});
            else
                                if (@event == "campaign complete")
                messages = new List<string>(new string[] {"\"Wait, did something happen?\nI wasn't looking.\"", "\"Man, cool things only happen\nwhen I'm not looking...\"", "\"Anyway, I heard that this game has a big\nreward if you complete all 20 Challenges...\"", "\"There's bound to be other secrets\nhidden around here, too!\"", "\"And hey, I just wanted to tell you...\"", "\"I've really enjoyed all of our talks.\nThanks for sticking it out.\"", "- Little Bird"});
            else
                                    if (@event == "testing")
                messages = new List<string>(new string[] {"\"Sorry guys, but yesterday's video was delayed\nbecause both people involved got sick.\"\n- Little Bird"});
            else
                                        if (@event == "secrets")
            {
                // The first visit stores 0 and saves. Later visits step 0 → 1 → 2 → 0 and store
                // the new index.
                if (!JSONPlayerPrefs.HasKey("secret bird"))
                {
                    secretBirdIndex = 0;
                    JSONPlayerPrefs.SetInt("secret bird", 0);
                    JSONPlayerPrefs.Save();
                }
                else
                {
                    secretBirdIndex = JSONPlayerPrefs.GetInt("secret bird") + 1;
                    if (secretBirdIndex > 2)
                        secretBirdIndex = 0;
                    JSONPlayerPrefs.SetInt("secret bird", secretBirdIndex);
                }
                switch (secretBirdIndex)
                {
                    case 0:
                        messages = new List<string>(new string[] {"\"...\"", "\"Now wait\njust a minute.\"", "\"You're not supposed to\nbe here right now.\"", "\"They told me that\nI can only talk if I can\nsay something either useful or nice.\"", "\"But if you're here\non your own accord...\"", "\"I can talk about\nanything that I want!\"", "\"Wait, wait-\nwhere are you going?\""});
                        break;
                        
                    case 1:
                        messages = new List<string>(new string[] {"\"Wow, you're back!\"", "\"...I mean, yeah, I knew\nyou would come back.\"", "\"So anyway, the other day,\nI was drinking out of\nthis cup, right?\"", "\"And suddenly,\n\n...wait no, hang on!\"", "\"I'm about to get to\nthe good part!\""});
                        break;
                        
                    case 2:
                        messages = new List<string>(new string[] {"\"Well, alright.\"", "\"I see how it's going to be.\"", "\"You don't really want\nto hear my story.\"", "\"I guess we're going to have\nto settle for something else...\"", "\"...something more DASTARDLY!\"", "\"You see, while you were gone,\nI poisoned one of our\ncups with a memory loss syrum!\"", "\"HO - HO!\"", "\"All that's left for you to do...\"", "\"...is choose a cup!\"", "\"...\"", "\"...hmm.\"", "\"There only seems to\nbe one cup here.\"", "\"Well, this is embarrassing.\"", "- Little Bird"});
                        break;
                }
            }
            // Shows the first line at once.
            SetText();
        }
    }
    
    public virtual void Update()
    {
        if (Application.loadedLevelName == "little bird")
        {
            // Wraps the timer into one cycle; the loop also handles a frame longer than a whole
            // cycle.
            sipTimer += Time.deltaTime;
            while (sipTimer > sipDuration)
                sipTimer -= sipDuration;
            birdAngle = Mathf.Sin(sipTimer * Mathf.PI * 2.0F / sipDuration);
            SetAngle();
            // Input is ignored until the line has fully faded in.
            if (!(birdText.m_alpha >= 1.0F))
            {
                birdText.m_alpha = birdText.m_alpha + Time.deltaTime * 0.8F;
                if (!(birdText.m_alpha <= 1.0F))
                    birdText.m_alpha = 1.0F;
            }
            else
            {
                // Any key, a mouse click or Steal advances to the next line. While
                // MenuControllerControl.konamiCodeIndex is not 0, only a mouse click counts.
                if (Input.anyKeyDown || Input.GetKeyDown(KeyCode.Mouse0) || cInput.GetKeyDown("Steal"))
                    if (MenuControllerControl.konamiCodeIndex == 0 || Input.GetKeyDown(KeyCode.Mouse0))
                        SetText();
            }
        }
    }
    
    public LittleBirdControl()
    {
    }
}
