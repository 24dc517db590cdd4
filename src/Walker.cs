using UnityEngine;

/// <summary>
/// Rolls the dragon node to node at moveSpeed units per second once EnableMovement is called,
/// reporting each arrival to PathFollower, until PathComplete.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class Walker : Mover
{
	private bool movementEnabled;
	private PathFollower follower;
	private CharacterController cc;

	void Awake()
	{
		follower = GetComponent<PathFollower>();
		cc = GetComponent<CharacterController>();
		NotificationCenter.DefaultCenter.AddObserver(this, "PathComplete");
	}

	public override float distToDestination {
		get {
			return VectorXZ.Distance(transform.position, destination);
		}
	}

	public void EnableMovement()
	{
		movementEnabled = true;
		// The star dragons start along the same path.
		NotificationCenter.DefaultCenter.PostNotification(this, "EnableChildMovement");
	}

	void PathComplete()
	{
		movementEnabled = false;
	}

	void Update()
	{
		float step = moveSpeed * Time.deltaTime;
		// Nodes closer together than one frame's step are all passed this frame, each arrival
		// reported, so the speed does not depend on the node spacing.
		while (movementEnabled && hasDestination && distToDestination <= step)
		{
			step -= distToDestination;
			cc.Move(VectorXZ.VectorTo(transform.position, destination));
			hasDestination = false;
			follower.MoverMoveComplete();
		}
		if (movementEnabled && hasDestination && step > 0)
		{
			Vector3 direction = VectorXZ.VectorTo(transform.position, destination).normalized;
			transform.forward = direction;
			cc.Move(direction * step);
		}
	}
}
