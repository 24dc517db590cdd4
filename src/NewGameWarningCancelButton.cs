/*
 * Hides the panel assigned as thisPanel when clicked.
 */
using UnityEngine;

public class NewGameWarningCancelButton : MonoBehaviour {

	public GameObject thisPanel;
	public GameObject loadingPanel;

	void OnClick () {
		NGUITools.SetActive(thisPanel,false);
	}
}
