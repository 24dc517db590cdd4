using UnityEngine;

/// <summary>
/// Opens a help panel and saves that it was shown, so GameLogic shows each one once. The panel's
/// CloseButton closes it.
/// </summary>
public class PopUpHelpScreen : MonoBehaviour {
	public GameObject basicsPanel;
	public GameObject checkpointPanel;
	public GameObject xMarkPanel;
	public GameObject markerPanel;

	public void ShowHelpScreenBasics() {
		Show(basicsPanel, "PopUpHelpScreenBasicShown");
	}

	public void ShowHelpScreenCheckpoint() {
		Show(checkpointPanel, "PopUpHelpScreenCheckpointShown");
	}

	public void ShowHelpScreenXmark() {
		Show(xMarkPanel, "PopUpHelpScreenXMarkShown");
	}

	public void ShowHelpScreenMarker() {
		Show(markerPanel, "PopUpHelpScreenMarkerShown");
	}

	void Show(GameObject panel, string shownKey) {
		NGUITools.SetActive(panel, true);
		PlayerPrefs.SetInt(shownKey, 1);
	}
}
