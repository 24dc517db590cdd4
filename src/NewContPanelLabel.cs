using UnityEngine;

/// <summary>
/// Displays the current world number each time the label is enabled.
/// </summary>
public class NewContPanelLabel : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		gameObject.GetComponent<UILabel>().text = LevelMenuTracker.Instance.WorldMenu.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
