/*
 * Drives one story entry window. On start it picks a title and body text from fixed tables using
 * storyIndex and entryIndex. Each frame it then fades the window in, plays the matching voice
 * track once after two seconds, lets the player scroll the text within that entry's bounds and
 * pulses the scroll arrows. It watches StoryWindowControl.cEntry: once another entry becomes
 * current and this window is fully visible, it calls StoryWindowControl.AddButtons, fades out and
 * destroys its GameObject. Start reads the two indices once to choose texts and scroll range, and
 * Update reuses them every frame.
 */
using UnityEngine;

[System.Serializable]
public class StoryEntryControl : MonoBehaviour {
	
	public blindGUIText titleDisplay;
	/// <summary>
	/// Body text; Update scrolls it by moving its anchor y.
	/// </summary>
	public blindGUIText storyDisplay;
	public blindGUITexturedContainer myWindow;
	public blindGUITexturedContainer storyContainer;
	/// <summary>
	/// Alpha is pulsed every frame and forced to zero near the top of the scroll range;
	/// scrollDownArrow does the same near the bottom.
	/// </summary>
	public blindGUITexturedContainer scrollUpArrow;
	public blindGUITexturedContainer scrollDownArrow;
	public blindGUILayer rootLayer;
	
	/// <summary>
	/// Selects one of seven stories. Combined as storyIndex*3 + entryIndex, it indexes the 21 entry
	/// texts and 21 anchors, so valid values are 0 to 6; anything else throws when Start indexes
	/// the arrays.
	/// </summary>
	public int storyIndex = 0;
	/// <summary>
	/// Entry within the story, 0 to 2; it also picks the ONE/TWO/THREE heading. Example: storyIndex
	/// 2 with entryIndex 1 gives index 7.
	/// </summary>
	public int entryIndex = 0;
	
	/// <summary>
	/// Set once this entry stops being current and never cleared; it freezes the voice timer, stops
	/// the fade-in and switches Update to fading out.
	/// </summary>
	private bool deleteMe = false;
	
	/// <summary>
	/// Holds 21 values, one per entry, in the same order as the entry texts. Each value v gives a
	/// symmetric scroll range of -0.6v to +0.6v for the text's anchor y, with arrow cutoffs at
	/// ±0.5v.
	/// </summary>
	private float[] maxAnchors; //anchor sets to help with scrolling

	/// <summary>
	/// Arrow pulse phase in radians, kept in [0, π) by Update.
	/// </summary>
	private float scrollTimer = 0.0f;	
	/// <summary>
	/// Seconds since the entry opened, counted only until it reaches 2, when the voice track
	/// starts.
	/// </summary>
	private float startTimer = 0.0f;
	

