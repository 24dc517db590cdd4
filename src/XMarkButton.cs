/*
 * Runs the X-mark tool button. Its label mirrors the NumberOfXMarks count in PlayerPrefs, and the
 * UIButton is enabled only while that count is positive. A click hands control to GameLogic to
 * place a mark and pauses the per-frame refresh. The saved count drops only when XMarkUsed
 * arrives, while CancelXMark restores the label and button.
 */
using UnityEngine;
using Holoville.HOTween;

public class XMarkButton : MonoBehaviour {

	bool updateEnabled = true;

	GameLogic game; // reference to game logic object
		
	public bool disableClick = false;

	public GameObject particleEffectPrefab;
	

	void Awake() 
	{
	    NotificationCenter.DefaultCenter.AddObserver(this, "XMarkUsed"); 
		NotificationCenter.DefaultCenter.AddObserver(this, "CancelXMark");
		NotificationCenter.DefaultCenter.AddObserver(this, "DisableXMark");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnableXMark");
	}
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();

		int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");
		GetComponentInChildren<UILabel>().text = numXMarks.ToString();

		if (numXMarks <= 0)
		{
			DisableXMark();
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Polling each frame keeps the label in step with changes made elsewhere; it pauses while
		// a mark is placed so the unsaved decrement on the label is not overwritten.
		if (updateEnabled)
		{
			int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");
			GetComponentInChildren<UILabel>().text = numXMarks.ToString();
			
			if (numXMarks > 0 && GetComponent<UIButton>().isEnabled == false)
			{
				EnableXMark();
			}
		}
	}
	
	void OnClick() {
		
		if (!disableClick)
		{		
			int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");		
			if (numXMarks > 0)
			{
				game.ShowXMarkHelp();
				updateEnabled = false;
				game.EnableXMarkMovement();
				game.StartXMarkMovement();
				
				// Only the label drops here. The saved count changes in XMarkUsed, so a cancel
				// shows the old count again.
				numXMarks--;
				GetComponentInChildren<UILabel>().text = numXMarks.ToString();
				DisableXMark();		
				NotificationCenter.DefaultCenter.PostNotification(this, "DisableMarker");
			}
		}
	}
	
	void XMarkUsed() {
		int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");		
		numXMarks--;
		// Checks the count left after this use: with 1 saved, 0 remain and the button stays
		// disabled.
		if (numXMarks > 0)
		{
			EnableXMark();
		}		
				
		PlayerPrefs.SetInt("NumberOfXMarks", PlayerPrefs.GetInt("NumberOfXMarks") - 1);
		
		updateEnabled = true;
	}
	
	void CancelXMark()
	{
		int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");
		updateEnabled = true;
		
		GetComponentInChildren<UILabel>().text = numXMarks.ToString();
		EnableXMark();		
	}
	
	public void AddXMarks(int numToAdd)
	{
		int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");
		numXMarks = numXMarks + numToAdd;
		GetComponentInChildren<UILabel>().text = numXMarks.ToString();
		
		PlayerPrefs.SetInt("NumberOfXMarks", PlayerPrefs.GetInt("NumberOfXMarks") + numToAdd);
		
		if (numXMarks > 0)
		{
			EnableXMark();
		}	
	}

	void DisableXMark()
	{
		GetComponent<UIButton>().isEnabled = false;
	}
	
	void EnableXMark()
	{
		int numXMarks = PlayerPrefs.GetInt("NumberOfXMarks");		
		if (numXMarks > 0)
		{
			GetComponent<UIButton>().isEnabled = true;
		}		
	}

	public void PlayParticleEffect()
	{
		GameObject clone = Instantiate(particleEffectPrefab, transform.position, Quaternion.identity) as GameObject;
		// Parenting the clone to the button makes the effect play at the button and move with it.
		clone.transform.parent = this.transform;
		clone.GetComponent<ParticleSystem>().Play();
	}
}
