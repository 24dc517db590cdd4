/*
 * Base movement component: subclasses report the remaining distance, and SetDestination stores a
 * target and flags it.
 */
using UnityEngine;

public abstract class Mover : MonoBehaviour {
    protected bool hasDestination;
    protected Vector3 destination;

    abstract public float distToDestination {
        get;
    }

    public float timeToDestination {
        // E.g. 6 units at moveSpeed 2 gives 3 seconds.
        get { return distToDestination / moveSpeed; }
    }

    public virtual void SetDestination(Vector3 newDest) {
        destination = newDest;
        hasDestination = true;
    }

    public float moveSpeed = 1f;
}
