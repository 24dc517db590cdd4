using UnityEngine;
using Holoville.HOTween;

public class ContinueGameButton : MonoBehaviour {

	int level;
	public GameObject loadingPanel;
	public GameObject buttonSprite;
	
	// Use this for initialization
	void OnEnable () {
		//What world are we on?
		//We need to construct a string which will addess the correct key in our
		//PlayerPrefs; which, if all goes as planned, will return the current level we
		//are on in this world.
		
		string keyTag = "World" + LevelMenuTracker.Instance.WorldMenu.ToString() + "CurrentLevel";
		
		// A missing key reads as 0, meaning this world has no saved progress yet.
		level = PlayerPrefs.GetInt(keyTag);
		
		
		if (level == 0)  //this is for the default state of the save file, which is 0
		{
			GetComponent<UIButton>().isEnabled = false;
			buttonSprite.SetActive(false);
		}
		else
		{
			GetComponent<UIButton>().isEnabled = true;
			buttonSprite.SetActive(true);
		}
	}
	
	void OnClick()
	{
		NGUITools.SetActive(loadingPanel,true);
		// All HOTween tweens are killed before the scene change so none keeps running on destroyed
		// objects.
		HOTween.Kill();
		LevelMenuTracker.Instance.StoryMode = true;
		LevelMenuTracker.Instance.Level = level;
		Application.LoadLevel("World");
	}
}
