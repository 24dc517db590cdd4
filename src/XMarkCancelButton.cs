/*
 * Cancels placing an X mark by telling GameLogic to stop the X-mark movement and then cancel it.
 * Start caches GameLogic and starts the parent's endless yoyo wobble in rotation and position.
 */
using UnityEngine;
using Holoville.HOTween;

public class XMarkCancelButton : MonoBehaviour {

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
	
	void OnClick() {
		
		game.DisableXMarkMovement();
		game.CancelXMarkMovement();
	}
}
