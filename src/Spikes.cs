/*
 * Static spikes that kill the player on contact unless the player is on the finish or already
 * dead. Like the other obstacles, they shrink to 0.001 scale on EnterDrawMode and tween back to
 * the scale recorded in Awake on EnterViewMode. Each change takes 0.1 s in hard mode, or 0.4 s
 * with an appear particle otherwise.
 */
using UnityEngine;
using Holoville.HOTween;

public class Spikes : MonoBehaviour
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
			Debug.LogWarning("Game Logic is not attached to Spikes: " + this.name);
		}
		if(!appearParticle)
		{
			Debug.LogWarning("No Appear Particle attached to Spikes: " + this.name);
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
		
		// The first MeshRenderer found on this object or its children is hidden as well as shrunk,
		// and EnterViewMode re-enables it. Any further renderers stay on.
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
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
		
		gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
	}
	
	// ______________________________________________________________
	
	void OnTriggerEnter(Collider collision)
	{
		// No on/off state is checked here, unlike SpikeTrap, so these spikes are always deadly.
		if((collision.gameObject.tag == "Player") && !game.IsPlayerOnFinish() && !game.IsPlayerDead())
		{
			// Play death sound
			NotificationCenter.DefaultCenter.PostNotification(this, "ObstacleSpikes");
			game.PlayerDiedOfSpikes(transform.position);
		}
	}
}
