using System;
using UnityEngine;

/// <summary>
/// A gadget box on the floor. myItem is the gadget it holds: set by whoever spawns the box, or, if
/// left empty, picked at Start from the gadgets of the current level (GodControl.currentItems).
/// A box dropped by the hero keeps the gadget's charge and whether it was mandatory. myGraphic is
/// the box's visible body; SetMaterial shows the item on itemDisplay.
/// </summary>
[Serializable]
public class GadgetBoxControl : MonoBehaviour
{
	public string myItem;

	[NonSerialized]
	public float charge;

	[NonSerialized]
	public bool mandatory;

	public Transform myGraphic;

	public Renderer itemDisplay;

	// One material per gadget, in the order of InventorySlotControl.itemIcons (invisible, sprint,
	// blocks, teleport, dig, stun, freebie, quickcharge, armor), then the tagger.
	public Material[] itemMaterials;

	public virtual void Start()
	{
		if (myItem == null || myItem == string.Empty)
		{
			myItem = GodControl.myScript.currentItems[UnityEngine.Random.Range(0, GodControl.myScript.currentItems.Count)];
			SetMaterial();
		}
	}

	/// <summary>
	/// An item and its "+" form share a material. An item without a material keeps the current
	/// one.
	/// </summary>
	public virtual void SetMaterial()
	{
		int index = -1;
		string item = myItem.TrimEnd('+');
		if (item == "invisible") index = 0;
		else if (item == "sprint") index = 1;
		else if (item == "blocks") index = 2;
		else if (item == "teleport") index = 3;
		else if (item == "dig") index = 4;
		else if (item == "stun") index = 5;
		else if (item == "freebie") index = 6;
		else if (item == "quickcharge") index = 7;
		else if (item == "armor") index = 8;
		else if (item == "tagger") index = 9;
		if (index == -1 || index >= itemMaterials.Length)
		{
			return;
		}
		itemDisplay.material = itemMaterials[index];
	}
}
