/*
 * Builds the main menu scene and the prefabs it opens, using the partial class's Add, Obj, Button,
 * Text, Layer, Prefab and Element helpers to wire each part into its control script's fields. Menu
 * runs the shared setup steps first, then the backdrop, the menu object and its GUI layers, and
 * finally the row, popup, picker and window prefabs. Window creates every popup window: a centered
 * textured container that its script adopts through reflection. The options menu and the story
 * window are built as self-contained prefabs. OptionsMenuPrefab also builds their rows, rebinders
 * and sliders through OptionSlider, PickerRows and Slider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneComposer
{
	/// <summary>
	/// The main menu: blindMenuControl and its LevelControl on the object tagged "God", the main
	/// buttons, the custom-level widgets, and the prefabs of the rows, popups, pickers and windows
	/// it opens.
	/// </summary>
	static void Menu()
	{
		// The scene's shared setup runs first. GUIRoot must come before Navigator because
		// Navigator is handed the root that GUIRoot returns.
		Boot();
		Transition();
		Tables();
		MainCamera();
		Transform gui = GUIRoot();
		Navigator(gui);

		// the backdrop: a grid of blocks the camera drifts over, one cell at a time
		CampusControl campus = Add<CampusControl>("Campus");
		// The backdrop uses a single block prefab. The campus script receives the block spacing,
		// the grid size and the camera's spring constants, which are small forces damped by 0.95.
		campus.buildingPrefabs = new GameObject[] { FoggedBlock("Campus Block") };
		campus.buildingSpacing = 50f;
		campus.campusSize = 16;
		campus.cameraSpringForce = 0.002f;
		campus.cameraYForce = 0.01f;
		campus.cameraSpringDamp = 0.95f;

		// The menu object is tagged "God". blindMenuControl and the LevelControl it calls live on
		// that same object.
		GameObject godObject = Obj("Menu", null, "God");
		blindMenuControl menu = Add<blindMenuControl>(godObject);
		menu.levelScript = Add<LevelControl>(godObject);
		menu.menuTimeScale = 1f;

		blindGUILayer container = Layer("Menu Container", gui);
		menu.menuContainer = container;
		menu.titleBar = Text("Title Bar", container.transform);
		menu.demoDisplay = Text("Demo Display", container.transform);
		// The sub-menu layer hangs directly from the GUI root, not from the menu container, so it
		// is a sibling of the main buttons rather than one of them.
		menu.subMenuLayer = Layer("Sub Menu Layer", gui).transform;
		// The last argument is the button's row. The main buttons take rows 0 through 8 in the
		// same order as the menuButtons array built below.
		menu.campaignButton = Button("Campaign Button", container.transform, 0);
		menu.operationsButton = Button("Operations Button", container.transform, 1);
		menu.challengesButton = Button("Challenges Button", container.transform, 2);
		menu.customButton = Button("Custom Button", container.transform, 3);
		menu.storyButton = Button("Story Button", container.transform, 4);
		menu.optionsButton = Button("Options Button", container.transform, 5);
		menu.creditsButton = Button("Credits Button", container.transform, 6);
		menu.quitButton = Button("Quit Button", container.transform, 7);
		menu.fullGameButton = Button("Full Game Button", container.transform, 8);
		// The back button, at row 9, is left out of menuButtons, which is why it gets its own
		// bottom alignment below.
		menu.menuButtons = new blindGUIButton[] { menu.campaignButton, menu.operationsButton, menu.challengesButton, menu.customButton,
			menu.storyButton, menu.optionsButton, menu.creditsButton, menu.quitButton, menu.fullGameButton };
		menu.backButton = Button("Back Button", container.transform, 9);
		// the menu raises its buttons and rows from below the screen: they are placed from the bottom edge
		foreach (blindGUIButton b in menu.menuButtons) b.m_verticalAlign = blindGUIParentElement.VALIGN.Bottom;
		menu.backButton.m_verticalAlign = blindGUIParentElement.VALIGN.Bottom;

		// This layer is created with a 0f argument, where the menu container uses the default.
		blindGUILayer custom = Layer("Custom Level Layer", gui, 0f);
		menu.customLevelLayer = custom;
		menu.titleBox = Add<blindGUITextField>("Title Entry Box", custom.transform);
		menu.titleBoxButton = Button("Title Entry Button", custom.transform, 0);
		menu.enemySelectButton = Button("Enemies Entry Button", custom.transform, 1);
		// Each label is a child of its button, so it moves with that button.
		menu.enemySelectText = Text("Enemies Entry Text", menu.enemySelectButton.transform);
		menu.itemSelectButton = Button("Items Entry Button", custom.transform, 2);
		menu.itemSelectText = Text("Items Entry Text", menu.itemSelectButton.transform);
		menu.drawMapButton = Button("Draw Map Button", custom.transform, 3);
		menu.deleteMapButton = Button("Delete Map Button", custom.transform, 4);
		// The three toggles take rows 5 to 7 after the five plain buttons. Toggle only changes the
		// button type that Button sets.
		menu.infiniteChargeBox = Toggle("Infinite Charge Button", custom.transform, 5);
		menu.infiniteScannerBox = Toggle("Infinite Scan Button", custom.transform, 6);
		menu.infiniteSprintBox = Toggle("Infinite Sprint Button", custom.transform, 7);

		// the rows of the sub-menus
		menu.titleSubItemPrefab = Prefab("Title Sub Item", typeof(blindGUIText));
		menu.textSubItemPrefab = Prefab("Text Sub Item", typeof(blindGUIText));
		// A challenge row is a text root carrying a time text and a list button as children. A
		// custom row is a button root carrying an I/O button.
		GameObject challengeRow = Prefab("Challenge Sub Item", typeof(blindGUIText));
		Text("Challenge Time", challengeRow.transform);
		Button("Challenge List Button", challengeRow.transform);
		menu.challengeSubItemPrefab = challengeRow;
		menu.buttonSubItemPrefab = Prefab("Button Sub Item", typeof(blindGUIButton));
		GameObject customRow = Prefab("Custom Button Sub Item", typeof(blindGUIButton));
		Button("I/O Button", customRow.transform);
		menu.customButtonSubItemPrefab = customRow;
		// The slider row's root is a blindGUIText because Slider takes its title from that
		// component.
		GameObject sliderRow = Prefab("Slider Sub Item", typeof(blindGUIText));
		Slider(sliderRow);
		menu.sliderSubItemPrefab = sliderRow;
		// This call assumes each row's root carries a blindGUIParentElement component. If
		// GetComponent found none, the assignment would throw.
		foreach (GameObject row in new GameObject[] { menu.titleSubItemPrefab, menu.textSubItemPrefab, challengeRow, menu.buttonSubItemPrefab, customRow, sliderRow })
			row.GetComponent<blindGUIParentElement>().m_verticalAlign = blindGUIParentElement.VALIGN.Bottom;

		// Both popups come from the same builder, so they share one layout and both have a Play
		// button.
		menu.challengePopupPrefab = ChallengePopup("Challenge Popup");
		menu.operationPopupPrefab = ChallengePopup("Operation Popup");
		menu.enemyPickerPrefab = EnemyPicker();
		menu.itemPickerPrefab = ItemPicker();
		menu.mapDrawToolPrefab = MapDrawTool();
		ImportExportToolControl io = Window<ImportExportToolControl>("Import Export Tool");
		// Import and export take rows 1 and 2. Window has already placed the Done button at row 5,
		// since the script has a closeButton field.
		io.importButton = Button("Import Button", io.transform, 1);
		io.exportButton = Button("Export Button", io.transform, 2);
		menu.importExportToolPrefab = io.gameObject;
		menu.optionsMenu = OptionsMenuPrefab();
		menu.storyWindow = StoryWindowPrefab();
	}

	/// <summary>
	/// The developers' old menu of modes (Tutorial, Single Level, Single Building, Campaign), drawn with the
	/// immediate-mode GUI, and the LevelControl its buttons call.
	/// </summary>
	static void DebugMenu()
	{
		// DebugMenu runs the same setup steps as Menu but creates no GUI root. MenuControl and its
		// LevelControl share one object.
		Boot();
		Transition();
		Tables();
		MainCamera();
		GameObject menuObject = Obj("Debug Menu");
		MenuControl menu = Add<MenuControl>(menuObject);
		menu.levelScript = Add<LevelControl>(menuObject);
	}

	/// <summary>
	/// Builds a button at the given row and then switches its type to toggle.
	/// </summary>
	static blindGUIButton Toggle(string name, Transform parent, int row)
	{
		blindGUIButton button = Button(name, parent, row);
		button.m_buttonType = blindGUIButton.BUTTON_TYPE.BUTTON_TYPE_TOGGLE;
		return button;
	}

	/// <summary>A slider's parts on a row whose root holds its title text.</summary>
	static SliderControl Slider(GameObject row)
	{
		// The slider script goes on the row itself. Its title is the row's existing blindGUIText,
		// so the row must already carry one, or titleDisplay stays null. The handle is a child of
		// the bar.
		SliderControl slider = Add<SliderControl>(row);
		slider.titleDisplay = row.GetComponent<blindGUIText>();
		slider.valueDisplay = Text("Slider Value", row.transform);
		slider.barDisplay = Element<blindGUITexturedContainer>("Slider Bar", row.transform);
		slider.handle = Button("Slider Handle", slider.barDisplay.transform);
		return slider;
	}

	/// <summary>A window prefab whose root container is the script's myContainer, with its Done button.</summary>
	static T Window<T>(string name) where T : MonoBehaviour
	{
		// Both the textured container and the script are added at creation, so neither
		// GetComponent call has to add anything.
		GameObject prefab = Prefab(name, typeof(blindGUITexturedContainer), typeof(T));
		T script = prefab.GetComponent<T>();
		blindGUITexturedContainer frame = prefab.GetComponent<blindGUITexturedContainer>();
		// Window centers every window. Callers that want another placement, such as
		// ChallengePopup, must override this afterwards.
		frame.m_horizontalAlign = blindGUIParentElement.HALIGN.Center;   // a window in the middle of the screen
		frame.m_verticalAlign = blindGUIParentElement.VALIGN.Center;
		// GetField only finds public instance fields. If T has no public myContainer field, it
		// returns null and SetValue throws. Every T passed to Window must therefore declare that
		// field.
		typeof(T).GetField("myContainer").SetValue(script, frame);
		// closeButton is optional. A Done button is created only when the script declares the
		// field, so scripts without it get no Done button at all.
		if (typeof(T).GetField("closeButton") != null) typeof(T).GetField("closeButton").SetValue(script, Button("Done Button", prefab.transform, 5));   // at the bottom
		return script;
	}

	static GameObject ChallengePopup(string name)
	{
		ChallengePopupControl popup = Window<ChallengePopupControl>(name);
		// This override has to follow the Window call, which has just set the alignment to Center.
		// It moves the popup to the screen's bottom edge.
		popup.myContainer.m_verticalAlign = blindGUIParentElement.VALIGN.Bottom;
		popup.myPlayButton = Button("Play Challenge Button", popup.transform);
		return popup.gameObject;
	}

	/// <summary>One row per enemy kind, in the letters a custom level's enemy string uses.</summary>
	static GameObject EnemyPicker()
	{
		EnemyPickerControl picker = Window<EnemyPickerControl>("Enemy Picker");
		// The four arrays are parallel, six entries each, so index 0 pairs "s" with Sentry,
		// Sentries and a multiplier of 1. A new enemy kind must be appended to all four at the
		// same index.
		picker.enemyShorthands = new string[] { "s", "l", "f", "w", "o", "b" };
		picker.enemyNames = new string[] { "Sentry", "Laser", "Floor Trap", "Sliding Wall", "Spotlight", "Sensor Bomb" };
		picker.enemyPluralNames = new string[] { "Sentries", "Lasers", "Floor Traps", "Sliding Walls", "Spotlights", "Sensor Bombs" };
		picker.enemyValueMultipliers = new int[] { 1, 1, 1, 1, 1, 1 };
		picker.elements = PickerRows(picker.transform, picker.enemyNames, 320f);
		return picker.gameObject;
	}

	/// <summary>One row per item, in the letters a custom level's item string uses.</summary>
	static GameObject ItemPicker()
	{
		ItemPickerControl picker = Window<ItemPickerControl>("Item Picker");
		// itemShorthands and itemNames must stay the same length, 17 each. The picker builds one
		// row per name, so a shorthand without a name gets no row.
		picker.itemShorthands = new string[] { "i", "I", "s", "S", "b", "B", "t", "T", "d", "D", "x", "f", "F", "q", "Q", "a", "r" };
		picker.itemNames = new string[] { "invisible", "invisible+", "sprint", "sprint+", "blocks", "blocks+", "teleport", "teleport+",
			"dig", "dig+", "stun", "freebie", "freebie+", "quickcharge", "quickcharge+", "armor", "random" };
		picker.elements = PickerRows(picker.transform, picker.itemNames, 140f);
		return picker.gameObject;
	}

	/// <summary>
	/// Builds one text row per name, named after it and stacked 60 apart. For example, the fourth
	/// row (i = 3) sits at y 180.
	/// </summary>
	static blindGUIText[] PickerRows(Transform parent, string[] names, float plusX)
	{
		var rows = new blindGUIText[names.Length];
		// An empty names array returns an empty array and builds nothing.
		for (int i = 0; i < names.Length; i++)
		{
			rows[i] = Text(names[i] + " Row", parent);
			rows[i].m_offset = new Vector2(0f, 60f * i);
			// "[-] 2 Sentries [+]": the minus before the row's text, the plus after it (the item rows are narrower, two columns)
			Button("Plus Button", rows[i].transform).m_offset = new Vector2(plusX, 0f);
			Button("Minus Button", rows[i].transform).m_offset = new Vector2(-60f, 0f);
		}
		return rows;
	}

	static GameObject MapDrawTool()
	{
		MapDrawToolControl tool = Window<MapDrawToolControl>("Map Draw Tool");
		tool.typeSelectorButtons = new blindGUIButton[4];
		// Each of the four tile-type buttons is a child of its own icon container and takes the
		// loop index as its row.
		for (int i = 0; i < 4; i++)
		{
			blindGUITexturedContainer icon = Element<blindGUITexturedContainer>("Tile Type Icon " + i, tool.transform);
			tool.typeSelectorButtons[i] = Button("Tile Type Button " + i, icon.transform, i);
		}
		// Four colours, as many as there are type buttons.
		tool.mapColors = new Color[] { Color.white, Color.black, Color.gray, Color.red };
		tool.scrollButtons = new blindGUIButton[] {
			Button("Scroll Up Button", tool.transform, 0), Button("Scroll Down Button", tool.transform, 1),
			Button("Scroll Left Button", tool.transform, 2), Button("Scroll Right Button", tool.transform, 3) };
		return tool.gameObject;
	}

	/// <summary>The options window (menu, pause screen, ending): its pages, buttons and sliders.</summary>
	static GameObject OptionsMenuPrefab()
	{
		GameObject prefab = Prefab("Options Menu", typeof(blindGUILayer), typeof(OptionsMenuControl));
		OptionsMenuControl options = prefab.GetComponent<OptionsMenuControl>();
		Transform root = prefab.transform;
		options.optionsContainer = prefab.GetComponent<blindGUILayer>();
		// Each assignment stores the new layer in its field and yields it, so the page's transform
		// can be taken in the same statement.
		Transform main = (options.optionsMainLayer = Layer("Options Main Layer", root)).transform;
		Transform video = (options.basicVideoOptionsLayer = Layer("Basic Video Options Layer", root)).transform;
		Transform advanced = (options.advancedVideoOptionsLayer = Layer("Advanced Video Options Layer", root)).transform;
		Transform audio = (options.audioOptionsLayer = Layer("Audio Options Layer", root)).transform;
		Transform controls = (options.controlOptionsLayer = Layer("Control Options Layer", root)).transform;
		Transform progress = (options.progressLayer = Layer("Progress Layer", root)).transform;
		// The rebind layer is nested inside the controls page rather than hanging from the root.
		options.controlRebindLayer = Layer("Control Rebind Layer", controls);

		options.controlsButton = Button("Controls Button", main, 0);
		options.videoButton = Button("Video Button", main, 1);
		options.audioButton = Button("Audio Button", main, 2);
		options.progressButton = Button("Progress Button", main, 3);
		options.overscanButton = Button("Overscan Button", main, 4);
		// Back is parented to the options root, not to a page layer, unlike the other buttons.
		options.backButton = Button("Options Back Button", root, 5);
		// Each video page holds the button that leads to the other page. Basic Options sits on the
		// advanced page, and Advanced Options on the basic page.
		options.basicVideoButton = Button("Basic Options Button", advanced, 0);
		options.advancedVideoButton = Button("Advanced Options Button", video, 0);
		options.fullscreenButton = Button("Fullscreen Button", video, 1);
		// Both pages have an object named "Apply Button" and one named "Apply Disabled". They are
		// told apart only by their parent page and by the field each is stored in.
		options.basicApplyButton = Button("Apply Button", video, 6);
		options.basicApplyDisabledButton = Element<blindGUITexturedContainer>("Apply Disabled", video);
		options.resolutionDisabled = Text("Resolution Disabled", video);
		options.advancedApplyButton = Button("Apply Button", advanced, 4);
		options.advancedApplyDisabledButton = Element<blindGUITexturedContainer>("Apply Disabled", advanced);
		options.graphicsPresetButtons = new blindGUIButton[] {
			Button("Sparse Button", video, 2), Button("Simple Button", video, 3), Button("Standard Button", video, 4), Button("Stellar Button", video, 5) };
		options.controlGroupButtons = new blindGUIButton[] {
			Button("Movement Button", controls, 0), Button("Actions Button", controls, 1), Button("Camera Button", controls, 2), Button("Misc Button", controls, 3) };
		// the group buttons, the rebinder rows and Back below them are placed from the screen's middle (the code moves them to -155, -40...)
		foreach (blindGUIButton group in options.controlGroupButtons) group.m_verticalAlign = blindGUIParentElement.VALIGN.Center;
		options.backButton.m_verticalAlign = blindGUIParentElement.VALIGN.Center;
		options.defaultControlsButton = Button("Defaults Button", controls, 4);
		options.eraseProgressButton = Button("Erase Progress", progress, 0);
		options.progressConfirm = Text("Progress Confirm", progress);
		options.confirmProgressButton = Button("Yes Button", progress, 1);
		options.cancelProgressButton = Button("No Button", progress, 2);

		// the cInput actions, four groups: movement, actions, camera, the rest
		options.controlNames = new string[] { "MoveUp", "MoveDown", "MoveLeft", "MoveRight", "Steal", "Crouch", "UseGadget", "DropGadget",
			"CameraLeft", "CameraRight", "Next Gadget", "Previous Gadget", "Pause", "Fullscreen" };
		// controlTitles is the display text for controlNames at the same index, 14 entries each.
		// The two arrays must be changed together.
		options.controlTitles = new string[] { "Move Up", "Move Down", "Move Left", "Move Right", "Steal", "Crouch", "Use Gadget", "Drop Gadget",
			"Camera Left", "Camera Right", "Next Gadget", "Previous Gadget", "Pause", "Fullscreen" };
		GameObject rebinder = Prefab("Rebinder", typeof(blindGUIText), typeof(RebinderControl));
		RebinderControl rebind = rebinder.GetComponent<RebinderControl>();
		rebind.titleDisplay = rebinder.GetComponent<blindGUIText>();
		rebind.titleDisplay.m_verticalAlign = blindGUIParentElement.VALIGN.Center;
		// a control's two keys side by side on its row (the rows are 60 apart)
		rebind.primaryButton = Button("Primary Button", rebinder.transform, 0);
		rebind.secondaryButton = Button("Secondary Button", rebinder.transform, 0);
		// Both key buttons are created at row 0. This x shift is the only thing that keeps the
		// secondary button from covering the primary one.
		rebind.secondaryButton.m_offset.x = 350f;
		options.rebinderPrefab = rebinder;

		// the video slider names are VideoOptionsControl's option names
		options.advancedVideoSliders = new List<CustomVideoSlider> {
			OptionSlider("lighting", advanced, 1, 0, 2, true), OptionSlider("ssao", advanced, 2, 0, 1, true) };
		// With forceInteger set and a range of 0 to 1, the resolution slider can hold only the two
		// whole values 0 and 1. Lighting, whose range is 0 to 2, can hold three.
		options.resolutionSlider = OptionSlider("resolution", video, 0, 0, 1, true);
		// Mouse sensitivity runs from -1 to 1 and is not forced to whole numbers. Instead,
		// roundToTenth is set on the returned slider.
		options.mouseSensitivitySlider = OptionSlider("Mouse Sensitivity", controls, 5, -1, 1);
		options.mouseSensitivitySlider.roundToTenth = true;
		options.musicVolumeSlider = OptionSlider("Music Volume", audio, 0, 0, 1);
		options.soundsVolumeSlider = OptionSlider("Sounds Volume", audio, 1, 0, 1);
		options.voicesVolumeSlider = OptionSlider("Voices Volume", audio, 2, 0, 1);
		return prefab;
	}

	/// <summary>
	/// Creates the slider's title text, places it 60 units per row down its page (row 2 gives y
	/// 120), and builds the slider on that title's object, so the title text becomes the slider's
	/// titleDisplay.
	/// </summary>
	static CustomVideoSlider OptionSlider(string name, Transform page, int row, float min, float max, bool whole = false)
	{
		blindGUIText title = Text(name + " Slider", page);
		title.m_offset = new Vector2(0f, 60f * row);
		CustomVideoSlider slider = new CustomVideoSlider();
		// The name given here both labels the text object and is stored as the slider's name. For
		// the video sliders it must match the option name the comment above refers to.
		slider.name = name;
		slider.minValue = min;
		slider.maxValue = max;
		slider.forceInteger = whole;
		slider.sliderScript = Slider(title.gameObject);
		return slider;
	}

	static GameObject StoryWindowPrefab()
	{
		GameObject prefab = Prefab("Story Window", typeof(blindGUILayer), typeof(StoryWindowControl));
		StoryWindowControl stories = prefab.GetComponent<StoryWindowControl>();
		stories.rootLayer = prefab.GetComponent<blindGUILayer>();
		stories.storyWindow = Element<blindGUITexturedContainer>("Story Window Frame", prefab.transform);
		stories.windowTitle = Text("Window Title", stories.storyWindow.transform);
		// The story columns share a total width of 1200.
		stories.columnTotalWidth = 1200f;
		GameObject column = Prefab("Story Column", typeof(blindGUITexturedContainer), typeof(StoryColumnControl));
		// Each column holds three identically named entry buttons on rows 0 to 2. They are told
		// apart only by their index in myButtons.
		column.GetComponent<StoryColumnControl>().myButtons = new blindGUIButton[] {
			Button("Story Entry Button", column.transform, 0), Button("Story Entry Button", column.transform, 1), Button("Story Entry Button", column.transform, 2) };
		stories.storyColumnPrefab = column;
		stories.dottedLinePrefab = Prefab("Dotted Line", typeof(blindGUITexturedContainer));
		GameObject entry = Prefab("Story Entry", typeof(blindGUILayer), typeof(StoryEntryControl));
		// Like the window itself, each entry's root layer is the blindGUILayer on its own prefab
		// root.
		entry.GetComponent<StoryEntryControl>().rootLayer = entry.GetComponent<blindGUILayer>();
		stories.storyEntryPrefab = entry;
		return prefab;
	}
}
