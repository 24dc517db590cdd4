/*
 * Shows a hint arrow on request for two seconds. The arrow is hidden early if the draw button is
 * pressed first.
 */
using UnityEngine;
using System.Collections;

public class DrawButtonArrow : MonoBehaviour {

	public GameObject arrow;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowDrawButtonArrow");
		NotificationCenter.DefaultCenter.AddObserver(this, "DeactivateDrawArrow");
	}
	
	void ShowDrawButtonArrow () {
		arrow.SetActive(true);
		// The coroutine is started by name so that StopCoroutine with the same string can cancel
		// it; Unity stops only coroutines started by name this way.
		StartCoroutine("WaitThenDeactivateArrow");
	}
	
	IEnumerator WaitThenDeactivateArrow () {
		yield return new WaitForSeconds (2);
		arrow.SetActive(false);
	}
	
	void DeactivateDrawArrow () {
		StopCoroutine("WaitThenDeactivateArrow");
		arrow.SetActive(false);
	}
}
