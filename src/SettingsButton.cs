/*
 * Toggles the settings menu by posting ShowSettingsMenu and HideSettingsMenu in turn; menuIsShown
 * starts false, so the first click shows it.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {

	bool menuIsShown;
	
	// Use this for initialization
	void Start () {
		menuIsShown = false;
	}
	
	void OnClick()
	{
		if (!menuIsShown)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowSettingsMenu");
			menuIsShown = true;
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "HideSettingsMenu");
			menuIsShown = false;
		}
	}
}
