/*
 * Opens the level panel for the world chosen in LevelMenuTracker with story mode off, hides the
 * panel holding this button, and pushes the new panel onto the shared PanelQueue so a back button
 * can return to it. The queue is looked up once in Start, and clicks still switch panels when no
 * queue component is there.
 */
using UnityEngine;
using System.Collections;

public class ArcadeButton : MonoBehaviour {

	public GameObject currentPanel;
	public GameObject world1LevelPanel;
	public GameObject world2LevelPanel;
	public GameObject world3LevelPanel;
	public GameObject world4LevelPanel;
	PanelQueue pQueue;
	
	// Use this for initialization
	void Start () {
		// Find PanelQueue tracker and query the next panel
		pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		if (!pQueue) {
			Debug.LogWarning("Panel Queue not found!");
		}
	}
	
	void OnClick()
	{
		// Make Open Panel
		LevelMenuTracker.Instance.StoryMode = false;
		// Only worlds 1 to 4 are handled; any other WorldMenu value changes nothing except
		// clearing the story-mode flag.
		switch (LevelMenuTracker.Instance.WorldMenu)
		{
			case 1:
				NGUITools.SetActive(world1LevelPanel,true);
				NGUITools.SetActive(currentPanel,false);
				if (pQueue) {
					pQueue.PushPanel(world1LevelPanel);
				}				
				break;
			case 2:
				NGUITools.SetActive(world2LevelPanel,true);
				NGUITools.SetActive(currentPanel,false);	
				if (pQueue) {
					pQueue.PushPanel(world2LevelPanel);
				}
				break;
			case 3:
				NGUITools.SetActive(world3LevelPanel,true);
				NGUITools.SetActive(currentPanel,false);	
				if (pQueue) {
					pQueue.PushPanel(world3LevelPanel);
				}
				break;
			case 4:
				NGUITools.SetActive(world4LevelPanel,true);
				NGUITools.SetActive(currentPanel,false);	
				if (pQueue) {
					pQueue.PushPanel(world4LevelPanel);
				}
				break;
		}
	}
}
