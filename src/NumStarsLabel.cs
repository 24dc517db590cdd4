/*
 * Counts the earned stars into this label one at a time when "AnimateNumStars" is posted. Each
 * step waits, removes a star from the StarController, adds the star score to the game and, in
 * story mode, flashes it. When no stars are left, it posts "StarsDoneAnimating", which unblocks
 * NextLevelButton. Outside story mode it then starts GameLogic's star rating animation.
 */
using UnityEngine;
using System.Collections;

public class NumStarsLabel : MonoBehaviour
{
    private GameLogic game;
    private int numStars;
    private int tempStars;
    public ScoreFlashFollow3D scoreFlash3D;
    public AudioClip bonusPointSound;
    
    private StarController starControl;
    private bool animate = true;

    // Use this for initialization
    void Start()
    {
        //set group total
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        
        starControl = GameObject.Find("_StarController").GetComponent<StarController>();
    }
    
    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "AnimateNumStars");
    }
    private void AnimateNumStars()
    {
	    if(animate)
	    {
            // The count is read when the notification arrives. With zero stars the done
            // notification goes out at once.
            numStars = game.GetNumStars();
            
            if (numStars > 0)
            {
                StartCoroutine(WaitToPlayNextAnim());
            }
            else
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "StarsDoneAnimating");
                
                if (!LevelMenuTracker.Instance.StoryMode)
                {
                    game.AnimateStarRating();
                }
            }
        }
    }
    
    /// <summary>
    /// Each call is one step and restarts itself while stars remain, e.g. 3 stars give label values
    /// 1, 2, 3 over 1.5 s outside story mode.
    /// </summary>
    private IEnumerator WaitToPlayNextAnim()
    {
        if (LevelMenuTracker.Instance.StoryMode)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        // The counters move only when RemoveStar returns true, but the score is added either way.
        if (starControl.RemoveStar())
        {
            numStars -= 1;
            tempStars += 1;
        }
        
        GetComponent<UILabel>().text = tempStars.ToString();
        // The bonus is added on every step, so the total bonus is the star score times the number
        // of steps.
        game.addToScore(game.getScoreStars());
        
        if (LevelMenuTracker.Instance.StoryMode)
        {
            scoreFlash3D.Push("+"+game.getScoreStars().ToString());
        }
        
        if (numStars > 0)
        {
            StartCoroutine(WaitToPlayNextAnim());
        }
        else
        {
            //star animation done
            NotificationCenter.DefaultCenter.PostNotification(this, "StarsDoneAnimating");
            
            if (!LevelMenuTracker.Instance.StoryMode)
            {
                game.AnimateStarRating();
            }
        }
    }
    
}
