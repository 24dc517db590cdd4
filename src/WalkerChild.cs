/*
 * Moves a CharacterController across the XZ plane toward a destination at currSpeed, turning to
 * face the way it moves if lookDownPath is set. Movement runs only after an "EnableChildMovement"
 * notification and its MovementDelay have passed, and a "PathComplete" notification halts it. When
 * the destination is reached, PathFollowerChild is told through MoverMoveComplete.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(PathFollowerChild))]
public class WalkerChild : Mover
{
	private float currSpeed;
	public float rotSpeed = 360f;
	private bool movementEnabled;
	public bool lookDownPath = false;
	public bool allowOffscreenMovement = false;
	public float MovementDelay = 0;
	private PathFollowerChild pf;
	private CharacterController cc;

	// Use this for initialization
	void Start ()
	{
		pf = this.gameObject.GetComponent<PathFollowerChild>();
		cc = this.gameObject.GetComponent<CharacterController> ();
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "EnableChildMovement");
		NotificationCenter.DefaultCenter.AddObserver (this, "PathComplete");
	}

	public override float distToDestination {
		get {
			return VectorXZ.Distance (this.transform.position, destination);
		}
	}

	public override void SetDestination(Vector3 newDest)
	{
		Vector3 screenDest = Camera.main.WorldToViewportPoint (newDest);

		if(!allowOffscreenMovement)
		{
			// Viewport coordinates from 0 to 1 are on screen; a destination outside that range is
			// ignored and the previous destination stays.
			if (screenDest.x < 0
			    || screenDest.x > 1
			    || screenDest.y < 0
			    || screenDest.y > 1) 
			{
				return;
			}
		}
		base.SetDestination (newDest);
		currSpeed = moveSpeed; // less 'wind-up'
	}

	void PathComplete()
	{
		movementEnabled = false;
	}
	
	void ObstacleSpikes()
	{
	}
	
	public void EnableChildMovement()
	{
		// Waits for a destination before starting the delayed enable.
		if(!movementEnabled && hasDestination)
		{
			StartCoroutine(WaitThenEnableMovement());
		}
	}

	IEnumerator WaitThenEnableMovement()
	{
		yield return new WaitForSeconds(MovementDelay);
		movementEnabled = true;
	}
	
	void DisableMovement()
	{
		movementEnabled = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if(!hasDestination || !movementEnabled)
		{
			return;
		}
		
		if(timeToDestination < Time.deltaTime)
		{
			// The final step covers exactly the remaining distance: 0.2 units over a 0.02 s frame
			// gives a speed of 10.
			currSpeed = distToDestination/Time.deltaTime;
			hasDestination = false;
			pf.MoverMoveComplete();
		}

		Vector3 velocity = VectorXZ.VectorTo(this.transform.position, destination).normalized*currSpeed;
		if (lookDownPath) {
			this.transform.forward = Vector3.RotateTowards (this.transform.forward, velocity, 
			                                                Time.deltaTime * rotSpeed * Mathf.Deg2Rad, 0f);
		}
		// SimpleMove takes units per second and adds gravity, so no deltaTime scaling here.
		cc.SimpleMove (velocity);
	}
	
	void OnDisable()
	{
	}
}
