/*
 * Plays the iTween event named showSettingsMenu or hideSettingsMenu on this object when the
 * matching notification arrives. The observers are added in Awake, so they are registered before
 * any Start runs.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour {

	void Awake() 
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowSettingsMenu"); 
		NotificationCenter.DefaultCenter.AddObserver(this, "HideSettingsMenu"); 		
	}
	
	void ShowSettingsMenu()
	{
		iTweenEvent settingsButtonEvent = iTweenEvent.GetEvent(this.gameObject, "showSettingsMenu");
		settingsButtonEvent.Play();
	}
	
	void HideSettingsMenu()
	{
		iTweenEvent settingsButtonEvent = iTweenEvent.GetEvent(this.gameObject, "hideSettingsMenu");
		settingsButtonEvent.Play();
	}
}
