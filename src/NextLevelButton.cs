/*
 * Drives the end-of-level button. It waits for the star count-up to finish, then either moves to
 * the next level or, on a world's last level, ends the world. The star animation reports
 * completion through the "StarsDoneAnimating" notification. On a world's last level, story mode
 * hides the level panel, shows the final score panel after one second and starts the final score
 * animation half a second later. Other modes load a main menu scene.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class NextLevelButton : MonoBehaviour
{
    private GameLogic game;
    private int nextLevelNum;
    public GameObject loadingPanel;

    public GameObject finalScorePanel;
    /// <summary>
    /// Stays false until "StarsDoneAnimating" arrives, and a final-level click does nothing until
    /// then.
    /// </summary>
    private bool starAnimationComplete;
     
     private void Awake(){
         // Registering in Awake means the observer exists before any Start method can post the
         // notification.
         NotificationCenter.DefaultCenter.AddObserver(this, "StarsDoneAnimating");
     }

	
	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();
        // Cached once, e.g. level 3 gives 4, and handed to LevelMenuTracker before the world scene
        // loads.
        nextLevelNum = game.level + 1;
	}
	
    void OnClick()
    {
        if (game.isFinalLevelInWorld && starAnimationComplete)
        {
            if (LevelMenuTracker.Instance.StoryMode)
            {
                HOTween.To(GameObject.Find("Level Complete Panel Story/Anchor/Offset").transform, 1f, game.hideMenu);
                StartCoroutine(WaitThenShowFinalScorePanel());
            }
            else
            {
                NGUITools.SetActive(loadingPanel, true);
                // Kills every running tween before the scene changes.
                HOTween.Kill ();
                
                //load demo main menu
                if (LevelMenuTracker.Instance.Demo)
                {
                    Application.LoadLevel("_Demo_MainMenu");
                }
                else
                {
                    Application.LoadLevel("_MainMenu");
                }
            }
        }
        else if (!game.isFinalLevelInWorld)
        {
            NGUITools.SetActive(loadingPanel, true);
            HOTween.Kill ();
            // The reloaded world scene reads which level to play from this tracker.
            LevelMenuTracker.Instance.Level = nextLevelNum;
            
            //load demo world
            if (LevelMenuTracker.Instance.Demo)
            {
                Application.LoadLevel("_Demo_World");
            }
            else
            {
                Application.LoadLevel("World");
            }
        }
    }
    
    private void StarsDoneAnimating()
    {
        starAnimationComplete = true;   
    }
    private IEnumerator WaitThenShowFinalScorePanel()
    {
        yield return new WaitForSeconds(1f);
        
        NGUITools.SetActive(finalScorePanel, true);
        HOTween.To(GameObject.Find("Final Score Panel Story/Anchor/Offset").transform, 1f, game.showMenu);
        
        // Chained, so the score animation starts 1.5 seconds after the click in total.
        StartCoroutine(WaitThenAnimateFinalScore());
    }
    private IEnumerator WaitThenAnimateFinalScore()
    {
        yield return new WaitForSeconds(0.5f);
        game.FinalScoreAnim ();
    }
}
