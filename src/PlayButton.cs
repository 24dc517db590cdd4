using UnityEngine;
using System.Collections;

public class PlayButton : MonoBehaviour {

	public GameObject worldSelectPanel;
	public GameObject settingsPanelIos;
	public GameObject settingsPanelAndroid;
	public GameObject panelToHide;
	bool doOnce = true;
	PanelQueue pQueue;
	
	// Use this for initialization
	void Start () {
		// Find PanelQueue tracker and query the next panel
		pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		if (!pQueue) {
			Debug.LogWarning("Panel Queue not found!");
		}
	}
	
	/// <summary>
	/// The start panel is pushed in the first Update, after the queue has been found in Start, so
	/// it is always the bottom entry.
	/// </summary>
	void Update ()
	{
		//Make sure first panel is pushed to the panel queue.
		if (doOnce)
		{
			if (pQueue) {
				pQueue.PushPanel(panelToHide);
			}
			doOnce = false;
		}
	}
	
	void OnClick()
	{
		// Make Open Panel
		if (pQueue) {
			pQueue.PushPanel(worldSelectPanel);
		}
		NGUITools.SetActive(worldSelectPanel,true);
		// The settings panels may be left unassigned; each is hidden only if it is present.
		if (settingsPanelIos)
		{
			NGUITools.SetActive(settingsPanelIos,false);
		}
		if(settingsPanelAndroid)
		{
			NGUITools.SetActive(settingsPanelAndroid,false);
		}
		NGUITools.SetActive(panelToHide,false);
	}

}
