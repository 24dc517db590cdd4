/*
 * Restart button that reloads the current scene, switching to draw music first when a MusicPlayer
 * object exists. It removes itself in story mode.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class RestartButton : MonoBehaviour
{
    public GameObject loadingPanel;
    private PerpetualMusic music;
	
	// Use this for initialization
	void Start ()
    {
        if (LevelMenuTracker.Instance.StoryMode)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs.
            Destroy(gameObject);
        }
        
        
        GameObject musicPlayer = GameObject.Find("MusicPlayer");
        if (musicPlayer)
        {
            music = musicPlayer.GetComponent<PerpetualMusic>();
        }
    }
	
    void OnClick()
    {
        if (music)
        {
            // Skipped when no MusicPlayer was found in Start.
            music.SwitchToDrawMusic(2.0f, 1.0f);
        }
        
        NGUITools.SetActive(loadingPanel, true);
        HOTween.Kill();
        // Reloads whatever scene is open, so the same level restarts.
        Application.LoadLevel(Application.loadedLevelName);
    }
}
