/*
 * A label that counts up to GameLogic's score whenever the two differ. The "block" flag lets only
 * one count run at a time, and "go" turns counting on or off through the "StartScoreCounting" and
 * "EndScoreCounting" notifications. "FlashLevelScore" pushes the value currently shown to the 3D
 * score flash in story mode.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ScoreLabelFinal : MonoBehaviour
{
    
    //reference to game state
    GameLogic game;
    
    UILabel scoreLabel;
    
    //reference to score flash 3d
    public ScoreFlashFollow3D scoreFlash3D;
    
    //current score
    int score;
    /// <summary>
    /// Set when a count starts and cleared when CountTo finishes. Until then, score changes are
    /// picked up only after the current count ends.
    /// </summary>
    bool block;

    
    //permit scorer to count to current score
    public bool go = true;
    
    /// <summary>
    /// Seconds for each count-up.
    /// </summary>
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
        NotificationCenter.DefaultCenter.AddObserver(this, "StartScoreCounting");
        NotificationCenter.DefaultCenter.AddObserver(this, "EndScoreCounting");
        NotificationCenter.DefaultCenter.AddObserver(this, "FlashLevelScore");
    }
	
	
	// Update is called once per frame
	void Update () {
	    // The check runs every frame, but block keeps it from starting more than one count.
	    if( score != game.getScore()  && !block && go){
	        block = true;
            GUIButtonCountTo(game.getScore(), countSpeed);
	    }
	}
    
    /// <summary>Count GUIButton caption value to "target" (integer) in "duration" (seconds)</summary>
    void GUIButtonCountTo (int target, float duration) {
        StopCoroutine("CountTo");
        StartCoroutine(CountTo (target, duration));
    }

    /// <summary>
    /// Lerps between the values on scaled time, e.g. 0 to 1000 over 0.5 s shows 500 at 0.25 s. The
    /// int cast truncates.
    /// </summary>
    private IEnumerator CountTo (int target, float duration) {
        int start = score;
        for (float timer = 0; timer < duration; timer += Time.deltaTime) {
            float progress = timer / duration;
            score = (int)Mathf.Lerp (start, target, progress);
            scoreLabel.text = score.ToString();
            yield return null;
        }
        // Sets the exact target, since the loop ends before progress reaches 1.
        score = target;
        scoreLabel.text = score.ToString();
        block = false;
    }
    
    public void StartScoreCounting()
    {
        go = true;
    }
    public void EndScoreCounting()
    {
        // Freezes the label at its current value until StartScoreCounting.
        go = false;
    }
    public void FlashLevelScore()
    {
        if(LevelMenuTracker.Instance.StoryMode)
        {
            // Flashes the number shown on the label, which may still be mid-count.
            scoreFlash3D.Push("+"+score.ToString());
        }
    }
}
