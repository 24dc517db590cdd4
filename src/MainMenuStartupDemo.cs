using UnityEngine;
using System.Collections;

/// <summary>
/// Opens the menu panels at startup according to the world the tracker reports, and records pushed
/// panels on the scene's panel stack.
/// </summary>
public class MainMenuStartupDemo : MonoBehaviour
{
	public GameObject mainMenuPanel;
	public GameObject settingsMenuAndroidPanel;
	public GameObject world1LevelPanel;
	public GameObject shopMenuButtonPanel;
	
	//PUZZLE STUFF
	PanelQueue pQueue;
	float page2Offset = 1000;
	float page3Offset = 2000;
	
	// Use this for initialization
	void Start ()
	{
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Main Menu");
		}
		
		LevelMenuTracker.Instance.Demo = true;
		// GameObject.Find returns null when "_PanelQueue" is absent, so GetComponent would throw
		// here before the warning below is reached.
		pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		if(!pQueue)
		{
			Debug.LogWarning("Panel Queue not found!");
		}
		
		//Here, we do stuff based on the world we are in right now
		
		if (LevelMenuTracker.Instance.WorldMenu > 0)
		{
			// Yes. Off we go to World 1.
			pQueue.PushPanel(mainMenuPanel);
			
			//Opens the shop menu
			NGUITools.SetActive(shopMenuButtonPanel, true);
			
			// Outside story mode the level panel goes on top of the main menu, so popping it
			// returns to the main menu.
			if (!LevelMenuTracker.Instance.StoryMode)
			{
				pQueue.PushPanel(world1LevelPanel);
				NGUITools.SetActive(world1LevelPanel, true);
			}
		}
		else
		{
			// No. Show the main menu directly.
			NGUITools.SetActive(mainMenuPanel, true);
			NGUITools.SetActive(settingsMenuAndroidPanel, true);
			
			//Opens the shop menu
			NGUITools.SetActive(shopMenuButtonPanel, true);
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
