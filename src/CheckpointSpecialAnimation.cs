/*
 * On the EnterGoMode notification, waits half a second and then cross-fades this object's
 * Animation to the CheckpointRotate clip.
 */
using UnityEngine;
using System.Collections;
 
public class CheckpointSpecialAnimation : MonoBehaviour {
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterGoMode");
    }
 
	void EnterGoMode () {
        StartCoroutine(WaitThenAnimate());
    }
 
    IEnumerator WaitThenAnimate() {
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animation>().CrossFade("CheckpointRotate");
    }
}
