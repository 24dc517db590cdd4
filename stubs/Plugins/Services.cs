// Stand-ins for the services GoogleAnalytics, GameCenterSingleton (leaderboards) and GoogleIAB (Google Play
// billing): plain, offline; each call is written to the log. Billing answers unpaid: nothing is ever bought.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;
	static GoogleAnalytics() { Host.Resetting += () => instance = null; }

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("GoogleAnalytics: screen " + title); }
}

public class GameCenterSingleton
{
	public static readonly GameCenterSingleton Instance = new GameCenterSingleton();

	public void ShowLeaderboardUI() { Debug.Log("GameCenter: leaderboard shown"); }
}

public static class GoogleIAB
{
	public static void consumeProduct(string sku) { Debug.Log("GoogleIAB: consume " + sku + ": not owned"); }
	public static void purchaseProduct(string sku) { Debug.Log("GoogleIAB: purchase " + sku + " failed: unpaid"); }
}
