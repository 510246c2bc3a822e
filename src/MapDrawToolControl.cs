using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class MapDrawToolControl : MonoBehaviour {
	
	//Container boxes
	public blindGUITexturedContainer myContainer;

	//Close button
	public blindGUIButton closeButton;

	//List of tile type selectors
	public blindGUIButton[] typeSelectorButtons;

	//List of map scroll buttons
	public blindGUIButton[] scrollButtons;

	//List of tile type selector icons
	private blindGUITexturedContainer[] typeSelectorIcons;

	//The colors to represent each tile
	public Color[] mapColors;

	//True if the player has tried to close the window
	private bool hitClose;

	//True if the window is supposed to close
	private bool closeMe;

	//The texture to draw the current map
	public Texture2D displayTexture;

	//The style used for drawing the texture
	private GUIStyle displayGridStyle;

	//The theorerical, calculated grid size of the draw area
	private Rect gridRect;

	public GUIStyle errorStyle;

	[NonSerialized]
	public static int[,] map;

	[NonSerialized]
	public static MapDrawToolControl instance;

	/// <summary>
	/// Defaults to tile type 1, a wall, since only types 0 and 3 count as open.
	/// </summary>
	private int selectedTileType = 1;

	[NonSerialized]
	public static MapError latestError;
	[NonSerialized]
	public static float errorTimer;
	
	public virtual void TypeSelectorClick (blindGUIButton sender)
	{
		int i;

		//Set the selected tile to the clicked tile
		for (i = 0; i < typeSelectorButtons.Length; i++)
		{
			if (sender == typeSelectorButtons[i]) selectedTileType = i;
		}
	}

	public virtual void ScrollClick (blindGUIButton sender)
	{
		int i;

		int scrollX;
		int scrollY;

		//Determine how its moving
		scrollX = 0;
		scrollY = 0;
		
		for (i = 0; i < scrollButtons.Length; i++)
		{
			if (sender == scrollButtons[i])
			{
				switch (i)
				{
				case 0:
					scrollX = 0;
					scrollY = 1;
					break;
				case 1:
					scrollX = 0;
					scrollY = -1;
					break;
				case 2:
					scrollX = -1;
					scrollY = 0;
					break;
				case 3:
					scrollX = 1;
					scrollY = 0;
					break;
				}
			}
		}
		
		//Scroll the map
		ScrollMap(scrollX, scrollY);
	}

	// Use this for initialization
	public virtual void Start ()
	{
		int i;
		int r;
		int s;
		
		float colorMod;

		instance = this;
		MenuControllerControl.ResetButtons();

		myContainer.m_alpha = 0;

		closeButton.m_buttonClickDelegate = CloseMe;
		MenuControllerControl.AddButton(closeButton);
		MenuControllerControl.backButton = closeButton;

		// The grid and its texture share the width and height from the menu, one pixel per tile.
		map = new int[blindMenuControl.widthValue, blindMenuControl.heightValue];
		displayTexture = new Texture2D(blindMenuControl.widthValue, blindMenuControl.heightValue, TextureFormat.RGB24, false);
		displayTexture.filterMode = FilterMode.Point;
		displayGridStyle = new GUIStyle();
		displayGridStyle.normal.background = displayTexture;

		// Importing then exporting at once rewrites the stored string to the current grid size and
		// known tile characters.
		ImportMapString(blindMenuControl.customMapValue);
		blindMenuControl.customMapValue = ExportMapString();
		UpdateDisplayTexture();

		typeSelectorIcons = new blindGUITexturedContainer[typeSelectorButtons.Length];

		for (i = 0; i < typeSelectorButtons.Length; i++)
		{
			Texture2D tempTexture;

			typeSelectorButtons[i].m_buttonClickDelegate = TypeSelectorClick;
			typeSelectorIcons[i] = (blindGUITexturedContainer)typeSelectorButtons[i].transform.parent.gameObject.GetComponentInChildren(typeof(blindGUITexturedContainer));

			tempTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
			tempTexture.filterMode = FilterMode.Point;

			for (r = 0; r < 2; r++)
			{
				for (s = 0; s < 2; s++)
				{
					// Checkerboard shading: cells whose x plus y is odd are drawn at 90%
					// brightness so neighbouring tiles of one type stay visible.
					if ((r + s) % 2 == 0)
					{
						colorMod = 1;
					}
					else
					{
						colorMod = 0.9f;
					}

					Color pixel = mapColors[i] * colorMod;

					tempTexture.SetPixel(r, s, pixel);
				}
			}
			tempTexture.Apply();

			typeSelectorIcons[i].m_backgroundTexture = tempTexture;
		}

		for (i = 0; i < scrollButtons.Length; i++)
		{
			scrollButtons[i].m_buttonClickDelegate = ScrollClick;
		}
	}

	/// <summary>
	/// Rebuilds the static grid at the current size, so any open editor's grid is replaced too.
	/// </summary>
	public static string RepairMapString (string input)
	{
		map = new int[blindMenuControl.widthValue, blindMenuControl.heightValue];
		ImportMapString(input);
		
		return ExportMapString();
	}

	//Magically turn a string into a 2D array
	public static void ImportMapString (string input)
	{
		int i;
		int x;
		int y;

		char charIn;
		
		x = 0;
		y = 0;

		//Iterate through charcters, insert into grid
		for (i = 0; i < input.Length; i++)
		{
			// A newline starts a new row at column 0; characters past the grid edge are dropped,
			// and unknown characters leave the cell unchanged but still advance the column.
			if (input[i] == "\n"[0])
			{
				x = 0;
				y++;
			}
			else
			{
				if ((x < map.GetLength(0) && y < map.GetLength(1)))
				{
					charIn = input[i];
					
					switch (charIn)
					{
					case '-':
						map[x, y] = 0;
						break;
					case '|':
						map[x, y] = 1;
						break;
					case '+':
						map[x, y] = 2;
						break;
					case '=':
						map[x, y] = 3;
						break;
					}
				}
				
				x++;
			}
		}
	}

	//Magically turn a 2D array into a string
	public static string ExportMapString ()
	{
		int x;
		int y;
		
		// Starting from null means a grid with no cells returns null, not an empty string.
		string returnMap = null;
		
		for (y = 0; y < map.GetLength(1); y++)
		{
			if (y != 0) returnMap += "\n";
			
			for (x = 0; x < map.GetLength(0); x++)
			{
				// The index must stay 0 to 3; any other tile value would throw here.
				returnMap += new string[] { "-", "|", "+", "=" }[map[x, y]];
			}
		}
		
		return returnMap;
	}

	//Scroll the map
	public static void ScrollMap (int xMove, int yMove)
	{
		int i;
		int j;
		
		int sourceX;
		int sourceY;
		
		int[,] newGrid = new int[blindMenuControl.widthValue, blindMenuControl.heightValue];

		for (i = 0; i < blindMenuControl.widthValue; i++)
		{
			for (j = 0; j < blindMenuControl.heightValue; j++)
			{
				// Wraps around the edges, so a tile pushed off one side comes back on the other;
				// moving right by 1 on width 10 copies column 9 into column 0.
				sourceX = i - xMove;
				if (sourceX >= blindMenuControl.widthValue) sourceX = 0;
				if (sourceX < 0) sourceX = blindMenuControl.widthValue - 1;
				sourceY = j - yMove;
				if (sourceY >= blindMenuControl.heightValue) sourceY = 0;
				if (sourceY < 0) sourceY = blindMenuControl.heightValue - 1;

				newGrid[i, j] = map[sourceX, sourceY];
			}
		}

		map = newGrid;

		// Relies on an editor having run Start, since instance is only set there.
		instance.UpdateDisplayTexture();
	}

	//Update the texture that's displayed on screen to display the current map
	public virtual void UpdateDisplayTexture ()
	{
		int i;
		int j;

		float colorMod;

		for (i = 0; i < map.GetLength(0); i++)
		{
			for (j = 0; j < map.GetLength(1); j++)
			{
				if ((i + j) % 2 == 0)
				{
					colorMod = 1;
				}
				else
				{
					colorMod = 0.9f;
				}

				displayTexture.SetPixel(i, j, mapColors[map[i, j]] * colorMod);
			}
		}

		displayTexture.Apply();
	}

	//Sanity checks for the current map.
	public static bool VerifyMap()
	{
		int x;
		int y;

		List<Vector2I> usedTiles;
		List<Vector2I> checkAgain;
		List<Vector2I> checkedTiles;
		List<Vector2I> availableTiles;
		Vector2I checkTile;
		Vector2I[] checkTiles =
				{
						new Vector2I(1, 0),
						new Vector2I(-1, 0),
						new Vector2I(0, 1),
						new Vector2I(0, -1)
				};

		//Check if the string exists
		if (blindMenuControl.customMapValue == string.Empty)
		{
			return true;
		}

		//Add all open tiles to a list
		availableTiles = new List<Vector2I>();

		for (x = 0; x < map.GetLength(0); x++)
		{
			for (y = 0; y < map.GetLength(1); y++)
			{
				if (IsOpenTile(x, y))
				{
					availableTiles.Add(new Vector2I(x, y));
				}
			}
		}

		//There were no empty tiles
		if (availableTiles.Count == 0)
		{
			latestError = MapError.NoOpenTiles;
			errorTimer = 1;
			return false;
		}

		/** Use floodfill to test if we have any inaccesable tiles **/

		//The list of tiles to search from in this pass
		usedTiles = new List<Vector2I>();

		//The list of tiles to search from in the next pass
		checkAgain = new List<Vector2I>();

		//The list of tiles that have already been searched
		checkedTiles = new List<Vector2I>();

		//Add a random start tile.
		x = UnityEngine.Random.Range(0, availableTiles.Count);
		usedTiles.Add(availableTiles[x]);

		//Test counter
		int safeties = 0;

		// Breadth-first flood fill: each pass expands the current frontier, and the lookup across
		// all three lists keeps a tile from being queued twice, so the loop ends once no new open
		// tile is reached.
		while (usedTiles.Count > 0)
		{
			safeties++;

			checkAgain = new List<Vector2I>();

			for (x = 0; x < usedTiles.Count; x++)
			{
				int surroundingTiles = 0;

				//Check all possible sides
				for (y = 0; y < checkTiles.Length; y++)
				{
					checkTile = new Vector2I(usedTiles[x].x + checkTiles[y].x, usedTiles[x].y + checkTiles[y].y);

					//Try to add him to the list
					if (IsOpenTile(checkTile.x, checkTile.y) &&
						!FindInLists(checkTile, new List<Vector2I>[]{ usedTiles, checkAgain, checkedTiles }))
					{
						checkAgain.Add(checkTile);
						surroundingTiles++;
					}
				}

				//We can finish checking him
				checkedTiles.Add(usedTiles[x]);
			}

			//We've just searched, so we can clear the list and add in our new tile list
			usedTiles.Clear();

			for (x = 0; x < checkAgain.Count; x++)
			{
				usedTiles.Add(checkAgain[x]);
			}
		}

		//Our search found all accessable tiles
		if (checkedTiles.Count == availableTiles.Count)
		{
			return true;
		}

		//We have isolated tiles on our hands
		latestError = MapError.DisconnectedTiles;
		errorTimer = 1;
		return false;
	}

	//Returns true if there is space for an actor and items to be placed at this tile
	public static bool IsOpenTile (int x, int y)
	{
		// Out-of-range coordinates count as closed, so the fill can probe neighbours at the edges
		// without bounds errors.
		if (x >= 0 && x < map.GetLength(0) && y >= 0 && y < map.GetLength(1) && (map[x, y] == 0 || map[x, y] == 3))
		{
			return true;
		}

		return false;
	}

	//Search for a given tile in one or more lists
	public static bool FindInLists (Vector2I tile, List<Vector2I>[] lists)
	{
		int i;
		int j;
		
		for (i = 0; i < lists.Length; i++)
		{
			for (j = 0; j < lists[i].Count; j++)
			{
				if (lists[i][j].x == tile.x && lists[i][j].y == tile.y)
				{
					return true;
				}
			}
		}
		
		return false;
	}

	public virtual void CloseMe (blindGUIButton sender)
	{
		blindMenuControl.myScript.buttonClickSound.pitch = 1.5f;
		blindMenuControl.myScript.buttonClickSound.PlayOneShot(blindMenuControl.myScript.buttonClickSound.clip, AudioOptionsControl.soundsVolume);
		
		hitClose = true;
	}

	public virtual void Update ()
	{
		int i;
		int x;
		int y;

		//Begin closing
		if (!closeMe)
		{
			//Test to see if the map works
			if (Input.GetKeyDown(KeyCode.V))
			{
				VerifyMap();
			}

			//Fade in
			myContainer.m_alpha += Time.deltaTime * 1f;
			if (myContainer.m_alpha > 1) myContainer.m_alpha = 1;

			//Take the user input
			if (hitClose || blindMenuControl.menuState != "custom")
			{
				// A failed check keeps the window open and clears hitClose so the player must
				// press close again after fixing the map.
				if (VerifyMap())
				{
					blindMenuControl.pickerOpen = false;

					//Export the map
					blindMenuControl.customMapValue = ExportMapString();
					MenuControllerControl.backButton = blindMenuControl.myScript.backButton;
					closeMe = true;
				}
				else
				{
					//Don't close yet!
					hitClose = false;
				}
			}

			for (i = 0; i < typeSelectorButtons.Length; i++)
			{
				if (i == selectedTileType)
				{
					typeSelectorButtons[i].m_alpha = 1;
				}
				else
				{
					typeSelectorButtons[i].m_alpha = 0.3f;
				}
			}

			//Check for drawing
			if (Input.GetKey(KeyCode.Mouse0))
			{
				x = 0;
				y = 0;

				if (gridRect != null)
				{
					// Maps the mouse into grid cells. Screen y runs upward while GUI y runs
					// downward, so the rect's bottom is flipped with Screen.height - yMax.
					x = (int)(((float)map.GetLength(0)) * ((Input.mousePosition.x - gridRect.xMin) / gridRect.width));
					y = (int)(((float)map.GetLength(1)) * ((Input.mousePosition.y - (Screen.height - gridRect.yMax)) / gridRect.height));

					if (x >= 0 && x < map.GetLength(0) && y >= 0 && y < map.GetLength(1))
					{
						if (map[x, y] != selectedTileType)
						{
							map[x, y] = selectedTileType;
							UpdateDisplayTexture();
						}
					}
				}
			}
		}
		else
		{
			//Fade out
			myContainer.m_alpha -= Time.deltaTime * 1f;
			if (myContainer.m_alpha < 0)
			{
				blindGUILayer myLayer;

				myLayer = (blindGUILayer)myContainer.transform.parent.GetComponent(typeof(blindGUILayer));

				Destroy(myContainer);

				myLayer.UpdateLayout();
				Destroy(gameObject);
			}
		}

		if (errorTimer > 0)
		{
			// Dividing by 4 makes a timer of 1 last four seconds.
			errorTimer -= Time.deltaTime / 4f;
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = -1000;

		///Draw the grid on-screen
		float container_alpha = myContainer.m_alpha;

		Color tempColor = GUI.color;
		tempColor.a = container_alpha;
		GUI.color = tempColor;

		//Draw the grid box
		Vector2 size;
		Vector2 position;

		position = new Vector2(Screen.width * 0.5f, Screen.height * 0.32f);
		
		size = new Vector2(Screen.height * 0.28f * (((float)map.GetLength(0)) / (float)map.GetLength(1)), Screen.height * 0.28f);
		// Height is 28% of the screen scaled by the grid aspect; if that is wider than 40% of the
		// screen width, both sides shrink together to keep the shape.
		if (size.x > Screen.width * 0.4f) size *= (Screen.width * 0.4f) / size.x;
		
		gridRect = new Rect(position.x - size.x, position.y - size.y, size.x * 2, size.y * 2);
		
		GUI.Box(gridRect, string.Empty, displayGridStyle);

		///Draw our error on-screen
		tempColor = GUI.color;
		tempColor.a = 1;
		GUI.color = tempColor;

		if (errorTimer > 0)
		{
			// Fully visible until the last fifth of the timer, then fades out with a smoothstep
			// curve, 3a² − 2a³.
			float errorAlpha = Mathf.Clamp01(errorTimer * 5);
			errorAlpha = 3 * errorAlpha * errorAlpha - 2 * errorAlpha * errorAlpha * errorAlpha;

			tempColor = GUI.color;
			tempColor.a = errorAlpha;
			GUI.color = tempColor;

			// Font size scales with screen height from 70 at 1080 pixels; at 720 it is 46.
			errorStyle.fontSize = (int)(70 * Screen.height / 1080.0f);

			//Calculate position and size
			position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

			float boxSize = Screen.height * 0.3f;

			string errorText = "MAP ERROR:\n";

			switch (latestError)
			{
			case MapError.NoOpenTiles:
				errorText += "Nowhere to\nspawn!";
				break;
			case MapError.DisconnectedTiles:
				errorText += "Unreachable\ntiles found!";
				break;
			}

			GUI.Box(new Rect(position.x - boxSize, position.y - boxSize, boxSize * 2, boxSize * 2), errorText, errorStyle);

			tempColor = GUI.color;
			tempColor.a = 1;
			GUI.color = tempColor;
		}
	}

	public virtual void Main () {}
}
