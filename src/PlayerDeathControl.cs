/*
 * Plays a death effect: for 2.5 seconds, bursts at random intervals of 0 to 0.5 s move a flash to
 * a random point within a unit sphere around (0,0,1) and shake the camera. Each burst shows the
 * flash for two frames, at scale 3 and then 2. Start also sets MusicControl.sidechainTarget to 0.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDeathControl : MonoBehaviour
{
	public Transform myFlash;
	Renderer myRenderer;
	float flashTimer;
	float explodeTimer;
	int  flashing;

	public virtual void Start()
	{
		MusicControl.sidechainTarget = 0;
		myRenderer = myFlash.renderer;
		myRenderer.enabled = false;
		flashTimer = Random.Range(0, 0.5f);
		// Counts the frames the flash stays visible; starting at 2 gives an immediate first burst.
		flashing = 2;
		myFlash.localPosition = new Vector3(0, 0, 1);
	}

	public virtual void Update()
	{
		if (!(explodeTimer >= 2.5f))
		{
			flashTimer -= Time.deltaTime;
			
			if (flashTimer < 0)
			{
				flashing = 2;
				myFlash.localPosition = new Vector3(0, 0, 1) + Random.insideUnitSphere;
				flashTimer = Random.Range(0, 0.5f);
			}
			
			explodeTimer += Time.deltaTime;
		}
		
		if (flashing > 0)
		{
			if (flashing == 2)
			{
				CameraControl.shake += Random.Range(1f, 3f);
				myFlash.localScale = new Vector3(3, 3, 3);
			}
			
			else if (flashing == 1)
				myFlash.localScale = new Vector3(2, 2, 2);
				
			myRenderer.enabled = true;
			flashing -= 1;
		}
		
		else
			myRenderer.enabled = false;
	}
}
