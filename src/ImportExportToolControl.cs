/*
 * Shows a fading text box that turns the custom-game settings held in blindMenuControl into one
 * backtick-separated string and reads such a string back into them. Start wires the three buttons
 * and makes the close button the menu's back button. Update fades the container in at one unit of
 * alpha per second; once the close button is hit or the menu leaves the "custom" state, it fades
 * the container out and destroys it. IOClick sends the import and export buttons to Import and
 * Export, and OnGUI draws the text area once the container is nearly opaque, using forceSelect to
 * focus and then select exported text over two repaints.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class ImportExportToolControl : MonoBehaviour
{
	public blindGUITexturedContainer myContainer;

	public blindGUIButton closeButton;

	public blindGUIButton importButton;

	public blindGUIButton exportButton;

	public GUIStyle textEntryStyle;

	/// <summary>
	/// Set by the close button; Update turns it into closeMe.
	/// </summary>
	private bool hitClose;

	/// <summary>
	/// Latches the fade-out, so the picker and back-button reset in Update run only once.
	/// </summary>
	private bool closeMe;

	/// <summary>
	/// Shared text of the text area: Import reads it, and Export output or Import's status message
	/// replaces it.
	/// </summary>
	private string ioText;

	/// <summary>
	/// Countdown of repaints for OnGUI: 2 focuses the text area, 1 selects all its text, 0 does
	/// nothing.
	/// </summary>
	private int forceSelect;

	public ImportExportToolControl()
	{
		ioText = string.Empty;
	}

	public virtual void Start()
	{
		// Starts transparent, so OnGUI keeps the text area hidden until the fade-in passes 0.9
		// alpha, about 0.9 seconds.
		myContainer.m_alpha = 0f;
		// ResetButtons runs before AddButton, so only the close button is registered; it stays the
		// back button until Update restores the menu's own.
		MenuControllerControl.ResetButtons();
		closeButton.m_buttonClickDelegate = CloseMe;
		MenuControllerControl.AddButton(closeButton);
		MenuControllerControl.backButton = closeButton;
		importButton.m_buttonClickDelegate = IOClick;
		exportButton.m_buttonClickDelegate = IOClick;
	}

	public virtual void Update()
	{
		if (!closeMe)
		{
			// Closing starts on the close button or on the menu moving to any state other than
			// "custom".
			if (hitClose || blindMenuControl.menuState != "custom")
			{
				blindMenuControl.pickerOpen = false;
				MenuControllerControl.backButton = blindMenuControl.myScript.backButton;
				closeMe = true;
			}
			myContainer.m_alpha += Time.deltaTime * 1f;
			if (!(myContainer.m_alpha <= 1f))
			{
				myContainer.m_alpha = 1f;
			}
		}
		else
		{
			myContainer.m_alpha -= Time.deltaTime * 1f;
			if (!(myContainer.m_alpha >= 0f))
			{
				// The parent layer is reached through the container's transform, so it is looked
				// up before the container is destroyed and asked to update its layout afterwards.
				blindGUILayer parentLayer = (blindGUILayer)myContainer.transform.parent.GetComponent(typeof(blindGUILayer));
				UnityEngine.Object.Destroy(myContainer);
				parentLayer.UpdateLayout();
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	public virtual void CloseMe(blindGUIButton sender)
	{
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		hitClose = true;
	}

	public virtual void IOClick(blindGUIButton sender)
	{
		if (sender == importButton)
		{
			// Import parses whatever is in the text area, which is then replaced by a status
			// message.
			ioText = (Import(ioText) ? "Data loaded successfully!" : "Error - bad data!  Please copy/paste again");
		}
		if (sender == exportButton)
		{
			ioText = Export();
			// Two repaints: the first focuses the text area, the second selects all of it so the
			// exported string is ready to copy.
			forceSelect = 2;
		}
	}

	public virtual bool Import(string input)
	{
		// Splits on the backtick; valid data has exactly 16 fields: 0–2, 4–6 and 11 integers, 3
		// and 7 invariant-culture floats, 8–10 the flags "0" or "1", 12 the title and 13–15 free
		// text.
		string[] fields = input.Split("`"[0]);
		int intValue = default(int);
		float floatValue = default(float);
		if (fields.Length != 16)
		{
			UnityEngine.Debug.Log("WRONG NUMBER OF CLIPS");
		}
		else
		{
			// This first pass only checks fields 0 to 11 and logs the index of the first bad one,
			// so a failed import changes no setting.
			if (!int.TryParse(fields[0], out intValue))
			{
				UnityEngine.Debug.Log(0);
			}
			else if (!int.TryParse(fields[1], out intValue))
			{
				UnityEngine.Debug.Log(1);
			}
			else if (!int.TryParse(fields[2], out intValue))
			{
				UnityEngine.Debug.Log(2);
			}
			else if (!float.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
			{
				UnityEngine.Debug.Log(3);
			}
			else if (!int.TryParse(fields[4], out intValue))
			{
				UnityEngine.Debug.Log(4);
			}
			else if (!int.TryParse(fields[5], out intValue))
			{
				UnityEngine.Debug.Log(5);
			}
			else if (!int.TryParse(fields[6], out intValue))
			{
				UnityEngine.Debug.Log(6);
			}
			else if (!float.TryParse(fields[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
			{
				UnityEngine.Debug.Log(7);
			}
			else if (fields[8] != "1" && fields[8] != "0")
			{
				UnityEngine.Debug.Log(8);
			}
			else if (fields[9] != "1" && fields[9] != "0")
			{
				UnityEngine.Debug.Log(9);
			}
			else if (fields[10] != "1" && fields[10] != "0")
			{
				UnityEngine.Debug.Log(10);
			}
			else if (!int.TryParse(fields[11], out intValue))
			{
				UnityEngine.Debug.Log(11);
			}
			else
			{
				// Second pass parses the same strings again and assigns them; fields 12 to 15 are
				// taken as they are.
				if (!int.TryParse(fields[0], out intValue))
				{
					return false;
				}
				blindMenuControl.widthValue = intValue;
				if (!int.TryParse(fields[1], out intValue))
				{
					return false;
				}
				blindMenuControl.heightValue = intValue;
				if (!int.TryParse(fields[2], out intValue))
				{
					return false;
				}
				blindMenuControl.objectiveValue = intValue;
				if (!float.TryParse(fields[3], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
				{
					return false;
				}
				blindMenuControl.objectSpawnValue = floatValue;
				if (!int.TryParse(fields[4], out intValue))
				{
					return false;
				}
				blindMenuControl.wallsValue = intValue;
				if (!int.TryParse(fields[5], out intValue))
				{
					return false;
				}
				blindMenuControl.healthValue = intValue;
				if (!int.TryParse(fields[6], out intValue))
				{
					return false;
				}
				blindMenuControl.inventoryValue = intValue;
				if (!float.TryParse(fields[7], NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
				{
					return false;
				}
				blindMenuControl.burglaryValue = floatValue;
				// A flag is pushed only for "1"; the first pass has already limited it to "0" or
				// "1".
				blindMenuControl.myScript.infiniteChargeBox.m_pushed = fields[8] == "1";
				blindMenuControl.myScript.infiniteScannerBox.m_pushed = fields[9] == "1";
				blindMenuControl.myScript.infiniteSprintBox.m_pushed = fields[10] == "1";
				if (!int.TryParse(fields[11], out intValue))
				{
					return false;
				}
				blindMenuControl.healthPacksValue = intValue;
				blindMenuControl.myScript.titleBox.m_text = fields[12];
				blindMenuControl.customEnemyValue = fields[13];
				blindMenuControl.customItemValue = fields[14];
				blindMenuControl.customMapValue = fields[15];
				return true;
			}
		}
		return false;
	}

	public virtual string Export()
	{
		// Fields are written in the order Import reads them, each followed by the separator except
		// the last, so width 20 and height 15 start the string as "20`15`".
		string text = string.Empty;
		string separator = "`";
		text += RuntimeServices.op_Addition(blindMenuControl.widthValue.ToString(), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.heightValue.ToString(), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.objectiveValue.ToString(), separator);
		// Two decimals in the invariant culture, e.g. 1.5 becomes "1.50", which Import's invariant
		// float parse reads back.
		text += RuntimeServices.op_Addition(blindMenuControl.objectSpawnValue.ToString("0.00", CultureInfo.InvariantCulture), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.wallsValue.ToString(), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.healthValue.ToString("0"), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.inventoryValue.ToString(), separator);
		text += RuntimeServices.op_Addition(blindMenuControl.burglaryValue.ToString("0.00", CultureInfo.InvariantCulture), separator);
		text = ((!blindMenuControl.myScript.infiniteChargeBox.m_pushed) ? (text + RuntimeServices.op_Addition("0", separator)) : (text + RuntimeServices.op_Addition("1", separator)));
		text = ((!blindMenuControl.myScript.infiniteScannerBox.m_pushed) ? (text + RuntimeServices.op_Addition("0", separator)) : (text + RuntimeServices.op_Addition("1", separator)));
		text = ((!blindMenuControl.myScript.infiniteSprintBox.m_pushed) ? (text + RuntimeServices.op_Addition("0", separator)) : (text + RuntimeServices.op_Addition("1", separator)));
		text += RuntimeServices.op_Addition(blindMenuControl.healthPacksValue.ToString(), separator);
		string title = blindMenuControl.myScript.titleBox.m_text;
		// A backtick left in the title would split it into an extra field and fail Import's
		// 16-field check.
		title = title.Replace(separator, string.Empty);
		text += RuntimeServices.op_Addition(title, separator);
		text += RuntimeServices.op_Addition(blindMenuControl.customEnemyValue, separator);
		text += RuntimeServices.op_Addition(blindMenuControl.customItemValue, separator);
		return text + blindMenuControl.customMapValue;
	}

	public virtual void OnGUI()
	{
		// Drawn only while alpha is above 0.9, so the text area appears near the end of the
		// fade-in and vanishes early in the fade-out.
		if (!(myContainer.m_alpha <= 0.9f))
		{
			GUI.depth = -1000;
			Vector2 centre = new Vector2((float)Screen.width * 0.5f, (float)Screen.height * 0.5f);
			// The box is 495 by 270 at a 1080-pixel-high screen and scales with height; at 720
			// high the half size is 165 by 90, giving a centred 330 by 180 rect and 20-point text.
			Vector2 halfSize = new Vector2(495f * (float)Screen.height / 1080f, 270f * (float)Screen.height / 1080f) * 0.5f;
			Rect rect = new Rect(centre.x - halfSize.x, centre.y - halfSize.y, halfSize.x * 2f, halfSize.y * 2f);
			textEntryStyle.fontSize = (int)(30f * (float)Screen.height / 1080f);
			GUI.SetNextControlName("Text Entry Field");
			ioText = GUI.TextArea(rect, ioText, textEntryStyle);
			// Focus and selection change only on Repaint, so each forceSelect step is spent once
			// per drawn frame and not on layout or input events.
			if (Event.current.type == EventType.Repaint)
			{
				if (forceSelect == 2)
				{
					GUI.FocusControl("Text Entry Field");
				}
				else if (forceSelect == 1)
				{
					// The previous repaint gave the text area keyboard focus, so the TextEditor
					// state for keyboardControl is the text area's, and SelectAll selects the
					// whole text.
					TextEditor textEditor = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
					textEditor.SelectAll();
				}
				if (forceSelect > 0)
				{
					forceSelect += -1;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
