/*
 * Keeps one persistent component alive across scene loads that starts the Batch plugin and handles
 * its automatically redeemed offers. Start hooks the redeem handler, then sets the keys and starts
 * push and the plugin. Each redeemed offer shows its reward message in a popup, either the
 * main-menu popup queued on the PanelQueue or the in-game bonus panel. Each resource in the offer
 * then adds to a PlayerPrefs counter. In a game scene, a gift animation on GameLogic also plays
 * when the matching HUD button is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class BatchManager : Singleton<BatchManager> {

	public Batch.BatchPlugin BatchPlugin;
	/// <summary>
	/// Static reference to the first instance to reach Awake; it decides which copy survives scene
	/// loads.
	/// </summary>
	private static BatchManager bm;

	public AudioClip redeemSound;

	public GameObject mainMenuPanel;
	public GameObject mainMenuPopUp; //contains the popup for batch push messages we want to show for outside of game
	public GameObject gamePopUp; //contains the popup for batch push messages we want to show for in the game

	GameLogic game;
	PanelQueue pQueue;
	XMarkButton xMarkButton;
	MarkerButton markerButton;
	ExtraLifeButton extraLifeButton;

	// Use this for initialization
	void Awake () {

		// The first instance is kept through scene loads, and any later copy is destroyed at once,
		// so only one handler stays subscribed to redemptions.
		if(bm == null){
			DontDestroyOnLoad(this.gameObject);
			bm = this;
		}else if(bm != this){
			DestroyImmediate(this.gameObject);
		}
	
	}

	void Start(){
		
		Batch.Config BatchConfig = new Batch.Config ();
		// The handler is subscribed before StartPlugin, so offers delivered during startup are
		// caught.
		BatchPlugin.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;

		BatchConfig.IOSAPIKey = "YOUR_IOS_API_KEY"; //Put your iOS API key here
		BatchConfig.AndroidAPIKey = "YOUR_ANDROID_API_KEY"; //Put your Android API key here
		BatchPlugin.Push.GCMSenderID = "YOUR_GCM_SENDER_ID"; //Put your GCM SENDER ID here

		BatchPlugin.Push.Setup ();
		BatchPlugin.StartPlugin (BatchConfig);
		BatchPlugin.Push.RegisterForRemoteNotifications (); //iOS will give up if it's run to soon

	}

	void Update(){
	}

	void BatchRedeemAutomaticOffer(Batch.Offer offer){
		
		// The dictionary indexer throws if the offer carries no "reward_message" parameter.
		Dictionary<string,string> other = offer.AdditionalParameters;
		string rewardText = other["reward_message"];
		// Looked up again on every redemption because the in-game panel only exists in a game
		// scene; outside one, Find returns null.
		gamePopUp = GameObject.Find ("_Level_Basics/_HUD Menu/UI Camera/Panel-Bonus IAP Menu");

		// Outside a game scene, the main-menu popup replaces whatever panel is on top of the
		// queue. The current top panel is hidden and the popup is pushed, so the queue can step
		// back to it.
		if (!LevelMenuTracker.Instance.InGameScene && mainMenuPopUp != null) { //if in game, will be null
			pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
			if(pQueue){
				mainMenuPopUp.GetComponentsInChildren<UILabel>(true)[0].text = rewardText;
				NGUITools.SetActive(pQueue.PeekPanel(), false);
				pQueue.PushPanel(mainMenuPopUp);
				NGUITools.SetActive(mainMenuPopUp, true);
			}
		} else if (gamePopUp != null) {
			gamePopUp.GetComponentsInChildren<UILabel> () [0].text = rewardText;
			gamePopUp.SetActive(true);
		}

		// Each resource is matched by its exact reference string; references not listed here are
		// ignored. For example, an offer with XMARKS×3 and MARKERS×2 adds 3 X-marks and 2 markers.
		foreach (Batch.Resource r in offer.Resources) {
			string reference = r.Reference;
			int quantity = r.Quantity;
			if (reference.Equals ("BONUS_POWER_UP_PACK")) {
				BatchBonus();
			} else if (reference.Equals ("XMARKS")) {
				BatchXMarks(quantity);
			} else if(reference.Equals ("EXTRA_LIVES")){
				BatchExtraLives(quantity);
			} else if(reference.Equals ("MARKERS")){
				BatchMarkers(quantity);
			}
		}
	}

	/// <summary>
	/// The ContextMenu entry lets the whole redeem path be run from the Inspector with a fixed
	/// message and one bonus pack, without a real offer.
	/// </summary>
	[ContextMenu("Batch_TestRedeem")]
	void BatchTestRedeem(){
		
		string rewardText = "This is a test reward";
		gamePopUp = GameObject.Find ("_Level_Basics/_HUD Menu/UI Camera/Panel-Bonus IAP Menu");

		if (!LevelMenuTracker.Instance.InGameScene && mainMenuPopUp != null) { //if in game, will be null
			pQueue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
			if(pQueue){
				mainMenuPopUp.GetComponentsInChildren<UILabel>(true)[0].text = rewardText;
				NGUITools.SetActive(pQueue.PeekPanel(), false);
				pQueue.PushPanel(mainMenuPopUp);
				NGUITools.SetActive(mainMenuPopUp, true);
			}
		} else if (gamePopUp != null) {
			gamePopUp.GetComponentsInChildren<UILabel> () [0].text = rewardText;
			gamePopUp.SetActive(true);
		}

		string reference = "BONUS_POWER_UP_PACK";
		int quantity = 1;
		if (reference.Equals ("BONUS_POWER_UP_PACK")) {
			BatchBonus();
		} else if (reference.Equals ("XMARKS")) {
			BatchXMarks(quantity);
		} else if(reference.Equals ("EXTRA_LIVES")){
			BatchExtraLives(quantity);
		} else if(reference.Equals ("MARKERS")){
			BatchMarkers(quantity);
		}
		
	}

	/// <summary>
	/// The bonus pack adds fixed amounts, 20 markers, 30 X-marks and 15 extra lives, whatever
	/// quantity the offer gives.
	/// </summary>
	[ContextMenu("Batch_Bonus")]
	void BatchBonus(){
		PlayerPrefs.SetInt("NumberOfMarkers", PlayerPrefs.GetInt("NumberOfMarkers") + 20);
		PlayerPrefs.SetInt("NumberOfXMarks", PlayerPrefs.GetInt("NumberOfXMarks") + 30);
		PlayerPrefs.SetInt("NumberOfExtraLives", PlayerPrefs.GetInt("NumberOfExtraLives") + 15);
		AudioSource.PlayClipAtPoint(redeemSound, Camera.main.transform.position);

		// In a game scene, the combined gift animation plays only if all three HUD buttons and the
		// GameLogic object are found.
		if (LevelMenuTracker.Instance.InGameScene) {

			game = GameObject.FindGameObjectWithTag ("GameLogic").GetComponent<GameLogic> ();
			xMarkButton = GameObject.Find("XMarkButton")?.GetComponent<XMarkButton>();
			markerButton = GameObject.Find("MarkerButton")?.GetComponent<MarkerButton>();
			extraLifeButton = GameObject.Find("XtraLifeButton")?.GetComponent<ExtraLifeButton>();
			if(xMarkButton && markerButton && extraLifeButton && game){
				game.AnimateAllGifts();
			}
		}
	}

	[ContextMenu("Batch_Xmarks")]
	void BatchXMarks(int quant){
		// Redeemed X-marks go straight into PlayerPrefs; the X-mark button reads that count.
		PlayerPrefs.SetInt("NumberOfXMarks", PlayerPrefs.GetInt("NumberOfXMarks") + quant);
		AudioSource.PlayClipAtPoint(redeemSound, Camera.main.transform.position);

		if (LevelMenuTracker.Instance.InGameScene) {

			game = GameObject.FindGameObjectWithTag ("GameLogic").GetComponent<GameLogic> ();
			xMarkButton = GameObject.Find("XMarkButton")?.GetComponent<XMarkButton>();
			if(xMarkButton && game){
				game.AnimateXMarkGift();
			}	
		}

	}

	[ContextMenu("Batch_ExtraLives")]
	void BatchExtraLives(int quant){
		// Redeemed lives go straight into PlayerPrefs; ExtraLifeButton.Update polls this key and
		// shows the new count on the next frame.
		PlayerPrefs.SetInt("NumberOfExtraLives", PlayerPrefs.GetInt("NumberOfExtraLives") + quant);
		AudioSource.PlayClipAtPoint(redeemSound, Camera.main.transform.position);

		if (LevelMenuTracker.Instance.InGameScene) {

			game = GameObject.FindGameObjectWithTag ("GameLogic").GetComponent<GameLogic> ();
			extraLifeButton = GameObject.Find("XtraLifeButton")?.GetComponent<ExtraLifeButton>();
			if(extraLifeButton && game){
				game.AnimateExtraLifeGift();
			}
		}

	}

	[ContextMenu("Batch_Markers")]
	void BatchMarkers(int quant){
		// Redeemed markers go straight into PlayerPrefs; MarkerButton.Update picks up the count
		// while its update flag is set.
		PlayerPrefs.SetInt("NumberOfMarkers", PlayerPrefs.GetInt("NumberOfMarkers") + quant);
		AudioSource.PlayClipAtPoint(redeemSound, Camera.main.transform.position);

		if (LevelMenuTracker.Instance.InGameScene) {

			game = GameObject.FindGameObjectWithTag ("GameLogic").GetComponent<GameLogic> ();
			markerButton = GameObject.Find("MarkerButton")?.GetComponent<MarkerButton>();
			if(markerButton && game){
				game.AnimateMarkerGift();
			}
		}

	}



}
