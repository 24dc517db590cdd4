/*
 * A button that wobbles its parent and calls GameLogic.ResetPlayer when clicked.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ResetPlayerButton : MonoBehaviour
{
    GameLogic game;
	
	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();

        HOTween.To(transform.parent, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f,0f,4f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
        // A 10-unit relative bob, wider than on the marker buttons.
        HOTween.To(transform.parent, 1f, new TweenParms().Prop("localPosition", new Vector3(0f,10f,0f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
    void OnClick()
    {
        game.ResetPlayer();
    }
}
