/*
 * Does the opposite of PauseButton: clears the pause flag, swaps the panels back and posts
 * "OnResumeGame", which fades the pause background out.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ResumeButton : MonoBehaviour
{
    public EleckTek.PauseController pauseController;
    public GameObject gamePanel;
    public GameObject panelToHide;
	
	// Use this for initialization
	void Start ()
    {
        // Overwrites any reference set in the Inspector with the one from the tagged object.
        pauseController = GameObject.FindGameObjectWithTag("PauseController").GetComponent<EleckTek.PauseController> ();
        if( !pauseController ){ Debug.LogWarning ("Cannot find Pause Controller: " + name); }
	}
    
    void OnClick ()
    {
        pauseController.activatePause = false;
        NGUITools.SetActive(gamePanel, true);
        NGUITools.SetActive(panelToHide, false);
        
        NotificationCenter.DefaultCenter.PostNotification(this, "OnResumeGame");
	}
	
    /// <summary>
    /// Public entry so other scripts can resume the same way a click does.
    /// </summary>
    public void OnClickPublic()
    {
        OnClick();
    }

}
