using UnityEngine;

public class WorldHighScoreLabel : MonoBehaviour {

	public int world;
	UILabel scoreLabel;

	// Use this for initialization
	void Start () {
		scoreLabel = gameObject.GetComponent<UILabel>();
		// A world with no saved high score shows 0.
		scoreLabel.text = PlayerPrefs.GetInt("World" + world.ToString() + "HighScore").ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
