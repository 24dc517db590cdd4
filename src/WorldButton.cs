/*
 * Shows one world's tile on the world-select panel: locked or coming-soon state, and collected
 * stars out of three per level, summed from PlayerPrefs. Clicking an open world makes it
 * LevelMenuTracker's current world, pushes its level menu onto the shared PanelQueue and swaps
 * panels. Otherwise a locked sound plays.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class WorldButton : MonoBehaviour {

	public int world;
	public int worldNumLevels;
	public GameObject worldMenuPanel;
	public GameObject currentPanel;
	public AudioClip lockedAudioClip;
	PanelQueue pQueue;
	bool isLocked = false;
	public bool comingSoon;
	
	// Use this for initialization
	void Start () {
		// Find PanelQueue tracker and query the next panel
		pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		if (!pQueue) {
			Debug.LogWarning("Panel Queue not found!");
		}
		
		int worldsUnlocked = PlayerPrefs.GetInt("WorldsUnlocked");
		
		// World 1 is always open, and world n needs WorldsUnlocked of at least n; with
		// WorldsUnlocked at 2, world 3 stays locked.
		if (world != 1 && worldsUnlocked < world)
		{
			transform.FindChild("lock").gameObject.SetActive(true);
			
			isLocked = true;
		}
		
		// Coming-soon shows the lock without setting isLocked, so OnClick checks comingSoon
		// separately.
		if (comingSoon)
		{
			transform.FindChild("lock").gameObject.SetActive(true);
			transform.FindChild("Coming Soon").gameObject.SetActive(true);
		}

		if (worldNumLevels == 0 || world == 0)
		{
			Debug.LogWarning("World Button not filled out properly");
		}	
		
		//check num stars
		int numStars = 0;
		for (int i = 0; i < worldNumLevels; i++)
		{
			int levelNum = i + 1;
			string starKeyTag = "World" + world.ToString() + "Level" + levelNum.ToString() + "StarRating";
			
			numStars = numStars + PlayerPrefs.GetInt(starKeyTag);
		}
		
		// Each level can give three stars, so a 10-level world shows totals such as 17/30.
		int numStarsPerWorld = worldNumLevels*3;
		
		transform.FindChild("Star_progress").GetComponent<UILabel>().text = numStars.ToString() + "/" + numStarsPerWorld.ToString();
	}
	
	void OnClick()
	{
		if (!isLocked && !comingSoon)
		{	
			// World which clicked this button will be the current world
			LevelMenuTracker.Instance.WorldMenu = world;
			if (pQueue) {
				pQueue.PushPanel(worldMenuPanel);
			}
			NGUITools.SetActive(worldMenuPanel,true);
			NGUITools.SetActive(currentPanel,false);
		}

		else
		{
			NGUITools.PlaySound(lockedAudioClip);
		}
	}	
}
