using UnityEngine;

/// <summary>
/// Toggles the spike traps of its colour (None toggles the uncoloured ones) each time the dragon
/// rolls onto it.
/// </summary>
public class SpikeTrapSwitch : MonoBehaviour {
	public SpikeTrap.colorEnum color;

	void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.tag == "Player") {
			// The names match SpikeTrap's observers: ToggleSpikeTrap, ToggleSpikeTrapRed, ...
			string colorName = color == SpikeTrap.colorEnum.None ? "" : color.ToString();
			NotificationCenter.DefaultCenter.PostNotification(this, "ToggleSpikeTrap" + colorName);
		}
	}
}
