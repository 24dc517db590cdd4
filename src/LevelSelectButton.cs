/*
 * Leaves the level and loads the demo or full main menu. It shows a loading panel first and
 * switches the music if a music player exists.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelSelectButton : MonoBehaviour
{
	public GameObject loadingPanel;
	private PerpetualMusic music;
	
    // Use this for initialization
	void Start() {
		GameObject go = GameObject.Find("MusicPlayer");
		if(go){
			music = go.GetComponent<PerpetualMusic>();
		}
	}
	
	
		
	void OnClick() {
		if(music){
			music.SwitchToDrawMusic(2f, 1f);
		}
		NGUITools.SetActive(loadingPanel, true);
		// All running tweens are killed before the load, including the endless button loops, so
		// none of them keep targeting objects that are being unloaded.
		HOTween.Kill();
		LevelMenuTracker.Instance.InGameScene = false;
		if(LevelMenuTracker.Instance.Demo){
			Application.LoadLevel("_Demo_MainMenu");
		}else{
			Application.LoadLevel("_MainMenu");	
		}
	}
	
	
}
