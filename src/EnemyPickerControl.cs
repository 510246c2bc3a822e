/*
 * Runs a popup that edits how many of each enemy type a custom level uses, stored in
 * blindMenuControl.customEnemyValue as a string of shorthand characters. Start parses that string,
 * lays out one row per element, and registers the plus and minus buttons with the menu controller.
 * Clicks keep each count between 0 and 10, and Update rewrites the labels every frame. Pressing
 * close, or leaving the "custom" menu state, writes the string back and restores the back button,
 * then fades the popup out and destroys it. The elements, name, plural, multiplier and shorthand
 * arrays are indexed in parallel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyPickerControl : MonoBehaviour
{
	public blindGUIText[] elements;
	public string[] enemyNames;
	public string[] enemyPluralNames;
	public int[] enemyValueMultipliers;
	public string[] enemyShorthands;
	public blindGUITexturedContainer myContainer;
	public blindGUIButton closeButton;
	public Color unusedColor;
	public Color usedColor;
	
	/// <summary>
	/// values[i] is the count for enemy type i; the label shows values[i] ×
	/// enemyValueMultipliers[i].
	/// </summary>
	int[] values;
	List<blindGUIButton> plusButtons;
	List<blindGUIButton> minusButtons;
	bool hitClose;
	bool closeMe;

	public virtual void Start()
	{
		MenuControllerControl.ResetButtons();
		
		myContainer.m_alpha = 0;
		
		values = new int[enemyNames.Length];
		
		plusButtons = new List<blindGUIButton>();
		minusButtons = new List<blindGUIButton>();
		
		ImportEnemyList(blindMenuControl.customEnemyValue);
		
		int i = 0;
		
		for (; i < elements.Length; i++)
		{
			// Spaces the rows evenly from −100 to 180; with five elements, i = 2 gives 0.5 and an
			// offset of 40.
			float position = i/(elements.Length - 1.0f);
			
			elements[i].m_offset.y = Mathf.Lerp(-100, 180, position);
			elements[i].m_text = ((values[i]*enemyValueMultipliers[i]) + " ") + enemyNames[i];

			plusButtons.Add((blindGUIButton)elements[i].transform.Find("Plus Button").GetComponent(typeof(blindGUIButton)));
			minusButtons.Add((blindGUIButton)elements[i].transform.Find("Minus Button").GetComponent(typeof(blindGUIButton)));
			
			// Minus is registered before plus, which sets their order in controller navigation.
			MenuControllerControl.AddButton(minusButtons[i]);
			MenuControllerControl.AddButton(plusButtons[i]);
		}

		i = 0;
		
		for (; i < plusButtons.Count; i++)
		{
			plusButtons[i].m_buttonClickDelegate = PickerButtonClick;
			minusButtons[i].m_buttonClickDelegate = PickerButtonClick;
		}
		
		this.closeButton.m_buttonClickDelegate = CloseMe;
		
		MenuControllerControl.AddButton(closeButton);
		MenuControllerControl.backButton = closeButton;
	}

	public virtual void PickerButtonClick(blindGUIButton sender)
	{
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		// Clicks are ignored once the popup has started closing, so the exported string cannot
		// change afterwards.
		if (!(closeMe))
		{
			int i = 0;
			for (; i < plusButtons.Count; i++)
				if (plusButtons[i] == sender && values[i] < 10)
					values[i] += 1;
			
			i = 0;
			for (; i < minusButtons.Count; i++)
				if (minusButtons[i] == sender && values[i] > 0)
					values[i] -= 1;
		}
	}

	public virtual void CloseMe(blindGUIButton sender)
	{
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		hitClose = true;
	}

	public virtual void Update()
	{
		int i = 0;
		for (; i < enemyNames.Length; i++)
		{
			if (values[i] == 1)
				elements[i].m_text = ((values[i]*enemyValueMultipliers[i]) + " ") + enemyNames[i];
			
			else
				elements[i].m_text = ((values[i]*enemyValueMultipliers[i]) + " ") + enemyPluralNames[i];
			
			if (values[i] == 0)
				elements[i].m_fontColor = unusedColor;
				
			else
				elements[i].m_fontColor = usedColor;
		}
		
		if (!(closeMe))
		{
			myContainer.m_alpha += Time.deltaTime*1;
			if (!(myContainer.m_alpha <= 1)) myContainer.m_alpha = 1;
			
			// Leaving the custom menu closes the picker too, and the current counts are still
			// saved.
			if (hitClose || blindMenuControl.menuState != "custom")
			{
				blindMenuControl.pickerOpen = false;
				blindMenuControl.customEnemyValue = ExportEnemyList();
				
				MenuControllerControl.backButton = blindMenuControl.myScript.backButton;
				
				closeMe = true;
			}
		}
		
		else
		{
			myContainer.m_alpha -= Time.deltaTime*1;
			
			if (!(myContainer.m_alpha >= 0))
			{
				// The parent layer is fetched before the container is destroyed, so its layout can
				// still be refreshed.
				blindGUILayer parent = (blindGUILayer)myContainer.transform.parent.GetComponent(typeof(blindGUILayer));
				
				UnityEngine.Object.Destroy(myContainer);
				
				parent.UpdateLayout();
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	public virtual string ExportEnemyList()
	{
	        string outputString = string.Empty;
	        
	        // Repeats each shorthand by its count; for example, counts [2,0,1] with shorthands
	        // "a","b","c" give "aac".
	        for(int index = 0; index < values.Length; index++)
            {
                for(int i = 0; i < values[index]; i++)
                    outputString += enemyShorthands[index];
	        }
	        
	        return outputString;
	}

	public virtual void ImportEnemyList(string input)
	{
		int i = 0;
		int j = 0;
		
		for (; i < values.Length; i++)
			values[i] = 0;
		
		for (i = 0; i < input.Length; i++)
		{
			for (j = 0; j < enemyShorthands.Length; j++)
			{
				// Compares one character at a time, so only single-character shorthands can match.
				// Characters that match none are ignored, order does not matter, and imported
				// counts are not capped at 10.
				if (input.Substring(i, 1) == enemyShorthands[j])
				{
					values[j] += 1;
					
					break;
				}
			}
		}
	}
}
