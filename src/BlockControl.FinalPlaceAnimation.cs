using UnityEngine;

public partial class BlockControl : MonoBehaviour
{
	private int lastRestFrame = -10;

	private float landTimer;

	private Vector3 restScale;

	/// <summary>
	/// Called on every frame the graphic rests on the floor. A call that does not follow one on the
	/// frame before is a fresh landing: the graphic then swells a little and settles back to its
	/// own scale over landTime seconds.
	/// </summary>
	public virtual void FinalPlaceAnimation()
	{
		float landTime = 0.25f;
		if (lastRestFrame != Time.frameCount - 1)
		{
			landTimer = 0f;
			restScale = myGraphic.localScale;
		}
		lastRestFrame = Time.frameCount;
		if (landTimer >= landTime)
		{
			return;
		}
		landTimer += Time.deltaTime;
		if (landTimer >= landTime)
		{
			myGraphic.localScale = restScale;
			return;
		}
		myGraphic.localScale = restScale * (1f + 0.15f * Mathf.Sin(landTimer / landTime * Mathf.PI));
	}
}
