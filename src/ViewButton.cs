/*
 * Switches the game to view mode on click. Start makes the parent wobble forever, with a 0.5 s
 * yoyo rotation of 4 on z and a 1 s yoyo rise of 5, both relative to the starting pose.
 */
using UnityEngine;
using Holoville.HOTween;

public class ViewButton : MonoBehaviour {

	GameLogic game; // reference to game logic object

	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		HOTween.To(transform.parent, .5f,
					new TweenParms().Prop("rotation", new Vector3(0,0,4),true)
					.Loops(-1, LoopType.Yoyo)
					.Ease(EaseType.Linear)
					);
		HOTween.To(transform.parent, 1f,
					new TweenParms().Prop("localPosition", new Vector3(0,5,0),true)
					.Loops(-1, LoopType.Yoyo)
					.Ease(EaseType.Linear) 
					);
	}

	void OnClick()
	{
		game.SwitchToViewMode();
	}
}
