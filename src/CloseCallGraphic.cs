/*
 * Shows a close-call graphic and plays a gasp while the player is inside one or more close-call
 * zones. numShows counts zones entered but not yet left, and the graphic hides when that count
 * returns to zero or when HideCloseCallGraphic forces it off.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
 
public class CloseCallGraphic : MonoBehaviour {
    public AudioClip gasp;
    private bool shown;
 
    private iTweenEvent showTweenEvent;
    private iTweenEvent hideTweenEvent;
    /// <summary>
    /// Goes up only when leaving the last zone hides the graphic; a forced hide does not add to it.
    /// </summary>
    private int NumCloseCalls;
    private int numShows;
    private int totalCloseCalls;
 
	// Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowCloseCallGraphic");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideCloseCallGraphic");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideCloseCallGraphicZone");
        showTweenEvent = iTweenEvent.GetEvent(gameObject, "ShowCloseCall");
        hideTweenEvent = iTweenEvent.GetEvent(gameObject, "HideCloseCall");
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        totalCloseCalls = PlayerPrefs.GetInt("TotalNumCloseCalls");
    }
 
    private void ShowCloseCallGraphic() {
        numShows++;
        if (!shown) {
            shown = true;
            showTweenEvent.Play();
            AudioSource.PlayClipAtPoint(gasp, Camera.main.transform.position);
        }
    }
 
    private void HideCloseCallGraphic() {
        if (shown) {
            numShows = 0;
            shown = false;
            hideTweenEvent.Play();
        }
    }
 
    private void HideCloseCallGraphicZone() {
        // Example: entering two overlapping zones gives numShows 2; leaving one gives 1 and the
        // graphic stays, and leaving the other gives 0 and it hides.
        numShows--;
        if (shown && numShows == 0) {
            shown = false;
            hideTweenEvent.Play();
            NumCloseCalls++;
        }
    }
}
