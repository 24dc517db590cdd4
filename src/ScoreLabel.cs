using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ScoreLabel : MonoBehaviour
{
    
    //reference to game state
    GameLogic game;
    
    UILabel scoreLabel;
    
    //current score
    int score;
    int currentScore;
    bool block;

    // Countup duration (in seconds)
    public float duration = 0.5f;    
    
    //permit scorer to count to current score
    public bool go = true;

	// Use this for initialization
	void Start ()
    {	
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic> ();
        if( !game ){ Debug.LogWarning ("Game Logic is not attached to Checkpoint: " + name); }
        
        //grab refefreneces
        scoreLabel = gameObject.GetComponent<UILabel> ();
        
        // This is the running world score saved from earlier levels; the label shows it plus this
        // level's score.
        currentScore = PlayerPrefs.GetInt("World" + game.world.ToString() +"CurrentScore");

        //start score
        score = currentScore;
        
        scoreLabel.text = currentScore.ToString ();
	}
    
    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "StartScoreLabelCounting");
    }
	
	// Update is called once per frame
	void Update () {
	    // block allows only one count-up at a time; a target that changes mid-count is picked up
	    // on the next Update after CountTo ends.
	    if( score != game.getScore () + currentScore && !block && go ){
            block = true;
            GUIButtonCountTo(game.getScore () + currentScore);
	    }
	}
    
        /// <summary>Count GUIButton caption value to "target" (integer) in "duration" (seconds)</summary>
    void GUIButtonCountTo (int target) {
        // The coroutine is started by its string name so that StopCoroutine("CountTo") can
        // actually stop it.
        StopCoroutine("CountTo");
        StartCoroutine("CountTo", target);
    }

    private IEnumerator CountTo (int target) {
        int start = score;
        for (float timer = 0; timer < duration; timer += Time.deltaTime) {
            float progress = timer / duration;
            // This is a linear count over duration. Example: from 100 to 200 over 0.5s reads 150
            // at 0.25s. The cast truncates, so the last value is set after the loop.
            score = (int)Mathf.Lerp (start, target, progress);
            scoreLabel.text = score.ToString ();
            yield return null;
        }
        score = target;
        scoreLabel.text = score.ToString ();
        block = false;
    }
    
    public void StartScoreLabelCounting()
    {
        go = true;
    }
}
