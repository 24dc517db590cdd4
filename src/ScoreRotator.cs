/*
 * Animates the lives display. AddExtraLife rotates to the lives view, flashes "+1 up!", plays a
 * sound and adds a life 0.3 s later. AddExtraLifeBonus turns the remaining lives into points one
 * at a time and calls GameLogic.HighScoreAnim when none are left.
 */
using UnityEngine;
using System.Collections;

public class ScoreRotator : MonoBehaviour
{
    public ScoreFlashFollow3D scoreFlash3D;
    public AudioClip extraLifeSound;
    
    private GameLogic game;
		
	// Use this for initialization
	void Start ()
    {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    
    /// <summary>
    /// animate the addition of an extra life
    /// </summary>
    public void AddExtraLife()
    {
        // Looked up again on every call.
        iTweenEvent lifeEvent = iTweenEvent.GetEvent(gameObject, "rotateToLives");
        lifeEvent.Play();
        StartCoroutine(WaitThenAnimateExtraLife());
    }
    
    private IEnumerator WaitThenAnimateExtraLife()
    {
        yield return new WaitForSeconds(0.1f);
        // The flash and sound come 0.1 s after the rotation, and the life is added 0.2 s later.
        scoreFlash3D.Push ("   +1 up!");
        AudioSource.PlayClipAtPoint(extraLifeSound, Camera.main.transform.position);
        StartCoroutine(WaitThenAddLife());
    }
    
    private IEnumerator WaitThenAddLife()
    {
        yield return new WaitForSeconds(0.2f);
        game.addLife();
    }
    
    
    /// <summary>
    /// animate extra life bonus points
    /// </summary>
    public void AddExtraLifeBonus()
    {
        iTweenEvent lifeEvent = iTweenEvent.GetEvent(gameObject, "rotateToLives");
        lifeEvent.Play();
        StartCoroutine(WaitThenAnimateExtraLifeBonus());
    }
    
    private IEnumerator WaitThenAnimateExtraLifeBonus()
    {
        yield return new WaitForSeconds(1f);
        // The lives score is read here, before the life is removed.
        scoreFlash3D.Push ("+" + game.getScoreLives());
        AudioSource.PlayClipAtPoint(extraLifeSound, Camera.main.transform.position);
        StartCoroutine(WaitThenAddBonusPoints());
    }
    
    private IEnumerator WaitThenAddBonusPoints()
    {
        yield return new WaitForSeconds(0.2f);
        // One life out, one lives bonus into the final score. With 3 lives: three rounds of about
        // 1.2 s each, then HighScoreAnim.
        game.removeLife();
        game.AddToFinalScore(game.getScoreLives());
        // Repeats while lives remain, so at least one life is removed per call chain.
        if (game.getNumLivesRemaining() > 0)
        {
            StartCoroutine(WaitThenAnimateExtraLifeBonus());
        }
        else
        {
            game.HighScoreAnim();
        }
        
    }
}
