/*
 * Stores a marker's drawn path as level points and renders it as one welded Vectrosity line with
 * end caps. Input code grows the path through AddMarkerPathNode and shortens it through
 * RemoveLastMarkerPathNode or EraseMarkerPathNode, while UI calls clear, finish or cancel it. The
 * point list and the line's points3 are kept index for index in step, and drawEnd follows the last
 * index. Awake must build the line before Start and the other methods touch it. The first added
 * node shows the line, posts MarkerPathStarted and slides the done button in, while emptying or
 * cancelling the path posts MarkerPathComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using Holoville.HOTween;

[RequireComponent(typeof(CharacterController))]
public class MarkerFollower : MonoBehaviour {
    
    public Camera lineCamera;
    public Material markerPathMaterial;
    public Texture2D markerPathTex;
    public Texture2D[] capTex;
    
    private List<Vector3> markerPath = new List<Vector3>();
    
    private VectorLine markerPathLine;
    /// <summary>
    /// The line is pre-sized to this in Awake, and AddMarkerPathNode stops accepting nodes at
    /// maxPathIndices - 2, so 4096 allows 4094 nodes.
    /// </summary>
    public int maxPathIndices = 4096;
    public bool drawMarkerPath;
    /// <summary>
    /// Node count at the last redraw in drawMarkerLine, so a redraw happens only when the count
    /// changes.
    /// </summary>
    private int prevMarkerPathCount;
    
    private float markerPathYoffset = 0.07f;
    
    public float markerLineSize = 5;
    
    public GameObject markerDestObject {
        get;
        set;
    }
    
    private GameLogic game;
    
    /// <summary>
    /// The setter ignores calls made before Awake has created the line.
    /// </summary>
    private bool markerPathLineEnabled {
        get { return markerPathLine.active; }
        set { if(markerPathLine != null) markerPathLine.active = value; }
    }
    
	// Use this for initialization
	void Start () {
        if(!markerPathTex) {
            Debug.LogError("MarkerFollower (" + name + ") does not have a Marker Path Material defined!");
        }
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        
        
        drawMarkerPath = false;
        prevMarkerPathCount = 0;
        // Awake has already built the line, so it can be hidden here; it reappears with the first
        // added node.
        markerPathLineEnabled = false; //disable by default
	}
    
    void Awake() { //set vector line stuff
        
        // Lines are twice as thick on the listed platforms and on any screen 1024 pixels or wider,
        // e.g. the default 5 becomes 10.
        if(Platforms.platform == Platform.iPadRetina || Platforms.platform == Platform.iPhone5 ||
            Platforms.platform == Platform.iPhoneRetina || Platforms.platform == Platform.iPad || Screen.width >= 1024) {
            markerLineSize *= 2;
        }
        
        VectorLine.SetCamera3D(lineCamera);
        VectorLine.SetEndCap("cap", EndCap.Both, capTex);
        
        markerPathLine = new VectorLine("MarkerPath", new List<Vector3>(), markerPathTex, 
            markerLineSize, LineType.Continuous, Joins.Weld);
        
        
        markerPathLine.layer = LayerMask.NameToLayer("MarkerPath");
        markerPathLine.Resize(maxPathIndices);
        markerPathLine.textureScale = 1;
        markerPathLine.endCap = "cap";
        
        markerPathLine.material = markerPathMaterial;
        
    }
    
    void OnDisable() {
        //whether the vector line component has been disabled,
        //the game object has been disabled, 
        //or the object is in the process of being destroyed
        if(enabled == true)
            markerPathLineEnabled = false;
    }
    
    /// <summary>
    /// Frees the line, the destination marker this follower owns, and the end cap registered by
    /// name in Awake.
    /// </summary>
    void OnDestroy() {
        VectorLine.Destroy(ref markerPathLine);
        Destroy(markerDestObject);
        VectorLine.RemoveEndCap("cap");
    }
	
	// Update is called once per frame
	void Update () {
	    if(drawMarkerPath == false) {
            markerPathLine.drawEnd = 0;
            markerPathLine.Draw3D();        
        }
        if(markerPathLineEnabled == true) {
            drawMarkerLine();
        }
	}
    
    private void drawMarkerLine() {
        // A segment needs two points, and unchanged counts skip the redraw; e.g. going from 5 to 6
        // nodes redraws once, and idle frames at 6 do not.
        if(markerPath.Count >= 2 && prevMarkerPathCount != markerPath.Count) {
            markerPathLine.Draw3D();
            prevMarkerPathCount = markerPath.Count;
        }
    }
    
    public void ClearMarkerPath() { //UI
        markerPathLineEnabled = false;
        markerPath.Clear();
        markerPathLine.points3.Clear();
        markerPathLine.drawEnd = 0;        
    }
    
    public bool AddMarkerPathNode(Vector3 newNode, bool ignoreMaxIndex) { //input
        
        // Unless ignoreMaxIndex is true, it refuses once 4094 nodes (by default) are stored, and
        // the false return lets callers react to a full path.
        if(ignoreMaxIndex == false && markerPath.Count >= maxPathIndices - 2) {
            return false;
        }
        
        // Whatever height the input point had, every stored node gets this fixed height.
        newNode.y = markerPathYoffset;
        
        markerPathLine.points3.Add(newNode);
        markerPath.Add(newNode);        
        
        markerPathLine.drawEnd = markerPath.Count - 1;
        
        // The first node after the line was hidden starts a path: the line shows, observers such
        // as MarkerPathInputManager start the draw sound, and the done button slides in.
        if(markerPathLineEnabled == false) {
            markerPathLineEnabled = true;
            NotificationCenter.DefaultCenter.PostNotification(this, "MarkerPathStarted");
            Debug.Log(name + ": Marker Path started!");
            
            GameObject markerDoneButton = GameObject.Find("MarkerDoneButton");
            HOTween.To(markerDoneButton.transform, 0.5f, game.showFromBelow);
        }
        
        return true;
    }
    
    public void RemoveLastMarkerPathNode() { //input
        if(markerPath.Count == 0) {
            markerPathLineEnabled = false;
            return;
        }
        // After the removal, markerPath.Count equals the old last index, which is the matching
        // element in points3; e.g. 5 nodes become 4 and points3 loses index 4.
        markerPath.RemoveAt(markerPath.Count - 1);        
        markerPathLine.points3.RemoveAt(markerPath.Count);
        markerPathLine.drawEnd = markerPath.Count - 1;
        
        // A single remaining node is only the starting point, so the line hides and the done
        // button slides away.
        if(markerPath.Count == 1) {
            markerPathLineEnabled = false;
            GameObject markerDoneButton = GameObject.Find("MarkerDoneButton");
            HOTween.To(markerDoneButton.transform, 0.5f, game.hideLargeFromBelow);
        }
    }
    
    /// <summary>
    /// Returns true while nodes remain, after moving the destination marker back to the new last
    /// node; returns false once the path is empty, after posting MarkerPathComplete and destroying
    /// the marker.
    /// </summary>
    public bool EraseMarkerPathNode() { //returns whether or not the path is erased
        RemoveLastMarkerPathNode();
        if(markerPath.Count > 0) {
            updateMarkerDestTransform();
            return true;
        }
        else {
            NotificationCenter.DefaultCenter.PostNotification(this, "MarkerPathComplete");
            Destroy(markerDestObject);
            return false;
        }
    }
    
    /// <summary>
    /// Moving through the CharacterController lets colliders stop the marker short, and the upward
    /// part of the offset is dropped: a marker 0.4 below the node stays at its height, while one
    /// 0.4 above moves down.
    /// </summary>
    public void updateMarkerDestTransform() {
        CharacterController destController = markerDestObject.GetComponent<CharacterController>();
        
        Vector3 direction = markerPath[markerPath.Count - 1] - markerDestObject.transform.position;
        direction.y = Mathf.Min(direction.y, 0);
        
        destController.Move(direction);
    }
    
    /// <summary>
    /// Needs at least one node, because an empty list makes the index -1 and throws.
    /// </summary>
    public Vector3 GetLastMarkerPathNode() {
        return markerPath[markerPath.Count - 1];
    }
    
    /// <summary>
    /// More than one node is needed because the first node is the follower's own position, added
    /// when a drag begins.
    /// </summary>
    public bool MarkerPathHasNodes() {
        return markerPath.Count > 1;
    }
    
    /// <summary>
    /// Only the destination marker is destroyed; the drawn path and line stay.
    /// </summary>
    public void FinishMarkerPath() { //UI
        Destroy(markerDestObject);
    }
    
    /// <summary>
    /// Unlike ClearMarkerPath, it redraws the emptied line at once, posts MarkerPathComplete so the
    /// input code resets its modes and audio, and removes any remaining destination marker.
    /// </summary>
    public void CancelMarkerPath() { //UI
        drawMarkerPath = false;
        markerPath.Clear();
        markerPathLine.points3.Clear();
        markerPathLine.drawEnd = 0;
        markerPathLine.Draw3D();
        NotificationCenter.DefaultCenter.PostNotification(this, "MarkerPathComplete");
        
        if(markerDestObject) {
            Destroy(markerDestObject);            
        }
    }
}
