/// <summary>
/// Grows an explosion from zero scale toward explosionSize while flickering red-white and fading
/// alpha, and destroys it once alpha reaches zero; both stop during pause or teleport.
/// </summary>
[System.Serializable]
public class BombExplosionControl : UnityEngine.MonoBehaviour
{
	public float expandSmooth;
	
	public float explosionSize;
	
	public float alphaFalloff;
	
	public virtual void  Start()
	{
		transform.localScale = UnityEngine.Vector3.zero;
	}
	
	public virtual void  Update()
	{
		if (!PlayerControl.teleporting && !GodControl.paused)
		{
			// A lerp factor of expandSmooth*deltaTime grows it fast at first, slowing near full
			// size.
			transform.localScale = UnityEngine.Vector3.Lerp(transform.localScale, new UnityEngine.Vector3(this.explosionSize, this.explosionSize, this.explosionSize), this.expandSmooth * UnityEngine.Time.deltaTime);
			float f = UnityEngine.Random.value;
			renderer.material.SetColor("_Color", (new UnityEngine.Color(1, f, f, renderer.material.GetColor("_Color").a - this.alphaFalloff * UnityEngine.Time.deltaTime)));
			if (!(renderer.material.GetColor("_Color").a > 0))
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
