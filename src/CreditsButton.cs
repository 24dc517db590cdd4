/*
 * On click, shows the credits panel and hides the main menu, shop button and settings panels; the
 * empty Start does nothing.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour {

	public GameObject creditsPanel;
	public GameObject mainMenuPanel;
	public GameObject shopButtonPanel;
	public GameObject settingsMenuPanel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick()
	{
		
		NGUITools.SetActive(creditsPanel,true);
		NGUITools.SetActive(mainMenuPanel,false);				
		NGUITools.SetActive(shopButtonPanel,false);
		NGUITools.SetActive(settingsMenuPanel,false);
	}
}
