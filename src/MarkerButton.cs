/*
 * Manages the marker power-up, which can be used once per level. The stored count in PlayerPrefs
 * is lowered only when the MarkerUsed notification arrives. A click only lowers the shown label
 * and starts marker path drawing. It also sends DisableXMark so the X-mark button cannot be used
 * at the same time.
 */
using UnityEngine;

public class MarkerButton : MonoBehaviour
{
	GameLogic game;
	/// <summary>
	/// Once set by MarkerUsed, the button is never enabled again in this level, whatever the count.
	/// </summary>
	bool markerUsedThisLevel = false;
	/// <summary>
	/// Cleared while a marker path is being drawn, so Update does not replace the lowered label
	/// with the still-unchanged stored count.
	/// </summary>
	bool updateEnabled = true;
	
	public bool disableClick;
	public GameObject particleEffectPrefab;

	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "MarkerUsed");
		NotificationCenter.DefaultCenter.AddObserver(this, "CancelMarker");
		NotificationCenter.DefaultCenter.AddObserver(this, "DisableMarker");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnableMarker");
	}

	void Start ()
	{
		game = GameObject.FindGameObjectWithTag ("GameLogic").GetComponent<GameLogic> ();
		markerUsedThisLevel = false;
		int num = PlayerPrefs.GetInt ("NumberOfMarkers");
		GetComponentInChildren<UILabel> ().text = num.ToString ();
		if (num <= 0) {
			DisableMarker ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (updateEnabled) {
			int num = PlayerPrefs.GetInt ("NumberOfMarkers");
			GetComponentInChildren<UILabel> ().text = num.ToString ();
			// Only enables; the button re-enables by itself when markers arrive, such as from a
			// redeemed offer, unless one was already used this level.
			if (num > 0 && markerUsedThisLevel == false && GetComponent<UIButton>().isEnabled == false) {
				EnableMarker ();
			} 
		}
	}
	
	void OnClick() {

		if(!disableClick){
			int num = PlayerPrefs.GetInt ("NumberOfMarkers");
			// The enabled check also guards clicks sent while the button is disabled.
			if (num > 0 && GetComponent<UIButton>().isEnabled == true) {
				game.ShowMarkerHelp ();
				updateEnabled = false;
				game.EnableMarkerPathDrawing ();
				game.StartMarkerPathDrawing ();
			
				// Only the label drops here; the stored count stays the same until MarkerUsed
				// confirms the marker was placed.
				num--;
				GetComponentInChildren<UILabel> ().text = num.ToString ();
				DisableMarker ();
				NotificationCenter.DefaultCenter.PostNotification (this, "DisableXMark");
			}
		}
	}
	
	void MarkerUsed() {	
		int num = PlayerPrefs.GetInt ("NumberOfMarkers");
		num--;
		// This is where the stored count actually drops by one; setting both flags then lets
		// Update refresh the label and keeps the button off for the rest of the level.
		PlayerPrefs.SetInt ("NumberOfMarkers", PlayerPrefs.GetInt ("NumberOfMarkers") - 1);
		markerUsedThisLevel = true;
		updateEnabled = true;
	}
	
	/// <summary>
	/// Cancelling turns polling back on and re-enables the button. The stored count was never
	/// lowered, so nothing is given back to PlayerPrefs.
	/// </summary>
	void CancelMarker() {

		int num = PlayerPrefs.GetInt ("NumberOfMarkers");
		updateEnabled = true;
		num++;
		GetComponentInChildren<UILabel> ().text = num.ToString ();
		EnableMarker ();
	}
	
	/// <summary>
	/// The label and PlayerPrefs both gain numToAdd. The button is enabled only if no marker has
	/// been used this level.
	/// </summary>
	public void AddMarker(int numToAdd){
		int num = PlayerPrefs.GetInt ("NumberOfMarkers");
		num += numToAdd;
		GetComponentInChildren<UILabel> ().text = num.ToString ();
		PlayerPrefs.SetInt ("NumberOfMarkers", PlayerPrefs.GetInt ("NumberOfMarkers") + numToAdd);
		
		if (num > 0 && markerUsedThisLevel == false) {
				EnableMarker();
		}
	}
	
	void DisableMarker () {
		GetComponent<UIButton>().isEnabled = false;
	}
	
	/// <summary>
	/// Guarded by the same two rules as Update, so outside callers cannot enable it after a use or
	/// with zero markers.
	/// </summary>
	void EnableMarker () {
		int num = PlayerPrefs.GetInt ("NumberOfMarkers");
		if (markerUsedThisLevel == false && num > 0) {
			GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// Each call creates a new effect parented to the button.
	/// </summary>
	public void PlayParticleEffect(){ //called from other scripts
		GameObject go = (GameObject)Instantiate(particleEffectPrefab, transform.position, Quaternion.identity);
		go.transform.parent = transform;
		go.GetComponent<ParticleSystem>().Play();
	}
}
