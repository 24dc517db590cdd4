/*
 * Sets the fast-forward button bobbing and rocking in place, and forwards clicks to
 * GameLogic.FastForward.
 */
using UnityEngine;
using Holoville.HOTween;

public class FastForwardButton : MonoBehaviour
{
   
	GameLogic game;
	
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		
		// Endless yoyo loops: the parent rotates 4 degrees about z over 0.5 s and moves 10 units
		// up over 1 s, relative to its start.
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
		game.FastForward();
		
	}
}
