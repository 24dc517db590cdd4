/*
 * Pause button: it finds the tagged PauseController and wobbles its parent, and a click sets the
 * pause flag, shows the pause panel and posts "OnPauseGame" for listeners such as PauseBackground.
 * ShopButtonGame triggers the same path through OnClickPublic.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class PauseButton : MonoBehaviour
{

    private EleckTek.PauseController pauseController;
    public GameObject pausePanel;
    public GameObject panelToHide;
    public bool pauseEnabled = true;
     
	// Use this for initialization
	void Start ()
    {
        pauseController = GameObject.FindGameObjectWithTag("PauseController").GetComponent<EleckTek.PauseController> ();
        // Logs a warning when the PauseController component can't be found on the tagged object.
        if( !pauseController ){ Debug.LogWarning ("Cannot find Pause Controller: " + name); }
        
        HOTween.To(transform.parent, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f,0f,4f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
        // Negative y, so the parent bobs downward, unlike the other buttons.
        HOTween.To(transform.parent, 1f, new TweenParms().Prop("localPosition", new Vector3(0f,-5f,0f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
	void OnClick ()
    {
        // When pauseEnabled is false the click does nothing: no flag, no panel, no notification.
        if (pauseEnabled)
        {
            pauseController.activatePause = true;
            NGUITools.SetActive(pausePanel, true);
            
            NotificationCenter.DefaultCenter.PostNotification(this, "OnPauseGame");
        }
	}
    
    private IEnumerator WaitThenDisablePanel()
    {
        yield return new WaitForSeconds(.5f);
        NGUITools.SetActive(panelToHide, false);
    }
    
    /// <summary>
    /// Public entry so other scripts can go through the same pauseEnabled check.
    /// </summary>
    public void OnClickPublic()
    {
        OnClick();
    }
    
}
