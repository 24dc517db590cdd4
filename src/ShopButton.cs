/*
 * Opens the shop from whichever menu is showing. It hides any assigned settings panels, the shop
 * button panel, and the panel on top of the shared PanelQueue, or panelToHide when the queue is
 * empty. It then shows the shop, pushes it so a back button can return, and hides the optional
 * progress object.
 */
using UnityEngine;
using System.Collections;

public class ShopButton : MonoBehaviour {

	public GameObject shopMenuPanel;
	public GameObject settingsPanelIos;
	public GameObject settingsPanelAndroid;
	public GameObject shopButtonPanel;
	public GameObject panelToHide;
	public GameObject progress;
	public GameObject errorPanel;
	PanelQueue pQueue;
	
	// Use this for initialization
	void Start () {
		// Find PanelQueue tracker and query the next panel
		pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		if (!pQueue) {
			Debug.LogWarning("Panel Queue not found!");
		}
	}
	
	void OnClick() {
		if (settingsPanelIos)
		{
			NGUITools.SetActive(settingsPanelIos,false);
		}
		if(settingsPanelAndroid)
		{
			NGUITools.SetActive(settingsPanelAndroid, false);
		}
		NGUITools.SetActive(shopButtonPanel, false);
		// This click uses pQueue without a presence check, so it requires the queue found in
		// Start.
		if (pQueue.HasElements())
		{
			NGUITools.SetActive(pQueue.PeekPanel(), false);
		}
		else
		{
			NGUITools.SetActive(panelToHide,false);
		}
		NGUITools.SetActive(shopMenuPanel,true);
		pQueue.PushPanel(shopMenuPanel);
		if (progress)
		{
			progress.SetActive(false);
		}
	}
}
