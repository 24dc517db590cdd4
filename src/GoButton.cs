/*
 * Sets the go button bobbing and rocking, and starts the run through GameLogic.Go on click.
 */
using UnityEngine;
using Holoville.HOTween;

public class GoButton : MonoBehaviour
{
   
	GameLogic game;
	
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		
		// Endless yoyo: the parent rotates 4 degrees about z over 0.5 s and rises 10 units over 1
		// s, relative to its start.
		HOTween.To(transform.parent, 0.5f, new TweenParms()
           .Prop("rotation", new Vector3(0, 0, 4), true)
           .Loops(-1, LoopType.Yoyo)
           .Ease (EaseType.Linear));
		HOTween.To(transform.parent, 1f, new TweenParms()
           .Prop("localPosition", new Vector3(0, 10f, 0), true)
           .Loops(-1, LoopType.Yoyo)
           .Ease (EaseType.Linear));
	}
	
	void OnClick() {
		game.Go();
		
	}
}
