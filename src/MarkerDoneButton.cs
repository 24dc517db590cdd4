/*
 * Same wobble as the cancel button, but a click disables marker path drawing and then finishes the
 * path instead of cancelling it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MarkerDoneButton : MonoBehaviour
{
    GameLogic game;
	
	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();

        // Both tweens are relative and loop forever, so they start from whatever pose the parent
        // has.
        HOTween.To(transform.parent, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f,0f,4f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
        HOTween.To(transform.parent, 1f, new TweenParms().Prop("localPosition", new Vector3(0f,5f,0f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
    void OnClick()
    {
        game.DisableMarkerPathDrawing();
        game.FinishMarkerPathDrawing();
    }
}
