/*
 * On EnterGoMode, waits half a second, starts the animation chosen by isCheckpoint and isPie, then
 * queues Idle on this object's own Animation.
 */
using UnityEngine;
using System.Collections;
 
public class ConsumableSpecialAnimation : MonoBehaviour {
    public bool isPie = false;
    public bool isCheckpoint = false;
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterGoMode");
    }
 
	void EnterGoMode () {
        StartCoroutine(WaitThenAnimate());
    }
 
    IEnumerator WaitThenAnimate() {
        yield return new WaitForSeconds(0.5f);
        // isCheckpoint wins if both flags are set; the rotation runs on the grandparent, but this
        // object still needs its own Animation for the queued Idle.
        if (isCheckpoint) {
            // Get parent's parent's animation component
            transform.parent.transform.parent.GetComponent<Animation>().CrossFade("CheckpointRotate");
        } else if (isPie) {
            gameObject.GetComponent<Animation>().CrossFade("PieJump");
            // Get parent's animation component
            transform.parent.GetComponent<Animation>().CrossFade("PieRotate");
        } else {
            GetComponent<Animation>().CrossFade("JumpAndRotate");
        }
        // PlayQueued in its default mode waits for the clips already playing on this Animation to
        // finish before Idle starts.
        GetComponent<Animation>().PlayQueued("Idle");
    }
}
