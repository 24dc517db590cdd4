/*
 * Plays a Unity Ads rewarded video and grants a random gift once the video finishes. Start caches
 * GameLogic and the four tool buttons by tag and name. The result callback adds the gift through
 * the matching button, spawns its pickup, plays its animation and locks the tool buttons. For
 * every result, it then restores the panel GameLogic recorded before the ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdDoneButton : MonoBehaviour {

	public GameObject videoAdPanel;
	GameLogic game;
	public GameObject pickupMarkerPrefab;
	public GameObject pickupXMarkPrefab;
	public GameObject pickupExtraLifePrefab;
	public AudioClip giftboxClip;
	XMarkButton xMarkButton;
	MarkerButton markerButton;
	ExtraLifeButton extraLifeButton;
	ToolboxButton toolButton;
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		xMarkButton = GameObject.Find("XMarkButton").GetComponent<XMarkButton>();
		markerButton = GameObject.Find("MarkerButton").GetComponent<MarkerButton>();
		extraLifeButton = GameObject.Find("XtraLifeButton").GetComponent<ExtraLifeButton>();
		toolButton = GameObject.Find("ToolButton").GetComponent<ToolboxButton>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		        // When no rewarded ad is ready, the click does nothing and the ad panel stays
		        // open.
		        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
        }
	}
	
	private void HandleShowResult (ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");

				// Range(0,10) yields 0 to 9, so 0–1 (20%) gives markers, 2–8 (70%) gives X marks
				// and 9 (10%) gives extra lives. Each grant is Random.Range(1,4), which is 1 to 3
				// items.
				int giftType = Random.Range(0,10);
				if (giftType < 2)
				{
					Instantiate(pickupMarkerPrefab, transform.position, Quaternion.identity);
					markerButton.AddMarker(Random.Range(1,4));
					game.AnimateMarkerGift();
				}
				else if (giftType < 9)
				{
					Instantiate(pickupXMarkPrefab, transform.position, Quaternion.identity);
					xMarkButton.AddXMarks(Random.Range(1,4));
					game.AnimateXMarkGift();
				}
				else
				{
					Instantiate(pickupExtraLifePrefab, transform.position, Quaternion.identity);
					extraLifeButton.AddExtraLives(Random.Range(1,4));
					game.AnimateExtraLifeGift();
				}

				// After a gift, all four tool buttons ignore clicks until their disableClick flag
				// is cleared elsewhere.
				markerButton.disableClick = true;
				xMarkButton.disableClick = true;
				extraLifeButton.disableClick = true;
				toolButton.disableClick = true;

				AudioSource.PlayClipAtPoint(giftboxClip, Camera.main.transform.position);
				PlayerPrefs.SetInt("NumberOfLevelCompletions",0);

                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }

		// Runs for finished, skipped and failed results alike.
		NGUITools.SetActive(videoAdPanel, false);
		NGUITools.SetActive(game.videoAdPreviousPanel, true);
		game.videoAdPreviousButton.SetActive(false);
    }
}
