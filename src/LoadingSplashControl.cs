using System;
using UnityEngine;

/// <summary>
/// The loading splash shown while the game's data loads at the start of a run. status is pending
/// until the first floor's Init starts the load; the load reports done on the next frame, with
/// progress at 1. Later floors have nothing left to load, so an idle status turns done as soon as
/// the splash starts.
/// </summary>
[Serializable]
public class LoadingSplashControl : MonoBehaviour
{
	public enum LoadingStatus { idle, pending, done, error }

	[NonSerialized]
	public static LoadingStatus status = LoadingStatus.pending;

	[NonSerialized]
	public static float progress;

	private bool loading;

	public virtual void Start()
	{
		if (status == LoadingStatus.idle)
		{
			status = LoadingStatus.done;
		}
	}

	public virtual void Init()
	{
		progress = 0;
		loading = true;
	}

	public virtual void Update()
	{
		if (loading)
		{
			loading = false;
			progress = 1;
			status = LoadingStatus.done;
		}
	}
}
