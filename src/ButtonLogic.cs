/*
 * Drives the in-game HUD buttons in answer to notifications about path drawing, entering go mode
 * and player death. Buttons slide in or out through GameLogic's shared tween parameters, and their
 * UIButton enabled state is switched along with them.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ButtonLogic : MonoBehaviour
{
	public GameObject playerResetButton;
	public GameObject fastForwardButton;

	public GameLogic game;
	
	// Use this for initialization
	void Start() {
       
		// Reset and fast-forward start disabled; EnterGoMode enables fast-forward later.
		playerResetButton.GetComponent<UIButton>().isEnabled = false;
		fastForwardButton.GetComponent<UIButton>().isEnabled = false;
		
		
	}
	
	void Awake() {
		// Observers are added in Awake, before any Start runs, so notifications posted early are
		// not missed. Each notification name matches a method below.
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterGoMode");
		NotificationCenter.DefaultCenter.AddObserver(this, "PathIsFinished");
		NotificationCenter.DefaultCenter.AddObserver(this, "MarkerPathIsFinished");
		NotificationCenter.DefaultCenter.AddObserver(this, "PathIsNotFinished");
		NotificationCenter.DefaultCenter.AddObserver(this, "PlayerDied");
	}
	
	/// <summary>
	/// On death, fast-forward is hidden and undone at once. The player reset waits 1.5 s so the
	/// hide tween can finish first.
	/// </summary>
	private void PlayerDied() {
		fastForwardButton.GetComponent<UIButton>().isEnabled = false;
		HOTween.To(fastForwardButton.transform, 0.5f, game.hideLargeFromBelow);
		StartCoroutine (WaitThenResetPlayer ());
		game.UndoFastForward();
		
	}

	IEnumerator WaitThenResetPlayer(){
		yield return new WaitForSeconds(1.5f);
		game.ResetPlayer();
	}


	void PathIsFinished() {
	
		GameObject goButton = GameObject.Find("GoButton");
		// Delay(0f) is set on the shared showFromBelow parameters before this tween, and
		// Delay(0.5f) right after. Whichever tween next uses showFromBelow therefore starts half a
		// second late.
		HOTween.To(goButton.transform, 0.5f, game.showFromBelow.Delay(0f));
		game.showFromBelow.Delay(0.5f);
		goButton.GetComponent<UIButton>().isEnabled = true;
		
	}
	
	void PathIsNotFinished() {
		GameObject goButton = GameObject.Find("GoButton");
		
		HOTween.To(goButton.transform, 0.5f, game.hideLargeFromBelow);
		goButton.GetComponent<UIButton>().isEnabled = false;
		
		GameObject vButton = GameObject.Find("ViewButton");
		vButton.GetComponent<UIButton>().isEnabled = true;
		HOTween.To(vButton.transform, 0.5f, game.showFromBelow);
		
		
	}

	void MarkerPathIsFinished() {
		
		GameObject marDoneButton = GameObject.Find("MarkerDoneButton");
		HOTween.To(marDoneButton.transform, 0.5f, game.showFromBelow);
		
		
		
	}
	
	/// <summary>
	/// Going into go mode hides every drawing control, the go, view, draw and tool buttons. The
	/// fast-forward button is the only control left shown.
	/// </summary>
	void EnterGoMode() {
		GameObject goButton = GameObject.Find("GoButton");
		HOTween.To(goButton.transform, 0.5f, game.hideLargeFromBelow);
		goButton.GetComponent<UIButton>().isEnabled = false;
		
		GameObject vButton = GameObject.Find("ViewButton");
		HOTween.To(vButton.transform, 0.5f, game.hideSmallFromBelow);
		
		GameObject drawButton = GameObject.Find("DrawButton");
		HOTween.To(drawButton.transform, 0.5f, game.hideSmallFromBelow);
		
		GameObject toolButton = GameObject.Find("ToolButton Anchor/Container/offset");
		HOTween.To(toolButton.transform, 0.5f, game.hideFromAbove);
		
		HOTween.To(fastForwardButton.transform, 0.5f, game.showFromBelow);
		fastForwardButton.GetComponent<UIButton>().isEnabled = true;
		
	}

}
