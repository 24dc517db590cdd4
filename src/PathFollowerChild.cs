/*
 * A companion walker that retraces the player's path with its own WalkerChild. Start finds
 * GameLogic and the Player-tagged PathFollower, snaps to the player's position and records that as
 * its reset pose. EnableChildMovement takes the player's path and sends the walker to the current
 * node. MoverMoveComplete then steps through the path, and ResetPlayer clears it and returns the
 * child to its start after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(WalkerChild), typeof(CharacterController))]
public class PathFollowerChild: MonoBehaviour {
    private int currentNode;
    private List<Vector3> currentPath = new List<Vector3>();
    private Vector3 startPos;
    private Quaternion startRot;

    private float pathDistance;

    private GameLogic game;

    private PathFollower parentFollower;
    private WalkerChild walker;

    void Start() {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        parentFollower = GameObject.FindGameObjectWithTag("Player").GetComponent<PathFollower>();
        walker = gameObject.GetComponent<WalkerChild>();
        if (!game) {
            Debug.LogWarning("Game Logic is not attached to Path Follower Child: " + gameObject.name);
        }
        if (!parentFollower) {
            Debug.LogWarning("Parent Follower is not attached to Path Follower Child: " + gameObject.name);
        }

        // Copied from the player before startPos is recorded, so resets return the child to where
        // the player stood at Start.
        transform.position = parentFollower.transform.position;

        startPos = transform.position;
        startRot = transform.rotation;

        currentNode = 0;
    }

    void Awake() {
        // Registered in Awake under the same names as the public methods EnableChildMovement and
        // ResetPlayer.
        NotificationCenter.DefaultCenter.AddObserver(this, "EnableChildMovement");
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetPlayer");
    }

    public void MoverMoveComplete() {
        // At the last node the path is cleared and the index restarts at 0.
        if (currentNode == currentPath.Count - 1) {
            currentPath.Clear();
            currentNode = 0;
        }
        else {
            currentNode += 1;
            if (currentNode < currentPath.Count) {
                walker.SetDestination(currentPath[currentNode]);
            }
        }
    }

    public void EnableChildMovement() {
        // Assigns the parent's List object, not a copy, so points the parent adds extend this
        // route and Clear here or in the parent empties both.
        currentPath = parentFollower.currentPath;
        // If the shared path is empty, this index throws.
        walker.SetDestination(currentPath[currentNode]);
    }

    public void ClearPath() {
        currentPath.Clear();
    }

    public float GetPathDistance() {
        return pathDistance;
    }

    private void AddToPathDistance(float dist) {
        pathDistance += dist;
    }

    private void RemoveFromPathDistance(float dist) {
        pathDistance -= dist;
    }

    public Vector3 GetLastPathNode() {
        return currentPath[currentPath.Count - 1];
    }

    public bool PathHasNodes() {
        return currentPath.Count > 1;
    }

    public void ResetPlayer() {
        currentPath.Clear();
        currentNode = 0;
        StartCoroutine(WaitThenMoveFollower());
    }

    IEnumerator WaitThenMoveFollower() {
        yield return new WaitForSeconds(0.1f);

        transform.position = startPos;
        transform.rotation = startRot;
    }
}
