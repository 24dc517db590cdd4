/*
 * Drives the player dragon's animations, sounds, particle effects and visibility in response to
 * NotificationCenter messages registered in Awake. Four flags carry state between the handlers.
 * dead makes only the first spike, hole or exhaustion death play until ResetPlayer clears it.
 * popped tells ResetPlayer that spikes already hid the model. holeDeath lets PathComplete pin the
 * height. On reset the dragon shrinks over 0.4 seconds and, after a delay, reappears with an
 * effect and tweens back to the scale captured in Start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class DragonAnimation : MonoBehaviour
{
    /// <summary>
    /// Set by CurlInAndRoll so repeated calls do not restart the curl; cleared on any death or
    /// reset.
    /// </summary>
    private bool moving;
    private bool dead;
    /// <summary>
    /// True only after a spike death, which has already hidden the renderers and spawned the pop
    /// effect.
    /// </summary>
    private bool popped;
    private	bool holeDeath;
    public Animation animationTarget;
    public GameObject spikesPopParticle;
    public GameObject appearParticle;

    public AudioClip popSound;
	public AudioClip holeSound;
	public AudioClip tiredSound;
    public AudioClip appearSound;

    private StarController starControl;
	/// <summary>
	/// Captured in Start and used as the tween target when the dragon reappears after a reset.
	/// </summary>
	private	Vector3 startScale;
	GameLogic game;


	void Start()
    {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        if (!popSound)
        {
            Debug.LogWarning("No Pop Sound attached to Dragon Animation: " + name);
        }
		if (!holeSound)
        {
            Debug.LogWarning("Hole Sound is not attached to Hole: " + name);
        }
		if (!tiredSound)
        {
            Debug.LogWarning("Tired Sound is not attached to Hole: " + name);
        }
		if (!appearSound)
        {
            Debug.LogWarning("Appear Sound is not attached to Hole: " + name);
        }
		if (!animationTarget)
        {
            Debug.LogWarning("No Animation Target attached to Dragon Animation: " + name);
        }
        if (!spikesPopParticle)
        {
            Debug.LogWarning("No Pop Particle attached to Dragon Animation: " + name);
        }
        if (!appearParticle)
        {
            Debug.LogWarning("No Appear Particle attached to Dragon Animation: " + name);
        }
        moving = false;
        dead = false;
		holeDeath = false;
        popped = false;

        // GameObject.Find returns null when no object has this exact name, and the GetComponent
        // call then throws.
        starControl = GameObject.Find("_StarController").GetComponent<StarController>();

        animationTarget.CrossFade("panting_loop");
        // Read here, before any reset shrink, so the restore tween returns to the authored scale.
        startScale = transform.localScale;
	}


    private void Awake()
    {
        // Registered in Awake so the observers exist before other objects' Start methods post;
        // each name matches a private handler below.
        NotificationCenter.DefaultCenter.AddObserver(this, "PathComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "ObstacleSpikes");
        NotificationCenter.DefaultCenter.AddObserver(this, "ObstacleHole");
		NotificationCenter.DefaultCenter.AddObserver(this, "ObstacleExhausted");
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetPlayer");
    }


	/// <summary>
	/// CrossFade then PlayQueued makes rolling_loop start only once curling_in finishes.
	/// </summary>
	public void CurlInAndRoll()
	{
		if(!moving)
		{
			moving = true;
			animationTarget.CrossFade("curling_in");
			animationTarget.PlayQueued("rolling_loop");
		}
	}


	public float GetCurlInTime()
	{
		// Clip length divided by playback speed gives real seconds, e.g. length 0.5 at speed 2
		// gives 0.25.
		return animationTarget["curling_in"].length/animationTarget["curling_in"].speed;
	}


    //stops the dragon from floating when hole killed
    private void PathComplete()
    {
		if(holeDeath)
		{
	        // Keeps x and z and forces y to -0.5, only after a hole death.
	        Vector3 fixYPos = new Vector3(gameObject.transform.position.x, -0.5f, gameObject.transform.position.z);
	        gameObject.transform.position = fixYPos;
		}
    }


    private void ObstacleSpikes()
    {
        if (!dead)
        {
			// Clips are played at the camera position, so they are heard at full volume regardless
			// of where the dragon is.
			AudioSource.PlayClipAtPoint(popSound, Camera.main.transform.position);
            GameObject particleEffect = (GameObject)Instantiate(spikesPopParticle);
            particleEffect.transform.position = transform.position;
            particleEffect.SetActive(true);
            starControl.SetVisibility(false);

            //turn off mesh rendering
            gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
            gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

            moving = false;
            dead = true;
            // Lets ResetPlayer skip a second pop and use the shorter reappear delay.
            popped = true;
            Debug.Log("Player died of spikes");
        }
	}


	private void ObstacleHole()
	{
        if (!dead)
        {
			AudioSource.PlayClipAtPoint(holeSound, Camera.main.transform.position);

			PlayerStuckOnBack();

			moving = false;
			dead = true;
			// Checked by PathComplete when the path ends.
			holeDeath = true;

			Debug.Log("Player died of hole");
        }
	}


    private void ObstacleExhausted()
    {
        if (!dead)
        {
            AudioSource.PlayClipAtPoint(tiredSound, Camera.main.transform.position);
            PlayerExhausted();

            moving = false;
            dead = true;

            Debug.Log("Player died of exhaustion");
        }
    }


	public void PlayerFinishWin()
	{
		animationTarget.CrossFade("exhausted_in");
		animationTarget.PlayQueued("panting_loop");
        // The coroutine waits one second, then cross-fades into the victory dance, replacing the
        // queued panting loop.
        StartCoroutine(WaitThenPlayFinishAnim());	
	}

    private IEnumerator WaitThenPlayFinishAnim()
    {
        yield return new WaitForSeconds(1.0f);
        PlayFinishAnim();
    }

    private void PlayFinishAnim()
    {
        animationTarget.CrossFade("victory_dance_in");
        animationTarget.PlayQueued("victory_dance_loop");
    }


    public void PlayerExhausted()
    {
	    AudioSource.PlayClipAtPoint(tiredSound, Camera.main.transform.position);
		animationTarget.CrossFade("exhausted_in");
		animationTarget.PlayQueued("exhausted_loop");
    }


	public void PlayerStuckOnBack()
	{
		animationTarget.CrossFade("turtle_back_in");
		animationTarget.PlayQueued("turtle_back_loop");
	}


	/// <summary>
	/// An unpopped dragon is popped now and reappears after 1.3 seconds; a popped one is already
	/// hidden and reappears after 0.5 seconds. Both delays exceed the 0.4 second shrink tween, so
	/// the regrow tween starts after the shrink ends. Flags are cleared at once, so a new death is
	/// accepted before the dragon reappears.
	/// </summary>
	private void ResetPlayer()
	{
        if (!popped)
        {
            AudioSource.PlayClipAtPoint(popSound, Camera.main.transform.position);
            GameObject particleEffect = (GameObject)Instantiate(spikesPopParticle);
            particleEffect.transform.position = transform.position;
            particleEffect.SetActive(true);
            starControl.SetVisibility(false);

            //turn off mesh rendering
            gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
            gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;

            StartCoroutine(Wait1SecThenPlayAppearAnim());
        }
        else
        {         
            StartCoroutine(WaitHalfSecThenPlayAppearAnim());
        }

        HOTween.To(gameObject.transform, 0.4f, "localScale", new Vector3(0.001f, 0.001f, 0.001f));   

        animationTarget.CrossFade("panting_loop");

        moving = false;
        dead = false;
        holeDeath = false;
        popped = false;
	}


    private IEnumerator Wait1SecThenPlayAppearAnim()
    {
        yield return new WaitForSeconds(1.3f);
        DragonAppearParticleEffect();
    }


    private IEnumerator WaitHalfSecThenPlayAppearAnim()
    {
        yield return new WaitForSeconds(0.5f);
        DragonAppearParticleEffect();
    }


    private void DragonAppearParticleEffect()
    {
        // Tells GameLogic the player is no longer dead before the visuals are restored.
        game.SetPlayerDeath(false);

        AudioSource.PlayClipAtPoint(appearSound, Camera.main.transform.position);
        // Quaternion.Euler(90,0,0) turns the spawned effect 90 degrees about the x axis.
        GameObject particleEffect = (GameObject)Instantiate(appearParticle, transform.position, Quaternion.Euler(90,0,0));
        particleEffect.SetActive(true);
        starControl.SetVisibility(true);

        //turn on mesh rendering
        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
        HOTween.To(gameObject.transform, 0.4f, "localScale", startScale);
    }

}
