/*
 * Shows GameLogic's remaining lives in this object's label. It refreshes once on the first frame
 * and again whenever UpdateLivesLabel is posted.
 */
using UnityEngine;

public class DrawNumLabel : MonoBehaviour {

	GameLogic game;
	UILabel livesLabel;
	bool doOnce = true;
	
	// Use this for initialization
	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateLivesLabel");
	}
	
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		
	}
	
	/// <summary>
	/// The first refresh waits until Update, after Start has found GameLogic; calling it in Awake
	/// would use a null reference.
	/// </summary>
	void Update () {
		if (doOnce) {
			UpdateLivesLabel();
			doOnce = false;
		}
	}
	
	void UpdateLivesLabel () {
		gameObject.GetComponent<UILabel>().text = game.getNumLivesRemaining().ToString();
	}
}
