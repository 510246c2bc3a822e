using UnityEngine;

[System.Serializable]
public class StoryColumnControl : MonoBehaviour {
	
	public blindGUIText storyName;
	public blindGUITexturedContainer storyWindow;
	public blindGUILayer rootLayer;
	public blindGUIButton[] myButtons;
	public float startTimer = 0.0f;
	
	private bool deleteMe = false;
	
	
	
	public void Start (){
		int i = 0;
		for (; i < myButtons.Length; i++)
		{
			myButtons[i].m_alpha = 0;
			if (myButtons[i].m_enabled) MenuControllerControl.AddButton(myButtons[i]);
		}
	}
	
	
	public void Update (){
	
		float wideScreenFactor = (Screen.width + 0.0000f) / (Screen.height + 0.000f) / 1.77777777f;
		if (wideScreenFactor > 1) wideScreenFactor = 1;
	
	
		int i;
		float t;
		///just liek our title sequence, change the duration of waaaay up for testing
		startTimer += Time.deltaTime / 0.6f;
		if (startTimer < 0) return;
		for (i = 0; i < myButtons.Length; i++)
		{
			// Each button lags the previous one by 0.5 timer units. At 1/0.6 units per second, the
			// buttons start 0.3 s apart and each slide lasts 0.6 s.
			t = startTimer - i*0.5f;
			if (t < 0) t = 0;
			if (t > 1) t = 1;
			
			t = 3*t*t - 2*t*t*t; ///pretty slides!
			
			myButtons[i].m_alpha = t;
			// Slides up 120 units into its row, with rows 140 apart, scaled as the window is on a
			// screen narrower than 16:9.
			myButtons[i].m_offset.y = (140*i + (t-1)*120) * wideScreenFactor;
			
		}
	}
}
