/*
 * Opens the video-ad panel in place of the current panel and records that panel and button on
 * GameLogic. On a level-complete panel, the button stays hidden until enough levels are done.
 */
using UnityEngine;
using Holoville.HOTween;

public class FreeItemsButton : MonoBehaviour {

	public GameObject videoAdPanel;
	public GameObject panelToHide;
	GameLogic game;
	public bool levelCompletePanel;
	private const int numCompletionsPriorToShowing = 5; //num of levels completes priort to showing 
	
	// Use this for initialization
	void Start () {
		if (levelCompletePanel) {
				int numCompletions = PlayerPrefs.GetInt ("NumberOfLevelCompletions");
				// With fewer than 5 recorded completions, for example 3, the button deactivates
				// itself. Start still goes on to start its tweens.
				if (numCompletions < numCompletionsPriorToShowing) {
					gameObject.SetActive (false);
			}
		}
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		
		HOTween.To(transform, 0.5f, new TweenParms()
           .Prop("rotation", new Vector3(0, 0, 4), true)
           .Loops(-1, LoopType.Yoyo)
           .Ease (EaseType.Linear));
		HOTween.To(transform, 1f, new TweenParms()
           .Prop("localPosition", new Vector3(0, 5f, 0), true)
           .Loops(-1, LoopType.Yoyo)
           .Ease (EaseType.Linear));
	
	}
	
	void Update () {
	
	}
	
	void OnClick() {
		NGUITools.SetActive(videoAdPanel, true);
		GameObject vidAdPanel = GameObject.Find("Panel-VideoAd/Anchor/Offset");
		HOTween.To(vidAdPanel.transform, 1, game.showMenu);
		
		NGUITools.SetActive(panelToHide, false);
		
		// Recorded on GameLogic so the video-ad flow can bring back the hidden panel and button
		// afterwards.
		game.videoAdPreviousPanel = panelToHide;
		game.videoAdPreviousButton = gameObject;

	}

}
