/*
 * Reacts to the finish area. A startFinishGlow notification spawns two glow effects parented to
 * the finish and plays a sound. A Player entering the trigger while GameLogic reports it alive
 * calls PlayerOnFinish and then a win check at the finish position. Path and marker destination
 * objects leaving the trigger are each reported to GameLogic.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
	GameLogic game;
    public GameObject finishGlowParticle;
    public GameObject finishGlowStartParticle;
    public AudioClip finishOpenSound;


    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "startFinishGlow");
    }


	void Start()
	{
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();

		if(!game)
		{
			Debug.LogWarning("Game Logic is not attached to Finish: " + name);
		}
	}


    private void startFinishGlow()
    {
        GameObject particleEffect = (GameObject)Instantiate(finishGlowParticle, transform.position, Quaternion.Euler(90,0,0));
        // Parenting makes the effect follow the finish and be destroyed with it.
        particleEffect.transform.parent = gameObject.transform;
        particleEffect.SetActive(true);

        GameObject particleEffect2 = (GameObject)Instantiate(finishGlowStartParticle, transform.position, Quaternion.Euler(90,0,0));
        particleEffect2.transform.parent = gameObject.transform;
        particleEffect2.SetActive(true);

        AudioSource.PlayClipAtPoint(finishOpenSound, Camera.main.transform.position);
    }
        

    private void OnTriggerEnter(Collider collision)
	{
        if (collision.gameObject.tag == "Player" && !game.IsPlayerDead())
		{
            game.PlayerOnFinish();
			game.CheckWinConditions(transform.position);
		}
	}


	private void OnTriggerExit(Collider collision)
	{
		if(collision.gameObject.tag == "PathDestObject")
		{
			game.PathExitedFinishZone();
		}
		else if(collision.gameObject.tag == "MarkerDestObject")
		{
			game.MarkerPathExitedFinishZone();
		}
	}

}
