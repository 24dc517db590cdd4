/*
 * Closes the current menu panel and reopens an earlier one, taken either from the shared
 * PanelQueue or from the fixed previousPanel field. Inspector flags add work to each click:
 * showing the platform's settings panel, showing the shop, or resuming a paused game through the
 * OnResumeGame notification. Start looks up the PauseController and the queue only when their
 * flags are set, so those references stay empty otherwise.
 */
using UnityEngine;
using System.Collections;
using EleckTek;

public class BackButton : MonoBehaviour {

	public bool activateSettingsMenu = false;
	public bool activateShopMenu = false;
	public bool unpause = false;
	public bool usePanelQueue = false;
	PanelQueue pQueue;
	
	public GameObject currentPanel;
	public GameObject previousPanel;
	
	public GameObject settingsPanelIos;
	public GameObject settingsPanelAndroid;
	
	public GameObject shopPanel;
	
	public PauseController pauseController;
	
	// Use this for initialization
	void Start () {
		if (unpause)
		{
		pauseController = GameObject.FindGameObjectWithTag("PauseController").GetComponent<PauseController>();
			if (!pauseController)
			{
				Debug.LogWarning("Cannot find Pause Controller: "+name);
			}			
		}
		
		if (usePanelQueue)
		{
			// Find PanelQueue tracker and query the next panel
			pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
			if (!pQueue) {
				Debug.LogWarning("Panel Queue not found!");
			}			
		}		
	}
	
	void OnClick()
	{
		if (activateSettingsMenu)
		{
			// Only the listed iOS devices and Android get a settings panel; on any other platform
			// this flag shows nothing.
			if (Platforms.platform == Platform.iPad ||
			    Platforms.platform == Platform.iPadRetina || 
			    Platforms.platform == Platform.iPhone ||
			    Platforms.platform == Platform.iPhone5 ||
			    Platforms.platform == Platform.iPhoneRetina) {
				NGUITools.SetActive(settingsPanelIos,true);
			} else if (Platforms.platform == Platform.Android) {
				NGUITools.SetActive(settingsPanelAndroid,true);
			}
		}
		
		if (activateShopMenu)
		{
			NGUITools.SetActive(shopPanel,true);
		}
		
		if (unpause)
		{
			// Reset PauseController for next use
			pauseController.activatePause = false;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnResumeGame");
		}
		
		if (usePanelQueue)
		{
			//Activate the previous panel... 
			pQueue.PopPanel();
			// The pop runs before the peek, so the panel reactivated is whatever the queue holds
			// once the current entry is removed; this relies on each panel having been pushed on
			// entry.
			NGUITools.SetActive(pQueue.PeekPanel(), true);
			//...and deactivate the current panel.
			NGUITools.SetActive(currentPanel, false);			
		} else {
			NGUITools.SetActive(previousPanel,true);
			NGUITools.SetActive(currentPanel, false);	
		}
	}
	
	/// <summary>
	/// Public entry point so other scripts or UI events can run the same back behaviour as a click.
	/// </summary>
	public void OnClickPublic()
	{
		OnClick();
	}
}
