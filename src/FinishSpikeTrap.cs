/*
 * Runs a pair of finish-line spikes that switch between raised and lowered on each
 * "ToggleFinishSpikeTrap" notification. They shrink away in draw mode and regrow in view mode.
 * Awake subscribes to the notifications and records the scale that view mode later restores. Start
 * puts both spikes into their rest pose to match spikesStartOn. While the spikes are raised, the
 * trigger kills the player and may show a hint arrow, which a coroutine hides again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class FinishSpikeTrap : MonoBehaviour
{
	private GameLogic game;
	public AudioClip spikeTransitionSound;

	public GameObject appearParticle;
	public GameObject spike1;
	public GameObject spike2;
	public GameObject closeCallZone;

	private Vector3 startScale;
	
	public bool spikesStartOn = true;
	/// <summary>
	/// Shared by toggling and the trigger: touching the spikes kills the player only while this is
	/// true. Start overwrites it from spikesStartOn.
	/// </summary>
	private bool spikesOn = true;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ToggleFinishSpikeTrap");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		// Captured before any tween runs, so EnterViewMode returns to the editor scale rather than
		// the 0.001 draw-mode scale.
		startScale = gameObject.transform.localScale;
	}
	
	void Start () 
	{
		if(!game)
		{
			Debug.LogWarning("Game Logic is not attached to Finish Spike Trap: " + this.name);
		}
		if(!spikeTransitionSound)
		{
			Debug.LogWarning("No Spike Transition Sound attached to Finish Spike Trap: " + this.name);
		}
		if(!appearParticle)
		{
			Debug.LogWarning("No Appear Particle attached to Finish Spike Trap: " + this.name);
		}

		if(spikesStartOn)
		{
			spike1.GetComponent<Animation>().CrossFade("Spike_On_Rest");
			spike2.GetComponent<Animation>().CrossFade("Spike_On_Rest");
			spikesOn = true;
		}
		else
		{
			spike1.GetComponent<Animation>().CrossFade("Spike_Off_Rest");
			spike2.GetComponent<Animation>().CrossFade("Spike_Off_Rest");
			spikesOn = false;
			
		}
	}
	
	// ______________________________________________________________
	
	private void ToggleFinishSpikeTrap()
	{	
		AudioSource.PlayClipAtPoint(spikeTransitionSound, Camera.main.transform.position);
		
		// Close call zone is hidden once the spikes are triggered
		closeCallZone.SetActive(false);
		
		// PlayQueued makes a transition wait for the current clip to finish, so two quick toggles
		// play Off then On in order instead of cutting one short.
		if(spikesOn)
		{
			// Turn Spikes Off
			spike1.GetComponent<Animation>().PlayQueued("Spike_Off");
			spike2.GetComponent<Animation>().PlayQueued("Spike_Off");
			spikesOn = false;
		}
		else
		{
			// Turn Spikes On
			spike1.GetComponent<Animation>().PlayQueued("Spike_On");
			spike2.GetComponent<Animation>().PlayQueued("Spike_On");
			spikesOn = true;
		}
	}
	
	// ______________________________________________________________
	
	public void EnterDrawMode()
	{
		// Hard mode shrinks in 0.1 s with no particle. Otherwise the shrink takes 0.4 s and an
		// appear particle is spawned at the trap, laid flat by the 90 degree X rotation. The
		// target scale is 0.001 rather than zero.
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
		if(spikesOn && (collision.gameObject.tag == "Player") && !game.IsPlayerDead())
		{
			// Play death sound
			NotificationCenter.DefaultCenter.PostNotification(this, "ObstacleSpikes");
			game.PlayerDiedOfSpikes(transform.position);

			// The arrow shows on the first death here, because an unset key reads as 0. After that
			// it shows whenever the death count read after PlayerDiedOfSpikes is 3 modulo 4, e.g.
			// 3, 7 or 11.
			if(PlayerPrefs.GetInt("PlayerDiedOnFinishFirstTime") == 0 || game.getNumDeaths() % 4 == 3)
			{
				NotificationCenter.DefaultCenter.PostNotification(this, "ShowArrow");
				StartCoroutine(WaitThenHideArrow());
				PlayerPrefs.SetInt("PlayerDiedOnFinishFirstTime", 1);
			}
		}
	}
	
	// ______________________________________________________________
	
	IEnumerator WaitThenHideArrow()
	{
		// The arrow stays up for ten seconds before HideArrow is posted.
		yield return new WaitForSeconds(10.0f);
		NotificationCenter.DefaultCenter.PostNotification(this, "HideArrow");
	}
}
