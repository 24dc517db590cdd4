/*
 * Acts as a trigger volume: it posts ShowCloseCallGraphic when the player enters and
 * HideCloseCallGraphicZone when the player leaves, and ignores both while the player is dead or on
 * the finish.
 */
using UnityEngine;
 
public class CloseCallZone : MonoBehaviour {
    private GameLogic game;
    
	// Use this for initialization
	void Start () {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	}
    
	void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.tag == "Player" && !game.IsPlayerOnFinish() && !game.IsPlayerDead()) {            
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowCloseCallGraphic");
        }
    }
 
    void OnTriggerExit(Collider collision) {
        if (collision.gameObject.tag == "Player" && !game.IsPlayerOnFinish() && !game.IsPlayerDead()) {            
            NotificationCenter.DefaultCenter.PostNotification(this, "HideCloseCallGraphicZone");
        }
    }
 
    public void Hide() {
        // Hide parks the zone 30 units below play at x 0, z 15; Show returns it to y 0 at the same
        // spot.
        transform.position = new Vector3(0, -30, 15);
    }
 
    public void Show() {
        transform.position = new Vector3(0, 0, 15);
    }
}
