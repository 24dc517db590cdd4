using UnityEngine;

namespace EleckTek {
	/// <summary>
	/// Game time stands still while activatePause is set (PauseButton sets it; ResumeButton and
	/// BackButton clear it).
	/// </summary>
	public class PauseController : MonoBehaviour {
		public bool activatePause;

		void Update() {
			Time.timeScale = activatePause ? 0f : 1f;
		}

		// Leaving the scene from the pause menu must not leave the next scene paused.
		void OnDestroy() {
			Time.timeScale = 1f;
		}
	}
}
