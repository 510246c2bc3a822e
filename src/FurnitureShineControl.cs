using System;
using UnityEngine;

/// <summary>
/// Added to furniture and pickups within the hero's reach: their materials shine (pulse toward
/// white) while lifeTime lasts, which the hero renews each frame it can still grab them. failTimer,
/// set to 1 when a pickup is refused, flashes the shine red while it runs down. When lifeTime runs
/// out the colours are put back and the component removes itself.
/// </summary>
[Serializable]
public class FurnitureShineControl : MonoBehaviour
{
	[NonSerialized]
	public float lifeTime = 3f;

	[NonSerialized]
	public float failTimer;

	private Material[] myMaterials;

	private Color[] originalColors;

	public virtual void Awake()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		myMaterials = new Material[renderers.Length];
		originalColors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			myMaterials[i] = renderers[i].material;
			originalColors[i] = myMaterials[i].color;
		}
	}

	public virtual void Update()
	{
		int i;
		lifeTime -= Time.deltaTime;
		failTimer = Mathf.Max(0f, failTimer - Time.deltaTime);
		if (!(lifeTime > 0f))
		{
			for (i = 0; i < myMaterials.Length; i++)
			{
				myMaterials[i].color = originalColors[i];
			}
			Destroy(this);
			return;
		}
		// The pulse fades out over the last second of lifeTime.
		float shine = (0.15f + 0.2f * Mathf.PingPong(Time.time * 2f, 1f)) * Mathf.Min(lifeTime, 1f);
		for (i = 0; i < myMaterials.Length; i++)
		{
			Color color = Color.Lerp(originalColors[i], Color.white, shine);
			myMaterials[i].color = Color.Lerp(color, Color.red, failTimer);
		}
	}
}
