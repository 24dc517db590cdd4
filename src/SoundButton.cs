/*
 * Toggles game audio between muted (volume 0) and volume 0.25, storing the choice in the isMuted
 * PlayerPrefs key and showing the Mute child while muted.
 */
using UnityEngine;
using Holoville.HOTween;

public class SoundButton : MonoBehaviour {

	int isMuted;
	
	// Use this for initialization
	void Start () {
		isMuted = PlayerPrefs.GetInt("isMuted");
		if (isMuted==1) {
			GameObject mute = gameObject.transform.FindChild("Mute").gameObject;
			mute.SetActive(true);
			AudioListener.volume = 0f;
		}
		else{
			gameObject.transform.FindChild("Mute").gameObject.SetActive(false);
			AudioListener.volume = 0.25f;
		}

	}
	
	void OnClick()
	{
		if (isMuted==1) {
			gameObject.transform.FindChild("Mute").gameObject.SetActive(false);
			isMuted = 0;
			AudioListener.volume = 0.25f;			
		}
		else{
			gameObject.transform.FindChild("Mute").gameObject.SetActive(true);
			isMuted = 1;
			AudioListener.volume = 0f;
		}
		// Saving after each toggle lets Start in a later scene restore the same state.
		PlayerPrefs.SetInt("isMuted", isMuted);
	}
}
