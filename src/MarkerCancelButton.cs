/*
 * Two wobble tweens animate this cancel button's parent, and a click tells the shared GameLogic to
 * stop marker path drawing and then cancel the path.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class MarkerCancelButton : MonoBehaviour
{
    GameLogic game;
	
	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();

        // Relative, endlessly yoyoing tween: the parent tilts 4 degrees on z and back every half
        // second.
        HOTween.To(transform.parent, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f,0f,4f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
        HOTween.To(transform.parent, 1f, new TweenParms().Prop("localPosition", new Vector3(0f,5f,0f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
    void OnClick()
    {
        game.DisableMarkerPathDrawing();
        // Called only after drawing has been disabled on the same GameLogic.
        game.CancelMarkerPathDrawing();
    }
}
