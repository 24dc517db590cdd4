/*
 * Starts the draw button wobbling and bobbing in place. A click switches GameLogic into draw mode
 * and dismisses the hint arrow.
 */
using UnityEngine;
using Holoville.HOTween;

public class DrawButton : MonoBehaviour
{

   
	GameLogic game;
	
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		
		// Loops(-1) with Yoyo repeats forever back and forth. The parent rocks 4 degrees about z
		// over 0.5 s and rises 5 units over 1 s, both relative to where it starts.
		HOTween.To(transform.parent, 0.5f, new TweenParms()
	           .Prop("rotation", new Vector3(0, 0, 4), true)
	           .Loops(-1, LoopType.Yoyo)
	           .Ease (EaseType.Linear));
			HOTween.To(transform.parent, 1f, new TweenParms()
	           .Prop("localPosition", new Vector3(0, 5f, 0), true)
	           .Loops(-1, LoopType.Yoyo)
	           .Ease (EaseType.Linear));
	}
	
	void OnClick () {
		game.SwitchToDrawMode();
		// DrawButtonArrow listens for this notification and hides its arrow.
		NotificationCenter.DefaultCenter.PostNotification(this, "DeactivateDrawArrow");
		
	}
}
