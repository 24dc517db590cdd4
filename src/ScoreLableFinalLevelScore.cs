using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ScoreLableFinalLevelScore : MonoBehaviour
{
    
    //reference to game state
    GameLogic game;
    
    UILabel scoreLabel;
    
    //current score
    int score;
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
        NotificationCenter.DefaultCenter.AddObserver(this, "StartScoreCounting");
    }
	
	
    // Update is called once per frame
    void Update ()
    {
        // This counts only after StartScoreCounting, if go has been set false in the inspector.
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

    private IEnumerator CountTo (int target, float duration) {
        int start = score;
        for (float timer = 0; timer < duration; timer += Time.deltaTime) {
            float progress = timer / duration;
            score = (int)Mathf.Lerp (start, target, progress);
            scoreLabel.text = score.ToString();
            yield return null;
        }
        score = target;
        scoreLabel.text = score.ToString();
        block = false;
    }
    
    public void StartScoreCounting()
    {
        go = true;
    }
}
