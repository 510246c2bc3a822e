/// <summary>
/// Fireball that grows toward explosionSize and fades out, then destroys itself.
/// </summary>
[System.Serializable]
public class BombExplosionControl : UnityEngine.MonoBehaviour
{
	public float expandSmooth;
	
	public float explosionSize;
	
	public float alphaFalloff;
	
	public virtual void  Start()
	{
		((UnityEngine.Component)this).transform.localScale = UnityEngine.Vector3.zero;
	}
	
	public virtual void  Update()
	{
		if (!PlayerControl.teleporting && !GodControl.paused)
		{
			((UnityEngine.Component)this).transform.localScale = UnityEngine.Vector3.Lerp(((UnityEngine.Component)this).transform.localScale, new UnityEngine.Vector3(this.explosionSize, this.explosionSize, this.explosionSize), this.expandSmooth * UnityEngine.Time.deltaTime);
			float f;
			f = UnityEngine.Random.value;
			((UnityEngine.Component)this).renderer.material.SetColor("_Color", (new UnityEngine.Color(1, f, f, ((UnityEngine.Component)this).renderer.material.GetColor("_Color").a - this.alphaFalloff * UnityEngine.Time.deltaTime)));
			// Destroyed once alpha reaches zero; a zero alphaFalloff keeps it alive forever.
			if (!(((UnityEngine.Component)this).renderer.material.GetColor("_Color").a > 0))
			{
				UnityEngine.Object.Destroy(((UnityEngine.Component)this).gameObject);
			}
		}
	}
}
