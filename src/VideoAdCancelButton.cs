using UnityEngine;

public class VideoAdCancelButton : MonoBehaviour
{
    public GameObject videoAdPanel;
    GameLogic game;
    
	
	// Use this for initialization
	void Start ()
    {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}
	
    void OnClick()
    {
        NGUITools.SetActive(videoAdPanel, false);
        // The panel that was showing before the video ad is read from GameLogic and brought back
        // after the ad panel is hidden.
        NGUITools.SetActive(game.videoAdPreviousPanel, true);
    }
}
