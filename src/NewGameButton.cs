using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class NewGameButton : MonoBehaviour {

	public GameObject thisPanel;
	public GameObject loadingPanel;
	public GameObject warningPanel;
	public GameObject shopButtonPanel;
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
		//Does the user already have saved data for this world?
		
		if (PlayerPrefs.GetInt("World" + LevelMenuTracker.Instance.WorldMenu.ToString() + "CurrentLevel") > 1)
		{
			if (pQueue) {
				pQueue.PushPanel(warningPanel);
			}
			
			NGUITools.SetActive(warningPanel,true);
			NGUITools.SetActive(thisPanel,false);
			NGUITools.SetActive(shopButtonPanel,false);
		}
		else
		{
			NGUITools.SetActive(loadingPanel,true);
			HOTween.Kill();
			LevelMenuTracker.Instance.Level = 1;
			LevelMenuTracker.Instance.StoryMode = true;
			Application.LoadLevel("World");
		}
		
	}
}
