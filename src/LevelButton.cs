/*
 * Draws one level's tile in the level menu and launches that level when clicked. Start reads the
 * world's saved progress and this level's star rating from PlayerPrefs, with keys built from the
 * LevelMenuTracker world and this level number. It then locks the tile or shows up to three stars.
 * OnClick either loads the scene or plays the locked sound.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelButton : MonoBehaviour {

	bool isLocked = false;
	public bool demo = false;
	public int level;
	public AudioClip unlockedAudioClip;
	public AudioClip lockedAudioClip;
	public GameObject loadingPanel;
	
	// Use this for initialization
	void Start () {

		// Zero is the default for an unassigned field; the lock test below treats levels as
		// numbered from 1.
		if (level == 0)
		{
			Debug.LogWarning("Level is missing vital information: "+name);
		}
		
		// Demo tiles read world 1's save keys, because the world index is forced before the keys
		// are built.
		if (demo) 
		{
			LevelMenuTracker.Instance.WorldMenu = 1;
		}

		string progressTag = "World" + LevelMenuTracker.Instance.WorldMenu.ToString() + "Progress";
		string starTag = "World" + LevelMenuTracker.Instance.WorldMenu.ToString() 
							+ "Level" + level.ToString() + "StarRating";

		
		
		int levelProgress  = PlayerPrefs.GetInt(progressTag);
		int starsForLevel = PlayerPrefs.GetInt(starTag);		
		int starsToDisplay = 0;
		
		//keep track of level unlocking here, we use star sprite as a level lock
		if (levelProgress < level - 1)
		{					
			// A level opens once progress reaches the previous level. With progress 3, level 4 is
			// open (3 < 3 is false) but level 5 is locked (3 < 4).
			transform.FindChild("Lock").gameObject.SetActive(true);
			isLocked = true;
		}
		
		//keep track of stars here
		if (!isLocked)
		{
			// Each star test compares the rating with the stars already lit, so a rating of 2
			// shows Star 1 and Star 2 and hides Star 3.
			if (starsForLevel > starsToDisplay)
			{
				transform.FindChild("Star 1").gameObject.SetActive(true);
				starsToDisplay = starsToDisplay + 1;
			}
			else
			{
				transform.FindChild("Star 1").gameObject.SetActive(false);
			}
			
			//activate star 2 if there are enough stars		
			if (starsForLevel > starsToDisplay)
			{
				transform.FindChild("Star 2").gameObject.SetActive(true);
				starsToDisplay = starsToDisplay + 1;
			}
			else
			{
				transform.FindChild("Star 2").gameObject.SetActive(false);
			}
			
			//activate star 3 if there are enough stars		
			if (starsForLevel > starsToDisplay)
			{
				transform.FindChild("Star 3").gameObject.SetActive(true);
				starsToDisplay = starsToDisplay + 1;
			}
			else
			{
				transform.FindChild("Star 3").gameObject.SetActive(false);
			}		
		}
	}
	
	void OnClick()
	{
		if (!isLocked)
		{
			NGUITools.PlaySound(unlockedAudioClip);
			
			NGUITools.SetActive(loadingPanel,true);
			HOTween.Kill();
			
			LevelMenuTracker.Instance.Level = level;
			LevelMenuTracker.Instance.InGameScene = true;
			// Demo clicks also reset the tracker to world 1, first level page and non-story mode
			// before loading the demo scene.
			if (demo)
			{
				LevelMenuTracker.Instance.Demo = true;
				LevelMenuTracker.Instance.LevelMenu = 1;
				LevelMenuTracker.Instance.StoryMode = false;
				LevelMenuTracker.Instance.WorldMenu = 1;
				Application.LoadLevel("_Demo_World");
			}
			else
			{
				Application.LoadLevel("World");
			}
		}
		else
		{
			NGUITools.PlaySound(lockedAudioClip);
		}
	}

}
