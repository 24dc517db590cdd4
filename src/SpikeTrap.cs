/*
 * Drives one spike trap whose raised state, collider and close-call zone switch together. Awake
 * subscribes it to the draw/view and pause/resume notifications, plus one toggle notification
 * chosen by its colour. Start sets the rest pose from startOn and, for a timer-only trap, starts a
 * coroutine loop that keeps toggling it. A trap with both a switch and a timer stays down for
 * offTimeDelay after a switch lowers it, then rises on its own. The visible and paused flags only
 * silence the toggle sound.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SpikeTrap : MonoBehaviour
{
	private GameLogic game;
	
	public enum colorEnum {None, Red, Green, Blue, Purple};
	
	/// <summary>
	/// Read once in Awake to pick the subscription, so changing it later does not move the trap to
	/// another switch colour. None listens for plain "ToggleSpikeTrap".
	/// </summary>
	public colorEnum color;

	public GameObject appearParticle;
	public GameObject closeCallZone;

	private bool paused;

	public AudioClip spikeTransitionSound;
	
	private Vector3 startScale;
	
	public bool startOn = true;
	public bool toggleWithSwitch = true;
	public bool timed = false;
	public float startTimeDelay = 1.0f;
	public float onTimeDelay = 1.0f;
	public float offTimeDelay = 1.0f;
	
	private bool spikesOn = true;
	private bool visible = true;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
		// for pausing during a timed spike trap
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPauseGame");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnResumeGame");
		
		switch(color)
		{
		case colorEnum.Red : NotificationCenter.DefaultCenter.AddObserver(this, "ToggleSpikeTrapRed");		break;
		case colorEnum.Green : NotificationCenter.DefaultCenter.AddObserver(this, "ToggleSpikeTrapGreen");		break;
		case colorEnum.Blue : NotificationCenter.DefaultCenter.AddObserver(this, "ToggleSpikeTrapBlue");		break;
		case colorEnum.Purple : NotificationCenter.DefaultCenter.AddObserver(this, "ToggleSpikeTrapPurple");		break;
		default : NotificationCenter.DefaultCenter.AddObserver(this, "ToggleSpikeTrap");		break;
		}
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		startScale = gameObject.transform.localScale;
	}
	
	void Start () 
	{
		if(!game)
		{
			Debug.LogWarning("Game Logic is not attached to Spike Trap: " + this.name);
		}
		if(!appearParticle)
		{
			Debug.LogWarning("No Appear Particle attached to Spike Trap: " + this.name);
		}
		if(!spikeTransitionSound)
		{
			Debug.LogWarning("No Spike Transition Sound attached to Spike Trap: " + this.name);
		}

		if(startOn)
		{
			closeCallZone.SetActive(true);
			gameObject.GetComponent<Animation>().CrossFade("Spike_On_Rest");
			spikesOn = true;
			// The BoxCollider follows spikesOn, so a lowered trap produces no trigger events at
			// all.
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			closeCallZone.SetActive(false);
			gameObject.GetComponent<Animation>().CrossFade("Spike_Off_Rest");
			spikesOn = false;
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		// Only timer-only traps loop from Start. A switched trap with a timer starts its timer
		// when a switch lowers it.
		if(timed && !toggleWithSwitch)
		{
			StartCoroutine(WaitThenStartToggleSpikeTrap());
		}	
	}

	// ______________________________________________________________
	
	private IEnumerator WaitThenStartToggleSpikeTrap()
	{
		// Example: with startOn true, startTimeDelay 1, onTimeDelay 2 and offTimeDelay 3, the
		// spikes lower at 1 s, rise at 4 s, lower at 6 s, and so on.
		yield return new WaitForSeconds(startTimeDelay);
		ToggleSpikeTrap();
		
		StartCoroutine(WaitThenToggleSpikeTrap());
	}

	// ______________________________________________________________
	
	private IEnumerator WaitThenToggleSpikeTrap()
	{
		// The wait is chosen from the state before toggling, so the delay named for a state is how
		// long the trap stays in that state.
		if(spikesOn)
		{
			yield return new WaitForSeconds(onTimeDelay);
		}
		else
		{
			yield return new WaitForSeconds(offTimeDelay);
		}
		
		ToggleSpikeTrap();
		
		// For a trap that also has a switch this test fails, so its timer runs once and leaves the
		// spikes raised.
		if(timed && !toggleWithSwitch)
		{
			StartCoroutine(WaitThenToggleSpikeTrap());
		}
	}
	
	// ______________________________________________________________
	
	private void ToggleSpikeTrap()
	{
		// A trap with neither a switch nor a timer ignores every toggle and keeps its Start state.
		if(toggleWithSwitch || timed)
		{
			// Only make toggle noises when not paused and when visible
			if(visible && !paused)
			{
				// Play toggle sound
				NotificationCenter.DefaultCenter.PostNotification(this, "PlaySpikeTrapSound");
			}


			if(spikesOn)
			{
				// Turn Spikes Off
				// Hide CloseCallZone
				closeCallZone.GetComponent<CloseCallZone>().Hide();
				gameObject.GetComponent<Animation>().PlayQueued("Spike_Off");
				spikesOn = false;
				gameObject.GetComponent<BoxCollider>().enabled = false;
				// Started by name so the StopCoroutine call below can find and end this timer.
				if(toggleWithSwitch && timed)
				{
					// immediately begin the timer for toggle on
					StartCoroutine("WaitThenToggleSpikeTrap");
				}
			}
			else
			{
				// Turn Spikes On
				// Show CloseCalLZone
				closeCallZone.GetComponent<CloseCallZone>().Show();
				// Turning on ends a pending switch timer, so a switch that turns the trap back on leaves it on.
				StopCoroutine("WaitThenToggleSpikeTrap");
				gameObject.GetComponent<Animation>().PlayQueued("Spike_On");
				spikesOn = true;
				gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
	
	// ______________________________________________________________
	
	void ToggleSpikeTrapRed()
	{
		ToggleSpikeTrap();
	}
	
	// ______________________________________________________________
	
	void ToggleSpikeTrapGreen()
	{
		ToggleSpikeTrap();
	}
	
	// ______________________________________________________________
	
	void ToggleSpikeTrapBlue()
	{
		ToggleSpikeTrap();
	}
	
	// ______________________________________________________________
	
	void ToggleSpikeTrapPurple()
	{
		ToggleSpikeTrap();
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
		
		// Cleared after the tween starts, so toggles during draw mode change the trap silently.
		visible = false;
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
		
		visible = true;
	}
	
	// ______________________________________________________________
	
	private void OnPauseGame()
	{
		paused = true;
	}
	
	// ______________________________________________________________
	
	private void OnResumeGame()
	{
		paused = false;
	}
	
	// ______________________________________________________________
	
	void OnTriggerEnter(Collider collision)
	{
		// IsPlayerOnFinish keeps this trap from killing a player already on the finish;
		// IsPlayerDead stops a second death report.
		if(spikesOn && (collision.gameObject.tag == "Player") && !game.IsPlayerOnFinish() && !game.IsPlayerDead())
		{
			// Play death sound
			NotificationCenter.DefaultCenter.PostNotification(this, "ObstacleSpikes");
			game.PlayerDiedOfSpikes(transform.position);
		}
	}
}
