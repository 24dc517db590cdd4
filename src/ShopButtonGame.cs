/*
 * Opens the in-game shop. It can pause first through PauseButton, then shows the shop panel, hides
 * another panel and can hide a progress object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ShopButtonGame : MonoBehaviour
{
    public GameObject shopPanel;
    public GameObject errorPanel;
    public GameObject panelToHide;
    
    public bool hideProgress;
    public GameObject progress;
    
    public bool pause;
    public GameObject pauseButton;
	
	// Use this for initialization
	void Start ()
    {
	}
	
    void OnClick()
    {

        if (pause)
        {
            // Goes through OnClickPublic, so the pauseEnabled check on that button still applies.
            pauseButton.GetComponent<PauseButton>().OnClickPublic();
        }
        
        NGUITools.SetActive(shopPanel, true);
        NGUITools.SetActive(panelToHide, false);
        
        // Both the flag and a set reference are needed before the progress object is hidden.
        if (hideProgress && progress)
        {
            progress.SetActive(false);
        }
    }
}
