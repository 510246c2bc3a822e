/*
 * Animates a floating text popup: on the first Update after each enable it picks a random rise and
 * half-fades the text, then over about 1.3 seconds moves it, fades it and shifts its colour from
 * white toward black by two curves, and finally destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class BonusPopupControl : MonoBehaviour {
	public blindGUIText myText;
	public AnimationCurve alphaCurve;
	public AnimationCurve colorCurve;
	
	private float timer = 0;
	private float startPosition;
	private float popHeight;
	
	public void OnEnable() {
		doneLateEnable=false;
	}
	
	private bool doneLateEnable= false;
	public void LateEnable() {
		timer = 0;
		popHeight = Random.Range(50f, 130f);
		startPosition = myText.m_offset.y;
		myText.m_alpha =0.5f;
	}
	
	public void Update () {
		if (!doneLateEnable) {
			doneLateEnable=true;
			LateEnable();
		}
		
		timer += Time.deltaTime / 1.3f;
				
		if (timer <= 1) {
			float t = timer;
			// A square root makes the move fast at first: at timer 0.25 the text has already
			// covered half its rise.
			t = Mathf.Pow(t, 0.5f);
			
			myText.m_offset.y = startPosition - popHeight * t;
			myText.m_alpha = alphaCurve.Evaluate(timer);
			t = colorCurve.Evaluate(timer);
			myText.m_fontColor = Color.Lerp(Color.white, Color.black, t);
		} else {
			Destroy(this.gameObject);
		}
	}
}
