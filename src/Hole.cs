/*
 * Makes a hole that kills the player on contact. Like the other obstacles, it shrinks to near-zero
 * scale on EnterDrawMode and tweens back to its Awake scale on EnterViewMode. In non-hard mode
 * each change takes 0.4 s and spawns an appear particle; hard mode takes 0.1 s and spawns none.
 */
using UnityEngine;
using Holoville.HOTween;

public class Hole : MonoBehaviour
{
	private GameLogic game;
	
	public GameObject appearParticle;
	
	private Vector3 startScale;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		startScale = gameObject.transform.localScale;
	}

	void Start () 
	{
		if(!game)
		{
			Debug.LogWarning("Game Logic is not attached to Hole: " + this.name);
		}
	}

	// ______________________________________________________________
	
	public void EnterDrawMode()
	{
		if(game.Hard)
		{
			HOTween.To(gameObject.transform,0.1f,"localScale", 
			           		new Vector3 (0.001f, 0.001f, 0.001f));
		}
		else
		{
			HOTween.To(gameObject.transform,0.4f,"localScale", 
			           		new Vector3 (0.001f, 0.001f, 0.001f));
			
			// Spawn the appear particle
			GameObject p = CFX_SpawnSystem.GetNextObject(appearParticle, false);
			p.transform.position = this.transform.position;
			p.transform.rotation = Quaternion.Euler(90, 0, 0);
			p.SetActive(true);
		}
	}
	
	// ______________________________________________________________
	
	public void EnterViewMode()
	{

		if(game.Hard)
		{
			HOTween.To(gameObject.transform,0.1f,"localScale", startScale);
		}
		else
		{
				HOTween.To(gameObject.transform,0.4f,"localScale",startScale);
			
				// Spawn the appear particle
				GameObject p = CFX_SpawnSystem.GetNextObject(appearParticle, false);
				p.transform.position = this.transform.position;
				p.transform.rotation = Quaternion.Euler(90, 0, 0);
				p.SetActive(true);
		}
	}
	
	// ______________________________________________________________
	
	void OnTriggerEnter(Collider collision)
	{
		// The IsPlayerDead check stops a death being reported again once the player is already
		// dead. Unlike SpikeTrap and Spikes, there is no IsPlayerOnFinish check, so a hole also
		// kills on the finish.
		if((collision.gameObject.tag == "Player") && !game.IsPlayerDead())
		{
			// Play death sound
			NotificationCenter.DefaultCenter.PostNotification(this, "ObstacleHole");
			game.PlayerDiedOfHole(transform.position);
		}
	}
}
