/*
 * Writes the current world and level into the child label, e.g. world 2, level 5 gives "2-5".
 */
using UnityEngine;

public class PauseMenuLevelText : MonoBehaviour
{

    private GameLogic game;
	
	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();
        if( !game ){ Debug.LogWarning ("Game Logic is not attached to PauseMenuLevelText: " + name); }
        
        GetComponentInChildren<UILabel>().text = game.world.ToString() + "-" + game.level.ToString();
	}
	
}
