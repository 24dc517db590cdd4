/*
 * Destination marker, moved by its CharacterController, that points back to its path's owner.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class DestinationObject : MonoBehaviour {
    public GameObject objectOnPath {
        get;
        set;
    }
}
