/*
 * Fades a pause overlay widget in on "OnPauseGame" and out on "OnResumeGame", and turns its
 * button's collider on and off to match.
 */
using UnityEngine;
using System.Collections;

public class PauseBackground : MonoBehaviour
{
    public UIWidget widget;
    public GameObject button;
    public float fadeSpeed = 0.25f;

    private void Awake()
    {
        //listen to see when we should fade in/out the background
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnResumeGame");
    }
    
    public void DimBackground()
    {
        widget.alpha = 1;
    }

    // fade in pause background
    private void OnPauseGame()
    {
        StartCoroutine(FadeTo(1.0f, fadeSpeed));
        // The collider makes the overlay button clickable only while paused.
        button.GetComponent<BoxCollider>().enabled = true;
    }
    
    //fade out pause background
    private void OnResumeGame()
    {
        StartCoroutine(FadeTo(0.0f, fadeSpeed));
        button.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// The loop uses unscaledDeltaTime, so the fade keeps moving even when Time.timeScale is zero.
    /// </summary>
    private IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = widget.alpha;
        
        // t grows by frame time divided by aTime; at 60 fps with 0.25 s that is about 15 frames.
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime / aTime)
        {
            widget.alpha = Mathf.Lerp(alpha, aValue, t);
            yield return null;
        }
        // Snaps to the exact target, because the loop stops just short of t = 1.
        widget.alpha = aValue;
    }


}
