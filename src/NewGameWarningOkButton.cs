/*
 * Resets the chosen world's saved score and current level to 0, shows the loading panel, kills
 * every HOTween tween, and loads the World scene at level 1 in story mode.
 */
using UnityEngine;
using Holoville.HOTween;

public class NewGameWarningOkButton : MonoBehaviour {

	public GameObject loadingPanel;
	
	void OnClick () {
		PlayerPrefs.SetInt("World" + 
			LevelMenuTracker.Instance.WorldMenu.ToString() + 
			"CurrentScore",0);
		PlayerPrefs.SetInt("World" + 
			LevelMenuTracker.Instance.WorldMenu.ToString() + 
			"CurrentLevel",0);
		NGUITools.SetActive(loadingPanel,true);
		HOTween.Kill();
		LevelMenuTracker.Instance.StoryMode = true;
		LevelMenuTracker.Instance.Level = 1;
		Application.LoadLevel("World");
	}
}
