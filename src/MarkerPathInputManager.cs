/*
 * Turns mouse or touch presses into drawing and erasing of marker paths. The first frame of a
 * press raycasts pathInputObjectLayer and uses the hit collider's parent. A MarkerFollower starts
 * or resumes a path with a destination marker, or otherwise erases, and a DestinationObject
 * resumes dragging. While the press is held, the floor hit drags the destination marker, and the
 * gap it covers is filled with interpolated nodes through MarkerFollower.AddMarkerPathNode until
 * one lands in the finish sphere. Audio follows the MarkerPathStarted and MarkerPathComplete
 * notifications, and releasing a press that never became a drag sends MarkerFollowerTapped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MarkerPathInputManager : MonoBehaviour {
    
    private GameLogic game;
    public GameObject finish;
    
    public GameObject destObjectPrefab;
    
    public LayerMask pathInputObjectLayer;
    public LayerMask pathFloorLayer;
    
    /// <summary>
    /// Tap limits are seconds held and distance moved in viewport units, where 1 spans the whole
    /// screen; passing either one turns a follower press into a drag.
    /// </summary>
    public float maxTapDuration = 0.15f;
    public float maxTapDistance = 0.1f;
    /// <summary>
    /// The marker must travel this world distance before any nodes are added, and
    /// pathDistanceTuning sets the rough spacing of the interpolated nodes.
    /// </summary>
    public float minPathSegmentLength = 0.2f;
    public float pathDistanceTuning = 0.01f;
    
    private GameObject destObject;
    private GameObject objectOnPath;
    /// <summary>
    /// Set at the end of each pressed frame, so the pick-up raycast runs only on the first frame of
    /// a press.
    /// </summary>
    private bool mouseDownLastFrame;
    /// <summary>
    /// Interpolation starts from this point, and after each fill it becomes the newest added node.
    /// </summary>
    private Vector3 lastPosOnPath;
    
    /// <summary>
    /// The notification handlers below set and clear this; a follower press while a path is under
    /// way erases instead of drawing.
    /// </summary>
    private bool pathStarted;
    /// <summary>
    /// Set by an erase press so that holding over the follower keeps erasing one node per frame; it
    /// clears when the ray misses the input layer.
    /// </summary>
    private bool eraseStarted;
    
    private Vector3 initialClickPos;
    private float timeSwipeStarted;
    /// <summary>
    /// True from a follower press until the press moves or lasts past the tap limits.
    /// </summary>
    private bool isTap;
    
    public AudioClip drawSound, eraseSound;
    
    /// <summary>
    /// Raised when a node enters the finish zone so no more nodes are drawn during this press; only
    /// a new press on a MarkerFollower clears it.
    /// </summary>
    private bool turnShitOff = false; //because im dumb

    void Awake () {
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        if(!game) {
            Debug.Log("Game Logic is not attached to Marker Path Input Manager: " + name);
        }
        if(!finish) {
            Debug.Log("Finish is not attached to Marker Path Input Manager: " + name);
        }
        // An empty result means the mask holds no named layer.
        if(MaskToNames(pathInputObjectLayer).Length == 0) {
            Debug.LogError("No Path Input Object Layer defined! Please define a layer in the Marker Path Input Manager component");
        }
        if(MaskToNames(pathFloorLayer).Length == 0) {
            Debug.LogError("No Path Floor Layer defined! Please define a layer in the Marker Path Input Manager component");
        }
        if(!destObjectPrefab) {
            Debug.LogError("No Destination Object prefab defined! Please define a prefab in the Marker Path Input Manager component");
        }
        else if(!destObjectPrefab.GetComponent<DestinationObject>()) {
            Debug.LogError("Destination Object prefab (" + destObjectPrefab.name + ") must have the Destination Object component!");
        }
        
        // The looping source sits at the main camera's position, and its clip is swapped between
        // drawSound and eraseSound.
        GetComponent<AudioSource>().transform.position = Camera.main.transform.position;
        GetComponent<AudioSource>().loop = true;
        pathStarted = false;
        eraseStarted = false;
        
        // MarkerFollower posts both notifications, and the handlers below carry their names.
        NotificationCenter.DefaultCenter.AddObserver(this, "MarkerPathStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "MarkerPathComplete");
    }
    
    void MarkerPathStarted() {
        pathStarted = true;
        // Starts the looping draw sound as soon as a path gets its first node.
        GetComponent<AudioSource>().clip = drawSound;
        GetComponent<AudioSource>().Play();
    }
    
    void MarkerPathComplete() {
        // Posted on cancel or when erasing empties a path; resetting both modes lets the next
        // follower press draw again.
        pathStarted = false;
        eraseStarted = false;
        GetComponent<AudioSource>().Stop();        
    }
    
    /// <summary>
    /// Converts a layermask to an array of the text names for the layers included in the mask
    /// </summary>
    /// <param name="original"> The layermask to evaluate </param>
    /// <returns> String array of the layer names </returns>
    public static string[] MaskToNames (LayerMask original)
    {
        
        List<string> output = new List<string> (); // A list to hold our layer names

        // E.g. a mask of 5 has bits 0 and 2 set, so layers 0 and 2 are looked up; unnamed layers
        // are dropped, so the array can be shorter than the number of set bits.
        for (int i = 0; i < 32; ++i)
        { // Step through every layer
            int shifted = 1 << i; // Set a bit to the left a certain number of times (TO CHECK IF ACTIVE)
            if ((original & shifted) == shifted)
            { // If the layers overlap... (bitwise AND, must == the shifted value)
                string layerName = LayerMask.LayerToName (i); // Find out the name of that layer
                if (!string.IsNullOrEmpty (layerName))
                { // Only add if the name is valid
                    output.Add (layerName); //shoot it to the name list
                }
            }
        }

        return output.ToArray (); // export name list
    }
    
    void Update() {
        
        //when touch is pressed (not single tap)
        if(Input.GetMouseButton(0) 
            && game.viewModeShown == true && game.markerInUse == true) {
            // First frame of a press: work out what was grabbed.
            if(mouseDownLastFrame == false) {
                //test if ray hits marker
                RaycastHit hitInfo;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 
                    out hitInfo,Mathf.Infinity, pathInputObjectLayer)) {
                    // Returning here skips setting mouseDownLastFrame, so the next held frame
                    // repeats this pick-up test.
                    if(hitInfo.transform.parent == null) {
                        Debug.LogError(hitInfo.transform.name + " is using the PathInputObject layer, but does not have a parent object with either a MarkerFollower or a DestinationObject component!");
                        return;
                    }
                    GameObject obj = hitInfo.transform.parent.gameObject;
                    
                    // The start time and viewport point feed the tap test on later frames.
                    timeSwipeStarted = Time.time;
                    initialClickPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                    
                    if(obj.GetComponent<MarkerFollower>()) {
                        objectOnPath = obj;
                        MarkerFollower markerFollower = objectOnPath.GetComponent<MarkerFollower>();
                        // With an existing marker and no running path, drawing resumes from the
                        // old marker.
                        if(markerFollower.markerDestObject && 
                            pathStarted == false &&  //this first statement must be here b/c NameError
                            game.MarkerPathDrawingEnabled()) {
                            destObject = markerFollower.markerDestObject;
                            turnShitOff = false;
                        }
                        else if(pathStarted == false && game.MarkerPathDrawingEnabled()) {
                            // With no marker yet, one is spawned on the follower and linked both
                            // ways, so a later press on the marker finds its follower.
                            destObject = Instantiate(destObjectPrefab, objectOnPath.transform.position, objectOnPath.transform.rotation) as GameObject;
                            markerFollower.markerDestObject = destObject;
                            destObject.GetComponent<DestinationObject>().objectOnPath = objectOnPath;
                            turnShitOff = false;
                        }
                        else {
                            // With a path already running or drawing disabled, this press erases.
                            eraseStarted = true;
                            
                            if(markerFollower && markerFollower.MarkerPathHasNodes() == true) {
                                // Nodes inside the finish sphere are erased back to the last one
                                // outside, then one more node goes; the clip switches to
                                // eraseSound, but playback waits for the held erase branch.
                                while(IsInside(finish.GetComponentInChildren<SphereCollider>(), markerFollower.GetLastMarkerPathNode()) == true) {
                                    game.EraseMarkerPath();
                                }
                            }
                            
                            game.EraseMarkerPath();
                            turnShitOff = false;
                            GetComponent<AudioSource>().clip = eraseSound;
                        }
                        
                        // Interpolation starts at the follower, and the press counts as a tap
                        // until it moves or lasts too long.
                        lastPosOnPath = objectOnPath.transform.position;
                        isTap = true;
                    }
                    else if(obj.GetComponent<DestinationObject>()) {
                        // Grabbing the marker itself skips the tap test and continues the path
                        // from where the marker sits.
                        objectOnPath = obj.GetComponent<DestinationObject>().objectOnPath;
                        destObject = obj;
                        lastPosOnPath = destObject.transform.position;
                        isTap = false;
                        GetComponent<AudioSource>().clip = drawSound;
                    }
                    else {
                        Debug.LogError(obj.name + " has a PathInputObject child, but does not have either a MarkerFollower or a DestinationObject component!");
                    }
                }
            }
            else if(objectOnPath && destObject && game.MarkerPathDrawingEnabled() && turnShitOff == false) {
                
                // Later frames of a drawing press; once the flag is set at the finish, the press
                // goes to the erase branch instead.
                RaycastHit hit;
                
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 
                    out hit, Mathf.Infinity, pathFloorLayer)) {
                    
                    // Distance in viewport units and time since the press; with the defaults, a
                    // move of a tenth of the screen or a hold over 0.15 s ends the tap.
                    float deltaMagnitude = (Camera.main.ScreenToViewportPoint(Input.mousePosition) - initialClickPos).magnitude;
                    float deltaTime = Time.time - timeSwipeStarted;
                    
                    if(isTap == true) {
                        if(deltaMagnitude > maxTapDistance || deltaTime > maxTapDuration) {
                            // Becoming a drag discards the old path and seeds a new one with the
                            // follower's position; that first node shows the line and posts
                            // MarkerPathStarted.
                            objectOnPath.GetComponent<MarkerFollower>().ClearMarkerPath();
                            objectOnPath.GetComponent<MarkerFollower>().AddMarkerPathNode(objectOnPath.transform.position, false);
                            destObject.transform.position = objectOnPath.transform.position;
                            isTap = false;
                        }
                    }
                    
                    if(isTap == false) {
                        CharacterController destController = destObject.GetComponent<CharacterController>();
                        
                        // The marker aims at the floor hit with any upward part removed, and Move
                        // lets colliders stop it short.
                        Vector3 direction = hit.point - destObject.transform.position;
                        direction.y = Mathf.Min(direction.y, 0);
                        
                        destController.Move(direction);
                        
                        float actualDistance = Vector3.Distance(destObject.transform.position, lastPosOnPath);
                        // Nodes are added only once the marker has covered minPathSegmentLength;
                        // e.g. 0.25 units with tuning 0.01 gives numTimes 26, so Lerp fractions
                        // step by 1/26 toward the marker and place nodes about 0.01 apart.
                        if(actualDistance > minPathSegmentLength) {
                            int numTimes = Mathf.FloorToInt(actualDistance / pathDistanceTuning) + 1;
                            float segmentDistance = 1.0f / numTimes;
                            float step = segmentDistance;
                            Vector3 prevPoint = lastPosOnPath;
                            while(segmentDistance <= 1.0f && turnShitOff == false) {
                                Vector3 newNode;
                                if(destObject && objectOnPath) {
                                    newNode = Vector3.Lerp(prevPoint, destObject.transform.position, segmentDistance);
                                    // A false return means the path is full, so the sound reacts
                                    // only to accepted nodes; while drawing goes on, any pending
                                    // pause is cancelled.
                                    if(objectOnPath.GetComponent<MarkerFollower>().AddMarkerPathNode(newNode, false) == true) {
                                        if(GetComponent<AudioSource>().isPlaying == false) {
                                            GetComponent<AudioSource>().Play();
                                        }
                                        else {
                                            StopCoroutine("WaitThenPauseAudio");
                                        }
                                    }
                                    // Reaching the finish sphere reports the finish position to
                                    // the game and ends both this loop and all further drawing
                                    // during this press.
                                    if(IsInside(finish.GetComponentInChildren<SphereCollider>(), newNode) == true) {
                                        game.MarkerPathEnteredFinishZone(finish.transform.position);
                                        turnShitOff = true;
                                    }
                                    segmentDistance += step;
                                }
                                else {
                                    // If either object was destroyed during the loop,
                                    // interpolation stops.
                                    break;
                                }
                                // Later frames interpolate from the newest node, not from where
                                // the marker was dragged to.
                                lastPosOnPath = newNode;
                            }
                        }
                        else if(GetComponent<AudioSource>().isPlaying == true) {
                            // Too little movement this frame, so the sound pauses after a short
                            // delay unless a new node cancels the pause.
                            StartCoroutine("WaitThenPauseAudio");                            
                        }
                 
                        if(destObject && objectOnPath && game.MarkerPathDrawingEnabled() && turnShitOff == false) {
                            // Snaps the marker onto the path end at the fixed node height; when
                            // the path is full, this holds it at the last accepted node.
                            destObject.transform.position = objectOnPath.GetComponent<MarkerFollower>().GetLastMarkerPathNode();
                        }
                    }
                    else {
                        // Still a tap, so nothing is drawn and any sound stops.
                        if(GetComponent<AudioSource>().isPlaying == true) {
                            GetComponent<AudioSource>().Stop();
                        }
                    }
                }
            }
            else { //this means no path is being drawn, but a touch is being pressed -- eraser start
                
                // Held erase: each frame the ray stays on a follower with erase mode on, one node
                // is removed through the game; leaving the input layer ends erase mode.
                RaycastHit hitInfo;
                if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), 
                    out hitInfo,Mathf.Infinity, pathInputObjectLayer)) {
                    if(hitInfo.transform.parent == null) {
                        Debug.LogError(hitInfo.transform.name + " is using the PathInputObject layer, but does not have a parent object with either a MarkerFollower or a DestinationObject component!");
                        return;
                    }
                    GameObject obj = hitInfo.transform.parent.gameObject;  
                    
                    if(obj.GetComponent<MarkerFollower>() && eraseStarted == true) {
                        objectOnPath = obj;
                        bool erased = game.EraseMarkerPath();
                        // The erase sound starts only when a node was actually removed.
                        if(GetComponent<AudioSource>().isPlaying == false && erased == true) {
                            GetComponent<AudioSource>().clip = eraseSound;
                            GetComponent<AudioSource>().Play();
                        }
                    }
                }
                else {
                    eraseStarted = false;
                    if(GetComponent<AudioSource>().isPlaying == true) {
                            GetComponent<AudioSource>().Stop();
                        }
                }
            }
            
            mouseDownLastFrame = true;
        }
        else {
            // On release, a press still counted as a tap notifies the follower, and SendMessage
            // needs no receiver.
            if(objectOnPath != null && isTap == true) {
                objectOnPath.SendMessage("MarkerFollowerTapped", SendMessageOptions.DontRequireReceiver);
            }
            // References are dropped so the next press starts fresh.
            objectOnPath = null;
            destObject = null;
            mouseDownLastFrame = false;
            if(GetComponent<AudioSource>().isPlaying == true) {
                GetComponent<AudioSource>().Stop();
            }
        }
    }
    
    /// <summary>
    /// Casts from the point toward the collider's bounds centre, limited to that distance; a ray
    /// starting inside a collider does not hit it, so no hit means inside. E.g. a point 3 units
    /// outside a sphere of radius 1 hits its surface and returns false, and a null collider returns
    /// false.
    /// </summary>
    public static bool IsInside(Collider test, Vector3 point)
    {
        if(!test)
            return false;
        
        Vector3 center = test.bounds.center;
        Vector3 direction = (center - point);
        Ray ray = new Ray(point, direction);
        RaycastHit hitInfo;
        bool hit = test.Raycast(ray, out hitInfo, direction.magnitude);
        if(!hit) {
            return true;
        }
        else {
            return false;
        }
        
    }
    
    void OnDisable() {
    }
    
    /// <summary>
    /// Pauses the source after 0.2 s, unless StopCoroutine with this name cancels it first when a
    /// new node is added.
    /// </summary>
    IEnumerator WaitThenPauseAudio() {
        yield return new WaitForSeconds(0.2f);
        GetComponent<AudioSource>().Pause();
        yield break;
    }
}
