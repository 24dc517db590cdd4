using UnityEngine;

public class GameCenterButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the leaderboard through the GameCenterSingleton instance.
	/// </summary>
	void OnClick()
	{
	 	GameCenterSingleton.Instance.ShowLeaderboardUI();
	}
}
