/*
 * Walks a character along a list of points the player draws, one node at a time through
 * Walker.SetDestination, and draws that path as a Vectrosity line. AddPathNode appends each point
 * to both currentPath and pathLine.points3 and starts the walk on the first point. Each call to
 * MoverMoveComplete moves on to the next node, drains energy by the distance covered and tints the
 * progress bar. At the last node the walked points become a faded dead line and the path is
 * cleared. PathStarted, PathComplete and ResetPlayer notifications are posted at those points.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Vectrosity;

[RequireComponent(typeof(CharacterController), typeof(Walker))]
public class PathFollower: MonoBehaviour {
    public Camera lineCamera;
    public Material pathLineMaterial, deadLineMaterial;
    public Texture2D pathDotTex, pathLineTex, deadDotTex, deadLineTex;
    public Texture2D[] pathCapTex, lineCapTex;
    /// <summary>
    /// AddPathNode refuses points once the count reaches maxPathIndices - 2 unless ignoreMaxIndex
    /// is set, so 4096 allows 4094 points.
    /// </summary>
    public int maxPathIndices = 4096;
    /// <summary>
    /// Kept at or below 100 by addEnergy, set back to 100 by Start and ResetPosition, and drained
    /// by MoverMoveComplete.
    /// </summary>
    public float energy = 100;
    public float energyDecrementFactor = 1.5f;
    /// <summary>
    /// The add and remove methods keep currentPath and pathLine.points3 the same length and order,
    /// so index i names the same point in both.
    /// </summary>
    public List<Vector3> currentPath = new List<Vector3>();
    /// <summary>
    /// Points already reached; when the path finishes they are flattened and become a dead line.
    /// </summary>
    private List<Vector3> pathBehind = new List<Vector3>(); // for drawing line behind follower dot   
    /// <summary>
    /// Index in currentPath of the node the walker is heading to.
    /// </summary>
    private int currentNode;
    private VectorLine pathLine;
    private List<VectorLine> deadPaths = new List<VectorLine>();
    /// <summary>
    /// The live path sits at y 0.03 and dead paths lower at 0.01, so the live line draws above old
    /// ones.
    /// </summary>
    private float pathYoffset = 0.03f;
    private float deadPathYOffset = 0.01f;
    public bool drawPath, drawPathInFront, drawPathBehind;
    private Vector3 startPos;
    private Quaternion startRot;

    public float dotLineSize = 10;
    public float lineSize = 4;
    private int prevCurrPathCount = 0; // to determine if we need to draw the line in front
    private int prevPathBehindCount = 0; // to determine if we need to draw the line behind

    private GameLogic game;

    public Walker walker;
    public GameObject progressBarForeground;

    /// <summary>
    /// The position and rotation seen here are where ResetPosition later puts the follower back.
    /// </summary>
    void Start() {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        if (!game) {
            Debug.Log("Game Logic is not attached to Path Follower: " + gameObject.name);
        }

        if (!pathDotTex) {
            Debug.LogError("PathFollower (" + name + ") does not have a Path Material defined!");
        }

        drawPath = true;
        drawPathInFront = true;
        drawPathBehind = false;
        // The line stays hidden until AddPathNode adds the first point.
        pathLineEnabled = false;
        startPos = transform.position;
        startRot = transform.rotation;
        prevCurrPathCount = 0;
        prevPathBehindCount = 0;
        energy = 100f;
    }

    /// <summary>
    /// Scales the inspector sizes in place: on a 2048-wide screen lineSize 4 becomes 12 and
    /// dotLineSize 10 becomes 30; the listed devices and screens 1024 or wider double them to 8 and
    /// 20.
    /// </summary>
    void Awake() {
        // Set this to improve the look on iPads
        if (Screen.width >= 2048) { // retina iPad res
            dotLineSize *= 3;
            lineSize *= 3;
        }
        else if (Platforms.platform == Platform.iPhone5 || Platforms.platform == Platform.iPad || Screen.width >= 1024) {
            dotLineSize *= 2;
            lineSize *= 2;
        }

        VectorLine.SetCamera3D(lineCamera); // needed for 3d lines to render on iOS
        VectorLine.SetEndCap("pathCap", EndCap.Mirror, pathCapTex);
        VectorLine.SetEndCap("endCapLineDraw", EndCap.Mirror, lineCapTex);

        // Starts with no points; AddPathNode fills points3 and moves drawEnd.
        pathLine = new VectorLine("Path", new List<Vector3>(), pathLineTex, lineSize, LineType.Continuous, Joins.Weld);
        pathLine.material = pathLineMaterial;
        pathLine.endCap = "endCapLineDraw";
        pathLine.layer = LayerMask.NameToLayer("DrawPath");

    }

    void OnDisable() {
        if (enabled) {
            pathLineEnabled = false;
        }
    }

    void OnDestroy() {
        VectorLine.Destroy(ref pathLine);
        for (int i = 0; i < deadPaths.Count; i++) {
            VectorLine tempLine = deadPaths[i];
            VectorLine.Destroy(ref tempLine);
        }
        Destroy(destObject);

        // clean up end caps
        VectorLine.RemoveEndCap("pathCap");
        VectorLine.RemoveEndCap("endCapLineDraw");
    }

    void Update() {
        if (!drawPath) {
            // Limits drawing to index 0 so no visible segment remains.
            pathLine.drawEnd = 0;
            pathLine.Draw3D();
        }

        // Both draw methods redraw only when their point count changed since the last draw.
        if (pathLineEnabled) {
            if (drawPathInFront) {
                drawLineInfrontOfFollower();
            }

            if (drawPathBehind) {
                drawLineBehindFollower();
            }
        }
    }

    /// <summary>
    /// Example: 80 + 30 gives 110, so energy clamps to 100, GameLogic is told the bar is full and
    /// the bar flashes. 70 + 30 gives exactly 100 and takes the else branch. Negative amounts are
    /// not clamped at zero.
    /// </summary>
    public void addEnergy(float eToAdd) {
        float temp = energy + eToAdd;
        if (temp > 100) { // energy never goes over 100
            energy = 100;
            game.EnergyBarFilled();
            progressBarForeground.GetComponent<Animation>().CrossFade("Flash");
        }
        else {
            energy = temp;
        }
    }

    void drawLineInfrontOfFollower() {
        // Needs two points to form a line; prevCurrPathCount is set to 0 when a path completes so
        // the next path draws.
        if (currentPath.Count >= 2 && prevCurrPathCount != currentPath.Count) {
            // Hack to fix bug in vectrosity (mobile only?)
            if (Platforms.platform != Platform.iPad && Platforms.platform != Platform.iPhone && Platforms.platform != Platform.iPhoneRetina && Platforms.platform != Platform.Android) {
                // Only on platforms other than iPad, iPhone, iPhoneRetina and Android.
                pathLine.textureScale = 1.0f;
            }
            pathLine.Draw3D();
            prevCurrPathCount = currentPath.Count;
        }
    }

    void drawLineBehindFollower() {
        if (pathBehind.Count >= 2 && prevPathBehindCount != pathBehind.Count) {
            // Draws only up to the node the walker is now heading to.
            pathLine.drawEnd = currentNode;
            if (Platforms.platform != Platform.iPad && Platforms.platform != Platform.iPhone && Platforms.platform != Platform.iPhoneRetina && Platforms.platform != Platform.Android) {
                pathLine.textureScale = 1.0f;
            }
            pathLine.Draw3D();
            prevPathBehindCount = pathBehind.Count;
        }
    }

    /// <summary>
    /// Example with nodes A, B, C: arriving at A (currentNode 0) adds A to pathBehind and heads to
    /// B, taking the A to B distance from energy. Arriving at B does the same toward C. Arriving at
    /// C, currentNode 2 equals Count - 1, so C is added, a dead line A-B-C is built and everything
    /// is reset.
    /// </summary>
    public void MoverMoveComplete() {
        if (currentNode == currentPath.Count - 1) {
            pathBehind.Add(currentPath[currentPath.Count - 1]);

            // The faded line needs at least two points, counting the final node just added.
            if (pathBehind.Count >= 2) { // can't make line with 1 node
                for (int i = 0; i < pathBehind.Count; i++) {
                    // Lowers the walked points to the dead-path height so they render below the
                    // live line.
                    pathBehind[i] = new Vector3(pathBehind[i].x, deadPathYOffset, pathBehind[i].z);
                }

                // Dead lines are named Path0, Path1 and so on by their index in deadPaths.
                deadPaths.Add(new VectorLine("Path" + deadPaths.Count, pathBehind, deadLineTex, lineSize, LineType.Continuous, Joins.Weld));
                deadPaths[deadPaths.Count - 1].material = deadLineMaterial;
                deadPaths[deadPaths.Count - 1].layer = LayerMask.NameToLayer("DeadPath");
                deadPaths[deadPaths.Count - 1].Resize(pathBehind.Count);
                deadPaths[deadPaths.Count - 1].textureScale = 1.0f;
                deadPaths[deadPaths.Count - 1].Draw3D();
            }

            // Resets the path state so the next AddPathNode starts a fresh walk.
            currentPath.Clear();
            pathBehind.Clear();
            pathLine.points3.Clear();
            prevCurrPathCount = 0;

            pathLine.Draw3D(); // draw empty path since count == 0

            currentNode = 0;
            pathLineEnabled = false;

            Destroy(destObject);

            NotificationCenter.DefaultCenter.PostNotification(this, "PathComplete");
            Debug.Log(name + ": Path complete!");
        }
        else if (currentNode < currentPath.Count) {
            pathBehind.Add(currentPath[currentNode]);
            currentNode += 1;
            walker.SetDestination(currentPath[currentNode]);

            if (currentNode > 0) {
                // Example: nodes 2 units apart with factor 1.5 cost 3 energy.
                energy -= Vector3.Distance(currentPath[currentNode - 1], currentPath[currentNode]) * energyDecrementFactor;

                if (energy < 50) {
                    // Blend from red to yellow for 0-50 energy
                    float normalizedEnergy = energy / 50.0f;
                    // Example: energy 25 gives 0.5, halfway from red to yellow; energy 75 gives
                    // (75 - 50) / 50 = 0.5, halfway from yellow to green.
                    progressBarForeground.GetComponent<UIFilledSprite>().color = Color.Lerp(Color.red, Color.yellow, normalizedEnergy);
                }
                else if (energy <= 100) {
                    // Blend from yellow to green for 50-100 energy
                    float normalizedEnergy = (energy - 50) / 50.0f;
                    progressBarForeground.GetComponent<UIFilledSprite>().color = Color.Lerp(Color.yellow, Color.green, normalizedEnergy);
                }

                // Death is reported at the node now being walked to, unless GameLogic says the
                // player is on the finish.
                if (energy < 0.01f && !game.IsPlayerOnFinish()) {
                    game.PlayerDiedOfExhaustion(currentPath[currentNode]);
                }
            }
        }
    }

    /// <summary>
    /// Hides and empties the path but leaves currentNode and pathBehind as they are.
    /// </summary>
    public void ClearPath() {
        pathLineEnabled = false;
        currentPath.Clear();
        pathLine.points3.Clear();
        pathLine.drawEnd = 0;
    }

    /// <summary>
    /// Keeps nodes up to and including currentNode. Example: 10 nodes with currentNode 3 removes 6
    /// nodes, indices 4 to 9, from both lists, leaving drawEnd 3.
    /// </summary>
    public void ClearRemainderOfPath() {
        int distToDelete = currentPath.Count - currentNode - 1;
        currentPath.RemoveRange(currentNode + 1, distToDelete);
        pathLine.points3.RemoveRange(currentNode + 1, distToDelete);
        pathLine.drawEnd = currentPath.Count - 1;
    }

    /// <summary>
    /// Every point's y is forced to pathYoffset. Returns false without adding when the cap is hit.
    /// </summary>
    public bool AddPathNode(Vector3 newNode, bool ignoreMaxIndex) {
        if (!ignoreMaxIndex && currentPath.Count >= (maxPathIndices - 2)) {
            return false;
        }
        newNode.y = pathYoffset; // add offset so line gets drawn above map
        pathLine.points3.Add(newNode);
        currentPath.Add(newNode);

        pathLine.drawEnd = currentPath.Count - 1;

        // If the path doesn't already have a start, set us up to go to the 1st node
        if (pathLineEnabled == false) {
            currentNode = 0;
            walker.SetDestination(currentPath[currentNode]);
            pathLineEnabled = true;
            NotificationCenter.DefaultCenter.PostNotification(this, "PathStarted");
            Debug.Log(name + ": Path started!");
        }
        return true;
    }

    public void RemoveLastPathNode() {
        if (currentPath.Count == 0) {
            pathLineEnabled = false; // safety check
            return;
        }
        currentPath.RemoveAt(currentPath.Count - 1);
        // After the first removal, Count is the old last index, so the same point leaves points3.
        pathLine.points3.RemoveAt(currentPath.Count);
        pathLine.drawEnd = currentPath.Count - 1;
        // One node or none cannot form a line, matching PathHasNodes needing more than one.
        if (currentPath.Count <= 1) {
            pathLineEnabled = false;
        }
    }

    /// <summary>
    /// Returns true while points remain and moves destObject to the new last node. Once the path is
    /// empty it posts PathComplete, destroys the marker and returns false.
    /// </summary>
    public bool ErasePathNode() {
        RemoveLastPathNode();
        if (currentPath.Count > 0) {
            updateDestTransform(); // used to make sure the destTransform is constantly moved to the path 1 before last node
            return true;
        }
        else {
            NotificationCenter.DefaultCenter.PostNotification(this, "PathComplete");
            Destroy(destObject);
            return false;
        }
    }

    /// <summary>
    /// Moves destObject's CharacterController by the offset to the last path node, with y clamped
    /// to at most 0. Example: marker at y 1 and node at 0.03 keeps -0.97; marker at y -1 gets
    /// delta.y 2, which becomes 0, so the marker never moves up.
    /// </summary>
    public void updateDestTransform() {
        CharacterController destController = destObject.GetComponent<CharacterController>();

        Vector3 delta = currentPath[currentPath.Count - 1] - destObject.transform.position;
        delta.y = Mathf.Min(delta.y, 0);

        destController.Move(delta);
    }

    /// <summary>
    /// Assigned elsewhere; destroyed when a path completes, is fully erased or is reset.
    /// </summary>
    public GameObject destObject {
        get;
        set;
    }

    public GameObject markerDestObject {
        get;
        set;
    }

    /// <summary>
    /// Visibility of pathLine; the setter does nothing while the line is null.
    /// </summary>
    bool pathLineEnabled {
        get {
            return pathLine.active;
        }
        set {
            if (pathLine != null) {
                pathLine.active = value;
            }
        }
    }

    public Vector3 GetLastPathNode() {
        // With an empty path the index is -1 and List throws ArgumentOutOfRangeException.
        return currentPath[currentPath.Count - 1];
    }

    public bool PathHasNodes() {
        // One point cannot form a line, so at least two are needed.
        return currentPath.Count > 1;
    }

    /// <summary>
    /// Clears both paths and the line, restores full energy and a green bar, and posts ResetPlayer.
    /// It puts the follower back at its Start pose only after WaitThenMoveFollower's 0.1 s delay.
    /// </summary>
    public void ResetPosition() {
        drawPathBehind = false;
        drawPathInFront = true;

        currentPath.Clear();
        pathBehind.Clear();

        pathLine.points3.Clear();
        currentNode = 0;
        pathLineEnabled = false;
        energy = 100;

        Destroy(destObject);

        progressBarForeground.GetComponent<UIFilledSprite>().color = Color.green;

        // Tell everyone to reset too
        NotificationCenter.DefaultCenter.PostNotification(this, "ResetPlayer");
        StartCoroutine(WaitThenMoveFollower());
    }

    IEnumerator WaitThenMoveFollower() {
        yield return new WaitForSeconds(0.1f);
        transform.position = startPos;
        transform.rotation = startRot;
    }
}