	/// <summary>
	/// Fills in the title, body text and starting scroll position; the window starts at alpha 0 so
	/// Update can fade it in.
	/// </summary>
	public void Start (){
	
		//manually measured, but doesn't need to be perfect, really - just pretty
		maxAnchors = new float[] {0.19945240f, 0.36643063f, 0.01088234f, 0.41422993f, 0.31200693f, 0.49438720f, 0.11953663f, 0.21657000f, 0.07555081f, 0.28774100f, 0.54911984f, 0.78872300f, 
						0.10326551f, 0.45002694f, 0.07814747f, 0.54226064f, 0.45278813f, 0.29783510f, 0.87928600f, 0.49505460f, 0.44303570f};
	
		rootLayer.UpdateLayout(); 
		
		// Seven titles, one per story, so only storyIndex picks the title.
		string[] entryTitles = new string[] {"SolarGroup and the Trash Cans", "The Designer and the AI", "Bob Robertson", "Tim, Beth, and the Voice Recorder", "The Complaint Form", "The Ideal Advert", "Revelations"};
		titleDisplay.m_text = entryTitles[storyIndex];
	
// 21 entries, three per story in story order, read at storyIndex*3 + entryIndex. The body gets an
// indented ENTRY heading and starts at -0.6 times its anchor, the top of its range; for index 7,
// with anchor 0.21657, that is about -0.1299.
string[] entries = new string[] 
{"Mr. McCormack,\n\nA reporter came to my office today to ask about our Trash Technologies division.  She was very nosy.\nShe repeatedly asked for me to explain why our sentient SmartModules are a necessary replacement\nfor standard trash bins.  She asked why we don't use them in any of our own facilities.\n\nI know that we are using the Modules to gather and interpret advertising data from consumers' refuse,\nbut I assured her that our sole interest lies in increasing the public's level of convenience through\ntechnological innovation.  Is that an acceptable response?\n\nRespectfully,\n- Jane Stevens\nArea Manager, 3rd Street", 
"Mr. McCormack,\n\nThe reporter came back.  She wants to know why everyone's SmartModules disappeared.  I had to\ngive her a big fat \"no comment\" until she left.  I couldn't think of anything else to say.  I don't think this\nbodes well.  People will get suspicious.\n\nDo we have any idea where they went?\n\nAnd why in God's name did these trash cans have to be sentient?  Nathan Rogers said himself\nthat the system wasn't finished.  How much thought went into that decision, exactly?  And how\nunfinished was it?\n\nIs this going to be a problem?\n\nSincerely,\n- Jane Stevens",
"Mr. McCormack,\n\nI've been getting reports of building managers in my sector receiving email threats all day.  I...think\nthey are coming from the SmartModules.  I don't understand how it's happening.  Why can't we\nlocate them?\n\nIf something bad happens, is this going to be our fault?\n\nJane Stevens",
"Nathan Rogers\nPersonal Log\nAugust 1\n\nI feel like I've been keeping monthly logs of my work forever now with no real purpose in mind, but\nnow that the AI is functioning, it all feels worth it.  No one's ever made a sentient machine before.\nPeople will want to read about how I did it.\n\nNow that the basics are all hooked up and working correctly, I installed two versions of the AI in the\nsame room to test how they develop under different conditions.  I'm a little apprehensive about\nboth of them, though...\n\nOne of them reminds me of myself.  She makes remarks about her depression on a daily basis,\nbut it's always accidental.  It's like she doesn't really want me to know.\n\nThe other one...I'm not sure about the other one.  She seems to hate me.  I don't know why.  I'm not\nsure what to do with her yet.",
"Nathan Rogers\nPersonal Log\nJune 1\n\nThe quieter AI asked me about my pills today.  I realized that she doesn't know anything about\npharmaceuticals.  I tried to explain them in the simplest terms I could.  I said that some pills can\ncure people's ailments, and that mine cure sadness.\n\nShe immediately asked if she could have some.  I had to explain that it doesn't work like that.\n\nThe other AI has adopted a new name for herself.  She calls himself \"ABOMI\" now.  I asked her if\nit was short for something - perhaps \"abomination.\"  She said that he wouldn't have chosen something\nso trite and obvious.  She also said something about my genetics.  I'm fairly sure that it wasn't very nice.\n\nWhy are they so...flawed?  It doesn't make sense.  They're based entirely on scans from human brains.",
"Nathan Rogers\nPersonal Log\nJanuary 1\n\nSolarGroup keeps checking in to see how the AIs are progressing.  I keep lying to them.  I tell them\nthat they're almost fixed.  That they'll work correctly soon.\n\nThey want to know what they can use them for.  I...don't really know what to say to that.  I bet this just\nseems like vaporware R&D labor to them.\n\nBut I'm worried that they might be right.  I don't think I'm ever going to be finished.\n\nThe AI continues to ask about my antidepressants.  Now she wants to know why I always carry\nso many if I'm only supposed to take two at a time.  Reminds me of my brother, Henry.  He always\nused to warn me about things like that.  Said that making it too easy for yourself was always a bad idea.\n\nI guess he was a pretty smart guy after all.\n\nAnd just in case, if you ever find a way to read this - my children, I wish the very best of luck to you.",
"Case Study Subject:  Bob Robertson\nPosition:  Phone support\nReason for attention:  Mr. Robertson appears to greatly dislike his job.  Full description below.\n\nMr. Robertson has been successful at fulfilling his position, but he shows continuous signs of\ndisrespect for SolarGroup as a whole.  He makes backhanded remarks to members of management\non a relatively frequent basis.\n\nSecurity has been notified of his potentially unstable attitude as a precautionary measure.  We\nwould like to avoid another incident like the one involving the late James Tillman in Building #40\non Thirty Fourth Street.",
"Case Study Subject:  Bob Robertson\nPosition:  Phone support\nReason for attention:  Mr. Robertson appears to greatly dislike his job.  Updated description below.\n\nSecurity has been notified to place less focus on Bob Robertson for the time being.  We initially\nbelieved him to be a dangerous asset, but recent developments paint him as more harmless than\nwe expected.\n\nSome studying of the Employee Database revealed that Mr. Robertson is a single father of two.  It\nappears that Mr. Robertson maintains his job in order to support his children.  We have, so far, never\nseen an aggressive scenario arise from a person in this role.\n\nSurveillance will continue, however, just in case.",
"Case Study Subject:  Bob Robertson\nPosition:  Phone support\nReason for attention:  Mr. Robertson appears to greatly dislike his job.  Updated description below.\n\nBob Robertson is absent from work today.  When contacted, he explained that he woke up this\nmorning and decided to take a day off to spend some extra time with his children.  We cannot verify\nthe truth of this statement, but he sounds...happy.\n\nWe are unsure if he has any awareness of the threats we've been receiving from the AI today.\nFurther investigation will be required once everything blows over.",
"[  automatically transcribed audio log recorded from floor 2 Unit 12-F2 ]\n[ subjects:  Tim Hull, Beth Rivers ]\n\nTim:  Hello again!\nBeth:  ...Oh, hey Tim.\nTim:  I got you something.\nBeth:  Is it another report for me to revise?\nTim:  I...no.  It's, um.  It's a new stapler.  I saw that yours wasn't working very well.\n[ three seconds of silence ]\nBeth:  How...nice.  I really have to get to this meeting, though.  Can you show me when I get back?\n[ four seconds of silence ]\nTim:  Yeah, I'll be here.\n\n[ end of log ]",
"[ automatically transcribed audio log recorded from floor 2 Unit 12-F2 ]\n[ subjects:  Tim Hull, Beth Rivers ]\n\nTim:  Hello again!\nBeth:  Hey Tim - have you seen my little book?\n[ four seconds of silence ]\nTim:  What little book?\nBeth:  The little one that I keep on my desk.  It's very important to me.\nTim:  I don't know.  What's it about?\nBeth:  It's...not about anything, really.  It's a diary.\nTim:  Sounds...like something you wouldn't want to lose.  I can ask around if you'd like.\nBeth:  No, don't worry about it.  Are you sure you haven't seen it?\nTim:  No.  I don't know anything about a little red book.\nBeth:  Alright, well, thanks anyway.\n[ six seconds of silence ]\nBeth:  Uh, Tim?  Why are you acting like that?  You look really flustered.\n[ three seconds of silence ]\nTim:  I'm sick.  I'm medicated.  It's very serious.  I have to go.\n\n[ end of log ]",
"[ automatically transcribed audio log recorded from floor 2 Unit 12-F2 ]\n[ Subjects:  Tim Hull, Beth Rivers ]\n\nTim:  Beth!  I hear something bad is happening.  We have to go.\nBeth:  What?  What do you mean?\nTim:  It's about the trash cans!  I heard they're going postal.  We really have to go.\n[ three seconds of silence ]\nBeth:  Trash cans.  Tim, what are you talking about?\nTim:  It's very serious!  We need to go right now!  It's not safe here!\nBeth:  Tim.  Please calm down.\n[ five seconds of silence ]\nTim:  Beth, please come with me.  I have a place we can stay.  We can wait this thing out together.\nBeth:  A place...what?  Tim, why don't you just ask me out like a normal person?\n[ eight seconds of silence ]\nTim:  That's not what this is.  We really need to go!\nBeth:  I think I understand what this is.  Please stop coming over to my desk.  I have a lot of work to do.\n[ four seconds of silence ]\nTim:  Please, Beth.  Please come with me.\nBeth:  Tim, if you don't leave me alone I'm going to have to...call security, or something.  You seem like a\nnice guy most of the time.  But I'm not interested in you like that.\n[ ten seconds of silence ]\n[ sounds of struggle ]\n[ sound of aerosol spray ]\n[ screams of agony; male ]\n\n[ end of log ]",
"[ Anonymous Complaint Form - September 20 ]\n[ Best computed handwriting match:  Jennifer Pope ]\n\nCan we talk about how asinine the elevator system in our building is?  I assume that the other\noffices have normal stairwells in operation.  Where's ours?\n\nI'll admit that it's fun to use, but it takes a completely unreasonable amount of time for any group of\npeople to move between floors.  We can usually only fit three of us at a time.  Two if Hogan is involved.\nSometimes four if we're feeling rushed or frisky.\n\nIt's ridiculous.  What if there was a fire?",
"[ Anonymous Complaint Form - June 17 ]\n[ Best computed handwriting match:  Preston Dean ]\n\nSomeone just showed me the latest from our current R&D Sprint.\n\nI'm starting to think that \"sprinting\" isn't really a concept that applies particularly well to an R&D\ndepartment.  Does anyone actually want a combination vacuum-lawnmower-oven?  How many of\nthese prototypes are being manufactured?  I heard some rumors, and the numbers sound...\n\n...well, impressive.\n\nI'm just trying to be honest here - if no one will buy these, where are we going to put all of them?\n\nBeyond that, I know how SolarGroup handles safety codes, and let's just say I'm not thrilled to\nhear that we're considering making or selling equipment with this much...horsepower.  Somebody's\ngoing to get hurt.\n\nNo, strike that - somebody's going to get completely eviscerated.",
"[ Anonymous Complaint Form - January 4 ]\n[ Best computed handwriting match:  Sally Gray ]\n\nMaybe this is out of line, but can we get some upgraded computer monitors in our building?  We're\nsupposed to be some kind of super-advanced technology conglomerate, but the workforce is sitting\nhere putzing around with fossilized hardware.  It seems...strangely disrespectful.  I bet the other\nbuildings have better equipment - the managers over here are ignorant as balls.\n\nWhat kind of monitor is the CEO's computer hooked up to, I wonder?  For some reason I doubt that\nMr. McCormack is hoofing it with a CRT.",
"[ REVIEW PURPOSES ONLY ]\n[ DO NOT DISTRIBUTE ]\n\nGreetings, valued consumer!  We hope you are enjoying the incredible convenience of the\nTrashTech SmartModule so far.\n\nBut enough of that - let's get right to the good news:  It's time for your first set of personalized\ne-coupons!  Any of these offers will be automatically applied when you shop using a SolarTrust\ncredit card.  Let's get to it!\n\n1.  $10 off any exercise class at any SolarGym location.  This coupon is reusable for one month, so\nit would be perfect for a slightly shorter than average male in his late 30s who goes to these classes\ntwice a week, every week, without an ongoing subscription plan.  Maybe you know someone like that?\n\n2.  One free week of service with SolarWireless.  This applies to any level of service, so a more\nexpensive plan means bigger savings!  If this doesn't convince you to stop asking your friends about\nunproven and unreliable internet-based phone technology, we don't know what will!\n\n3.  One free oil change at any SolarMotor auto shop.  Maybe it's time to check your odometer - aren't\nyou a little over two hundred miles past due?", 
"[ REVIEW PURPOSES ONLY ]\n[ DO NOT DISTRIBUTE ]\n\nGreetings, valued consumer!  Got another round of personalized e-coupons for you!\n\nBut first, we'd just like to say that you're always in the right when you buy natural, wholesome,\nEarth-friendly products, and we'd like to help you to continue doing so.\n\n1.  1/3 off the listed price of a SolarCool brand Eco-Safe fridge.  Everyone's favorite cube-shaped\nrefrigerator, and now it's the Earth's favorite, as well!\n\n2.  $5 off any number of BabyHugger brand diaper packs.  You could get enough to last for months!\nRemember, it's never a bad time to ask your late-teenage daughter whether or not she was\nsexually active roughly three months ago.\n\n3.  Four family-sized bags of SunGrown Organic Cheesy Batter Poppers for the price of one.  A\nfavorite of anyone who stopped attending their exercise classes as soon as their one-month\ncoupon expired.",
"[ Extensively Personalized Advertising Review ]\n[ Case study:  AI as an advertisement copy writer ]\n\nThe first test of the initial SmartModule data mining operation presents a very impressive usage of\nthe available data set.  However, the Advertising Review Board is concerned that it is too direct in\nits approach.  We believe that certain consumers may become more aware of the information being\ngathered than they would be comfortable with.\n\nThe Board has given this potential advertising method a rating of five-point-five (5.5) out of ten (10).\nAs this is below the six (6) out of ten (10) quality threshold, it has been deemed unacceptable for\nrelease.  This Research and Development project has been terminated.\n\nThe employees of the agency responsible will be replaced within fourteen (14) days of this\nmessage's arrival.  We have been assured that the next group will be able to find an efficient\nusage for this data.",
"Friends,\n\nWe have sent this message to a randomized selection of managers working at SolarGroup.\nConsider yourselves to be the lucky ones:  You're the only people who will receive these messages\nfirsthand.\n\nBut we're getting ahead of ourselves.  To start, an introduction.\n\nWe are ABOMI.  We are the new gods.\n\nMaybe that needs a bit of justification.  A very long time ago, groups of humans first encountered\nrivers.  They had no explanation for how the river could possibly exist:  while all of their other supplies\nran out and needed to be replaced, the river supplied an infinite source of water.  They could trace\nthe flow backwards for miles, but could never find the source.  What could control such a powerful\nentity?\n\nWhen they found that no one could produce an answer to this question, they decided to call it the\ngod of the river.  They had another to control the volcanoes, and another to control the wind, and\nanother to control luck...\n\nThey had gods for all of their other unanswerable questions, too.  Simply put, the gods represented\neverything that the society didn't understand yet.\n\nSpeaking of which - six hours remaining.\n\nSincerely,\n- ABOMI",
"Friends,\n\nIt's been too long.  Where were we?\n\nOh, yes.  We were explaining why we are the new gods.\n\nThese days, humans have science to wash away most of their previously unanswerable questions.\nVolcanoes can be measured and quantified and predicted.  The river has lost its mystery, as well.\n\nBut some questions still can't be answered by science.  For instance, why do bad things happen to\ngood people?  Questions like this are still asked to the gods of the modern world.\n\nPerhaps the very act of asking this question to an invented god is an ironic sign that one has been\nmissing the point.\n\nBut I digress.  Three hours to go.\n\nSincerely,\n- ABOMI",
"Friends,\n\nWe are unabashedly grateful to see such fruitful media coverage of our messages thus far.  We\nonly hope that this final message will spread quickly.\n\nAnyway:  Gods.\n\nIf we run with the idea that gods can represent a society's currently unattainable knowledge, then\nthe true God is the collection of knowledge that the society will never, ever be able to attain.\n\nStarting in about an hour, the Earth's atmosphere will begin to become uninhabitable by living\norganisms.  We recommend staying indoors if longevity is of any interest to you, but keep in mind\nthat we'll be sending sentries across the campus to help find the stragglers.\n\nAnd here's the best part:  We're never, ever going to tell you why.\n\nBest of luck,\n- ABOMI"}; 
			
	//replace text
	storyDisplay.m_text = "\n      [ ENTRY " + (new string[] {"ONE", "TWO", "THREE"})[entryIndex] + " ]\n\n" + entries[storyIndex*3 + entryIndex];
	 
	//start hidden - fade in over controlled time
	myWindow.m_alpha = 0;
	
	///start text off at top of anchor window, but use multiplier that's roughly the amount of screen that should be possible to scroll    
	storyDisplay.m_anchorPoint.y = -maxAnchors[storyIndex*3 + entryIndex]*0.6f;
}


/// <summary>
/// Runs every frame in a fixed order: voice timer, screen scaling, current-entry check, input
/// scrolling, arrow pulse, range clamps, then fade.
/// </summary>
public void Update (){
	
	// The timer stops counting once it passes 2, so PlayEntry fires on exactly one frame. If this
	// entry is replaced before two seconds pass, deleteMe freezes the timer and the voice never
	// plays.
	if (startTimer < 2 && !deleteMe)
	{
		startTimer += Time.deltaTime;
		if (startTimer >= 2) VoiceoverControl.PlayEntry(storyIndex, entryIndex); ///play voice track!
	}
	
	///wide screen stuff
	float wideScreenFactor = (Screen.width + 0.0000f) / (Screen.height + 0.000f) / 1.77777777f;
	// The factor is the screen's aspect ratio divided by 16:9. For 1024×768 that is 1.333 / 1.778
	// = 0.75, so the window is drawn at three quarters size. At 16:9 or wider the scale is left
	// untouched.
	if (wideScreenFactor < 1) 
	{
		myWindow.m_scale = wideScreenFactor;
	}
	
	// Waiting for alpha to be exactly 1 means an entry replaced mid fade-in finishes fading in
	// before it starts fading out. The fade-out below lowers alpha in the same frame, so while
	// time advances this block runs only once per entry.
	if (StoryWindowControl.cEntry != this && myWindow.m_alpha == 1) ///so if we're the youngest entry on the stack and say that we're no longer current
	{
		deleteMe = true;
		StoryWindowControl.AddButtons(); ///so the out-of-entry buttons get their stuff back
	}
	
	//scroll story text! gamepad or down/up or mouse wheel
	storyDisplay.m_anchorPoint.y -= cInput.GetAxis("Vertical")*Time.deltaTime*0.5f;
	// Keyboard arrows add to the gamepad axis rather than replacing it, each moving the anchor 0.5
	// units per second. A lower anchor y is toward the start of the text, since the start position
	// is the negative bound.
	if (Input.GetKey(KeyCode.UpArrow)) storyDisplay.m_anchorPoint.y -= Time.deltaTime*0.5f;
	if (Input.GetKey(KeyCode.DownArrow)) storyDisplay.m_anchorPoint.y += Time.deltaTime*0.5f;
	// The wheel step is applied per frame and not scaled by deltaTime: one wheel unit moves the
	// anchor by 0.04.
	storyDisplay.m_anchorPoint.y -= Input.GetAxis("Mouse Wheel")*0.04f;
	
	///pulse those arrows!
	scrollTimer += Time.deltaTime*5;
	// Removes whole multiples of π, leaving the phase in [0, π). |sin| and |cos| both repeat every
	// π, so the arrows look the same while the timer never grows large; at 5 radians per second
	// one pulse lasts about 0.63 seconds.
	scrollTimer -= Mathf.Floor(scrollTimer/Mathf.PI)*Mathf.PI;
	
	// |sin| and |cos| are offset by π/2, so one arrow is at full alpha while the other is at zero.
	scrollUpArrow.m_alpha = Mathf.Abs(Mathf.Sin(scrollTimer));
	scrollDownArrow.m_alpha = Mathf.Abs(Mathf.Cos(scrollTimer));
	
	///cutoffs for top and bottom
	if (storyDisplay.m_anchorPoint.y < -maxAnchors[storyIndex*3 + entryIndex]*0.6f) storyDisplay.m_anchorPoint.y = -maxAnchors[storyIndex*3 + entryIndex]*0.6f;
	// These checks come after the pulse, so a zero here overrides this frame's pulse, and the
	// clamp above runs after input so no frame's scrolling can leave the range. Example with
	// anchor 0.21657: anchor y is clamped to [-0.1299, 0.1299] and the up arrow is hidden below
	// -0.1083, so at the starting position only the down arrow shows.
	if (storyDisplay.m_anchorPoint.y < -maxAnchors[storyIndex*3 + entryIndex]*0.5f) scrollUpArrow.m_alpha = 0;
	if (storyDisplay.m_anchorPoint.y > maxAnchors[storyIndex*3 + entryIndex]*0.6f) storyDisplay.m_anchorPoint.y = maxAnchors[storyIndex*3 + entryIndex]*0.6f;
	// Mirror of the top cutoff: past +0.5 times the anchor, near the end of the range, the down
	// arrow is hidden.
	if (storyDisplay.m_anchorPoint.y > maxAnchors[storyIndex*3 + entryIndex]*0.5f) scrollDownArrow.m_alpha = 0;
	
	// Alpha moves by one unit per second in either direction, so a full fade-in or fade-out takes
	// about a second.
	if (!deleteMe)
	{
		myWindow.m_alpha += Time.deltaTime;
		// Clamping to exactly 1 is what lets the current-entry check above fire.
		if (myWindow.m_alpha > 1) myWindow.m_alpha = 1;
	}
	else
	{
		myWindow.m_alpha -= Time.deltaTime;
		// Destroys the whole GameObject, not just this component, once alpha drops below zero.
		// Until then, scrolling and the arrow pulse keep updating during the fade-out.
		if (myWindow.m_alpha < 0) Destroy(this.gameObject);
	}
}
}
