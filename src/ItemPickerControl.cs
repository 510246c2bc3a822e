using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ItemPickerControl : MonoBehaviour {

	//Graphical elements of the selector menu
	public blindGUIText[] elements;

	//A list of the names of the items for display purposes
	public string[] itemNames;

	//A list of the shorthand characters used to represent each item
	public string[] itemShorthands;

	//Container boxes
	public blindGUITexturedContainer myContainer;

	//Close button
	public blindGUIButton closeButton;

	//The color to use when an item has 0 representatives
	public Color unusedColor;

	//The color to use when an item's amount is greater than 0
	public Color usedColor;

	//Item count, indexed by shorthand
	private int[] values;

	//A list of all plus buttons for ease of use
	private List<blindGUIButton> plusButtons;

	//A list of all minus buttons for ease of use
	private List<blindGUIButton> minusButtons;

	//True if the player has tried to close the window
	private bool hitClose;

	//True if the window is supposed to close
	private bool closeMe;
	
	// Use this for initialization
	public virtual void Start () {
		int i;

		myContainer.m_alpha = 0;
		MenuControllerControl.ResetButtons();

		values = new int[itemNames.Length];

		plusButtons = new List<blindGUIButton>();
		minusButtons = new List<blindGUIButton>();

		// Reads the saved item string into values before the loop below prints each count, so the
		// labels start with the stored amounts.
		ImportItemList(blindMenuControl.customItemValue);

		//Populate size list
		for (int j = 0; j < 2; j++)
		{
			// Lays out at most 18 items as two columns of nine; items past the eighteenth get no
			// row and no buttons.
			for (i = 0; i < 9; i++)
			{
				if (j * 9 + i < itemNames.Length)
				{
					float pos;

					// Spreads rows evenly from -110 to 200: row 0 sits at -110, row 4 at 45, row 8
					// at 200.
					pos = (float)i / 8f;

					elements[j * 9 + i].m_offset.y = Mathf.Lerp(-110, 200, pos);
					elements[j * 9 + i].m_offset.x = -170 + j * 340;

					//Change text
					elements[j * 9 + i].m_text = itemNames[j * 9 + i] + " (x" + values[j * 9 + i] + ")";
					elements[j * 9 + i].m_scale = 0.65f;

					//Get the buttons
					plusButtons.Add((blindGUIButton)elements[j * 9 + i].transform.Find("Plus Button").GetComponent(typeof(blindGUIButton)));
					minusButtons.Add((blindGUIButton)elements[j * 9 + i].transform.Find("Minus Button").GetComponent(typeof(blindGUIButton)));

					// Indexing by j * 9 + i matches the list position only because every earlier
					// slot was filled, which holds while the loop stops at itemNames.Length.
					MenuControllerControl.AddButton(minusButtons[j * 9 + i]);
					MenuControllerControl.AddButton(plusButtons[j * 9 + i]);
				}
			}
		}

		//Set up the delegates
		for (i = 0; i < plusButtons.Count; i++)
		{
			plusButtons[i].m_buttonClickDelegate = PickerButtonClick;
			minusButtons[i].m_buttonClickDelegate = PickerButtonClick;
		}

		closeButton.m_buttonClickDelegate = CloseMe;
		MenuControllerControl.AddButton(closeButton);

		MenuControllerControl.backButton = closeButton;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		int i;
		int j;

		//Update display
		for (j = 0; j < 2; j++)
		{
			for (i = 0; i < 9; i++)
			{
				if (j * 9 + i < itemNames.Length)
				{
					elements[j * 9 + i].m_text = itemNames[j * 9 + i] + " (x" + values[j * 9 + i] + ")";

					// Grey text for a zero count and the used color otherwise, refreshed every
					// frame so clicks show at once.
					if (values[j * 9 + i] == 0)
					{
						elements[j * 9 + i].m_fontColor = unusedColor;
					}
					else
					{
						elements[j * 9 + i].m_fontColor = usedColor;
					}
				}
			}
		}

		//Begin closing
		if (!closeMe)
		{
			//Take the user input
			if (hitClose || blindMenuControl.menuState != "custom")
			{
				blindMenuControl.pickerOpen = false;

				//Export the map
				blindMenuControl.customItemValue = ExportItemList();
				MenuControllerControl.backButton = blindMenuControl.myScript.backButton;
				closeMe = true;
			}

			//Fade in
			myContainer.m_alpha += Time.deltaTime * 1f;
			if (myContainer.m_alpha > 1) myContainer.m_alpha = 1;
		}
		else
		{
			//Fade out
			myContainer.m_alpha -= Time.deltaTime * 1f;
			if (myContainer.m_alpha < 0)
			{
				blindGUILayer myLayer;

				myLayer = (blindGUILayer)myContainer.transform.parent.GetComponent(typeof(blindGUILayer));

				// The parent layer is fetched before the container is destroyed, then asked to
				// relayout once it is gone.
				Destroy(myContainer);

				myLayer.UpdateLayout();
				Destroy(gameObject);
			}
		}
	}

	public virtual void PickerButtonClick (blindGUIButton sender)
	{
		int i;

		//Play sound
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		//Increment or decrement the value
		if (!closeMe)
		{
			for (i = 0; i < plusButtons.Count; i++)
			{
				if (plusButtons[i] == sender)
				{
					// Every item is capped at 5 except the last button in the list, which may go
					// up to 10.
					if (i < plusButtons.Count - 1)
					{
						if (values[i] < 5) values[i]++;
					}
					else
					{
						if (values[i] < 10) values[i]++;
					}
				}
			}
			for (i = 0; i < minusButtons.Count; i++)
			{
				if (minusButtons[i] == sender && values[i] > 0) values[i]--;
			}
		}
	}

	public virtual void CloseMe (blindGUIButton sender)
	{
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		hitClose = true;
	}

	/// <summary>
	/// Writes each item's shorthand once per unit in list order; counts of 2 and 1 for shorthands
	/// "a" and "b" give "aab". All zeros give an empty string.
	/// </summary>
	public virtual string ExportItemList ()
	{
		int i;
		int j;

		string returnValue = string.Empty;

		for (i = 0; i < values.Length; i++)
		{
			for (j = 0; j < values[i]; j++)
			{
				returnValue += itemShorthands[i];
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Each character adds one to the first item whose shorthand matches; characters with no match
	/// are skipped. Shorthands longer than one character never match.
	/// </summary>
	public virtual void ImportItemList (string input)
	{
		int i;
		int j;

		//Clear array
		for (i = 0; i < values.Length; i++)
		{
			values[i] = 0;
		}

		//Pop values into array
		for (i = 0; i < input.Length; i++)
		{
			for (j = 0; j < itemShorthands.Length; j++)
			{
				if (input.Substring(i, 1) == itemShorthands[j])
				{
					values[j]++;
					break;
				}
			}
		}
	}

	public virtual void Main () {}
}
