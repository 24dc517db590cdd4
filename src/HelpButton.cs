/*
 * Opens the help panel in place of the current one, and can also hide a progress object.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour {

	public GameObject helpPanel;
	public GameObject panelToHide;
	public bool hideProgress;
	public GameObject progress;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		NGUITools.SetActive(helpPanel, true);
		NGUITools.SetActive(panelToHide, false);
		// The progress object is hidden only when the flag is set and the object is assigned.
		if (hideProgress && progress) {
			progress.SetActive(false);
		}
	}
}
