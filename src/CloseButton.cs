using UnityEngine;

/// <summary>
/// Only deactivates the assigned panel; no tween is played.
/// </summary>
public class CloseButton : MonoBehaviour
{

    public GameObject thisPanel;
	
    // Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	void OnClick() {
		
		NGUITools.SetActive(thisPanel, false);

	}
	
	
}
