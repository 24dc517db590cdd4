/*
 * Counts a label up to GameLogic's finalScoreWithoutLivesBonus with a " pts." suffix. A count
 * starts only in story mode.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ScoreLabelFinalWorld : MonoBehaviour
{
    
    //reference to game state
    GameLogic game;
    
    UILabel scoreLabel;
    
    //current score
    int score;
    /// <summary>
    /// Stops a new count from starting while one is running.
    /// </summary>
    bool block;

    
    //permit scorer to count to current score
    public bool go = true;
    
    public float countSpeed = 0.5f;

    // Use this for initialization
    void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();
        if( !game ){ Debug.LogWarning ("Game Logic is not attached to Checkpoint: " + name); }
        
        //grab refefreneces
        scoreLabel = gameObject.GetComponent<UILabel> ();
    }
    
    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "FlashLevelScore");
    }
	
	
    // Update is called once per frame
    void Update ()
    {
        // block is set even when the story mode check below fails. In that case it stays set and
        // no later count starts.
        if( score != game.finalScoreWithoutLivesBonus  && !block && go){
            block = true;
            if(LevelMenuTracker.Instance.StoryMode)
            {
                GUIButtonCountTo(game.finalScoreWithoutLivesBonus, countSpeed);
            }
        }
    }
    
    /// <summary>Count GUIButton caption value to "target" (integer) in "duration" (seconds)</summary>
    void GUIButtonCountTo (int target, float duration) {
        StopCoroutine("CountTo");
        StartCoroutine(CountTo (target, duration));
    }

    /// <summary>
    /// Same lerp as the level score label, but it adds the " pts." suffix.
    /// </summary>
    private IEnumerator CountTo (int target, float duration) {
        int start = score;
        for (float timer = 0; timer < duration; timer += Time.deltaTime) {
            float progress = timer / duration;
            score = (int)Mathf.Lerp (start, target, progress);
            scoreLabel.text = score.ToString() + " pts.";
            yield return null;
        }
        score = target;
        scoreLabel.text = score.ToString() + " pts.";
        block = false;
    }
}
