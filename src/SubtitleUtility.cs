/*
 * Editor tool for timing subtitles against an audio clip, with positions measured in samples. Each
 * Subtitle gets a TrackMark object placed by ApplyPosition. Clicking a mark on layer 8 selects and
 * raises it; the arrow keys then move that mark instead of seeking, Delete removes it, M adds one
 * at the playhead and E logs every entry. The subtitles list is re-sorted by position after each
 * change, because OnGUI walks subIndex through that order to find the line to show and edit.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SubtitleUtility : MonoBehaviour {
	public GameObject trackMarkPrefab;
	public AudioSource audioSource;
	public Transform scrubber;
	public List<Subtitle> subtitles;
	public GUIStyle subtitleStyle;
	[System.NonSerialized]
	public static SubtitleUtility myScript;
	/// <summary>
	/// -1 means no subtitle is current; OnGUI keeps it at the last entry whose position is at or
	/// before the playhead.
	/// </summary>
	int subIndex = -1;
	TrackMark selectedTrack;
	List<TrackMark> trackMarks;

	/// <summary>
	/// Ascending by sample position; equal positions return 0, so List.Sort may leave them in
	/// either order.
	/// </summary>
	public int SortSubtitles(Subtitle a, Subtitle b) {
		if (a.position > b.position) return 1;
		else if (a.position < b.position) return -1;
		else return 0;
	}

	/// <summary>
	/// Logs the entries as position,text joined by "|", for example 100,Hi|5000,Bye; an empty list
	/// logs an empty string.
	/// </summary>
	public void Export() {
		int i;
		string result = string.Empty;
		for (i=0; i<subtitles.Count; i++) {
			result += subtitles[i].position + "," + subtitles[i].text;
			if (i<subtitles.Count-1) result += "|";
		}
		Debug.Log (result);
	}

	public void Start () {
		myScript = this;
		trackMarks = new List<TrackMark>();
		// Builds one mark per subtitle at startup, each spawned at z -0.2 before ApplyPosition
		// runs.
		for (int i=0; i<subtitles.Count; i++) {
			TrackMark track = new TrackMark();
			track.subtitle = subtitles[i];
			track.transform = ((GameObject)Instantiate(trackMarkPrefab,new Vector3(0,0,-0.2f),Quaternion.identity)).transform;
			track.ApplyPosition();
			trackMarks.Add(track);
		}
	}
	
	public void Update () {
		if (Input.GetKeyDown(KeyCode.Space)) {
			if (!audioSource.isPlaying) audioSource.Play();
			else audioSource.Pause();
		}
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			Ray _ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			RaycastHit hit = new RaycastHit();
			// Mask 256 admits layer 8 only, within 50 units; a click that hits nothing clears the
			// selection.
			if (Physics.Raycast(_ray,out hit,50,256)) {
				for (int i=0; i<trackMarks.Count; i++) {
					if (trackMarks[i].transform == hit.transform) {
						// The previous mark is lowered back to y 0 before the new one is raised to
						// 0.5, so only the selected mark stands raised.
						if (selectedTrack != null) {
							Vector3 oldPos = selectedTrack.transform.position;
							oldPos.y = 0;
							selectedTrack.transform.position = oldPos;
						}
						selectedTrack = trackMarks[i];
						Vector3 newPos = selectedTrack.transform.position;
						newPos.y = 0.5f;
						selectedTrack.transform.position = newPos;
					}
				}
			} else {
				if (selectedTrack != null) {
					Vector3 oldPos = selectedTrack.transform.position;
					oldPos.y = 0;
					selectedTrack.transform.position = oldPos;
				}
				selectedTrack = null;
			}
		}
		if (selectedTrack == null) {
			if (!Input.GetKey(KeyCode.LeftShift)) {
				if (Input.GetKey(KeyCode.LeftArrow)) {
					// Seeks at 200000 samples per second of holding; going past either end clamps
					// the playhead and stops playback.
					audioSource.timeSamples = (int)(audioSource.timeSamples - 200000 * Time.deltaTime);
					if (audioSource.timeSamples < 0) {
						audioSource.timeSamples = 0;
						audioSource.Stop();
					}
				}
				if (Input.GetKey(KeyCode.RightArrow)) {
					audioSource.timeSamples = (int)(audioSource.timeSamples + 200000 * Time.deltaTime);
					if (audioSource.timeSamples >= audioSource.clip.samples) {
						audioSource.timeSamples = audioSource.clip.samples-1;
						audioSource.Stop();
					}
				}
			} else {
				// With Left Shift held, one press jumps to the first or the last sample.
				if (Input.GetKeyDown(KeyCode.LeftArrow)) audioSource.timeSamples = 0;
				if (Input.GetKeyDown(KeyCode.RightArrow)) audioSource.timeSamples = audioSource.clip.samples-1;
			}
		} else {
			if (Input.GetKey(KeyCode.LeftArrow)) {
				// A selected mark moves at 50000 samples per second, kept within 0 to samples-1.
				// The list is re-sorted after a move.
				selectedTrack.subtitle.position = (int)(selectedTrack.subtitle.position - 50000 * Time.deltaTime);
				if (selectedTrack.subtitle.position < 0) selectedTrack.subtitle.position = 0;
				selectedTrack.ApplyPosition();
				subtitles.Sort(SortSubtitles);
			}
			if (Input.GetKey(KeyCode.RightArrow)) {
				selectedTrack.subtitle.position = (int)(selectedTrack.subtitle.position + 50000 * Time.deltaTime);
				if (selectedTrack.subtitle.position >= audioSource.clip.samples) selectedTrack.subtitle.position = audioSource.clip.samples-1;
				selectedTrack.ApplyPosition();
				subtitles.Sort(SortSubtitles);
			}
			// Removes the mark from both lists and destroys its object, so OnGUI clamps subIndex
			// on the next pass.
			if (Input.GetKeyDown(KeyCode.Delete)) {
				trackMarks.Remove(selectedTrack);
				subtitles.Remove(selectedTrack.subtitle);
				Destroy(selectedTrack.transform.gameObject);
				selectedTrack = null;
			}
		}
		if (Input.GetKeyDown(KeyCode.M)) {
			Subtitle newSub = new Subtitle();
			// The new subtitle starts at the playhead, with a random number as its text.
			newSub.position = audioSource.timeSamples;
			newSub.text = Random.Range(0,1000000)+string.Empty;
			TrackMark newTrack = new TrackMark();
			newTrack.subtitle = newSub;
			newTrack.transform = ((GameObject)Instantiate(trackMarkPrefab,new Vector3(0,0,-0.2f),Quaternion.identity)).transform;
			newTrack.ApplyPosition();
			subtitles.Add(newSub);
			trackMarks.Add(newTrack);
			subtitles.Sort(SortSubtitles);
		}
		if (Input.GetKeyDown(KeyCode.E)) Export();
		// Maps playback progress from 0 to 1 onto scrubber x from -10 to 10; halfway through the
		// clip gives 0.
		float dill = audioSource.timeSamples*1f/audioSource.clip.samples;
		float ding = Mathf.Lerp(-10f,10f,dill);
		Vector3 temp = scrubber.position;
		temp.x = ding;
		scrubber.position = temp;
	}

	public void OnGUI () {
		bool shouldContinue;
		// Keeps subIndex in range after deletions; with an empty list it becomes -1.
		if (subIndex >= subtitles.Count) subIndex = subtitles.Count-1;
		// Steps back while the playhead is before the current entry and forward while it has
		// reached the next one, repeating until neither applies, so a long seek can move several
		// entries in one pass.
		while (true) {
			shouldContinue = false;
			if (subIndex >= 0 && audioSource.timeSamples < subtitles[subIndex].position) {
				subIndex--;
				shouldContinue = true;
			}
			if (subIndex < subtitles.Count-1 && audioSource.timeSamples >= subtitles[subIndex+1].position) {
				subIndex++;
				shouldContinue = true;
			}
			if (!shouldContinue) {
				break;
			}
		}
		// Typing in the box writes straight into the current subtitle's text, shown across the
		// bottom eighth of the screen.
		if (subIndex != -1) subtitles[subIndex].text = GUI.TextField(new Rect(0,Screen.height*7f/8f,Screen.width,Screen.height/8f),subtitles[subIndex].text,subtitleStyle);
	}
}
