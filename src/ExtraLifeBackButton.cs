/*
 * Closes the extra-life panel. The player is put back in if lives remain; otherwise the game-over
 * score panel and high-score check follow after a second.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ExtraLifeBackButton : MonoBehaviour {

	public GameObject currentPanel;
	public GameObject failedPanel;
	
	private GameLogic game;
	
	/// <summary>
	/// While set, clicks are ignored; it clears itself one second after being set.
	/// </summary>
	private bool block = false;

	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {	
		//just resume the game, or show gameover if game is over
		if(!block){
			block = true;
			StartCoroutine (WaitThenUnblock());

			// With no lives left, the failed panel opens one second later and the high-score
			// animation one second after that, about two seconds from the click.
			if(game.getNumLivesRemaining() > 0){
				game.ResetPlayer();
			}else{
				StartCoroutine (WaitThenShowFinalScorePanel());
			}
			GameObject thisPanel = GameObject.Find("Panel-ExtraLife/Anchor/Offset");
			HOTween.To(thisPanel.transform, 1, game.hideMenu);
		}
	}

	IEnumerator WaitThenUnblock () {
		yield return new WaitForSeconds (1);
		block = false;
	}

	IEnumerator WaitThenAnimateHighScore () {
		yield return new WaitForSeconds (1);
		game.HighScoreAnim ();
	}

	IEnumerator WaitThenShowFinalScorePanel () {
		yield return new WaitForSeconds (1);
		NGUITools.SetActive (failedPanel, true);
		HOTween.To (GameObject.Find ("Final Score Panel Game Over/Anchor/Offset").transform, 1f, game.showMenu);
		game.CheckHighScore();
		StartCoroutine(WaitThenAnimateHighScore());
	}

	/// <summary>
	/// ExtraLifeButton calls this when it closes the panel itself, so a click reaching this button
	/// right after does nothing.
	/// </summary>
	public void Block(){
		block = true;
		StartCoroutine (WaitThenUnblock());
	}
}
