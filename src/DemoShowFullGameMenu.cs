/*
 * Clicking this button in the demo swaps the arcade level-complete panel for the full-game panel.
 * The old panel tweens away with hideMenu, and the new one is activated and then tweened in with
 * showMenu.
 */
using UnityEngine;
using Holoville.HOTween;

public class DemoShowFullGameMenu : MonoBehaviour
{

    public GameObject FullGamePanel;
	GameLogic game;
	
	
	// Use this for initialization
	void Start () {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick() {
		
		GameObject thisPanel = GameObject.Find("Level Complete Panel Arcade/Anchor/Offset");
		HOTween.To(thisPanel.transform, 1, game.hideMenu);
		// The panel is activated before the Find that follows it, because GameObject.Find does not
		// return inactive objects.
		NGUITools.SetActive(FullGamePanel, true);
		GameObject nextPanel = GameObject.Find("Full Game Panel/Anchor/Offset");
		HOTween.To(nextPanel.transform, 1, game.showMenu);
		
	}
}
