/*
 * Clicking the lives display in story mode plays the parent's "rotateToScore" iTween event; in
 * other modes the click does nothing.
 */
using UnityEngine;

public class LivesHolder : MonoBehaviour
{
    iTweenEvent showScore;

    // Use this for initialization
	void Start() {
		showScore = iTweenEvent.GetEvent(transform.parent.gameObject, "rotateToScore");
	}
	
	void OnClick() {
		if(LevelMenuTracker.Instance.StoryMode){
			showScore.Play();
		}
	}
	
}
