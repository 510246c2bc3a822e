using System;
using UnityEngine;

/// <summary>
/// One row of a blindMenuControl sub-menu (campaign, operations, challenges, custom, credits).
/// type is "title", "text", "button" or "slider"; gameObject is the row made from one of the
/// sub-item prefabs. enterTimer drives the row's rise into place and exitTimer its slide out to
/// the left once the row has been moved to the old items.
/// </summary>
[Serializable]
public class SubMenuItem
{
	public string type;

	public GameObject gameObject;

	public float enterTimer;

	public float exitTimer;

	/// <summary>
	/// Puts the row into the sub-menu layer. The menu calls UpdateLayout on that layer once all
	/// rows of a sub-menu are added.
	/// </summary>
	public virtual void Apply()
	{
		gameObject.transform.parent = blindMenuControl.staticSubMenuLayer;
	}
}
