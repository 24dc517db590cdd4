using UnityEngine;

/// <summary>
/// Holds no behaviour beyond an empty Update called each frame.
/// </summary>
public class GameCenterInit : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
