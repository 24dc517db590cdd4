using UnityEngine;

/// <summary>
/// The dragon's path drawing, the PathFollower's counterpart of MarkerPathInputManager. A press on
/// the dragon starts a path (or erases the one it has, in draw mode), a press on its destination
/// object continues it, and dragging over the floor adds nodes up to the pointer until one lands
/// in the finish.
/// </summary>
public class PathInputManager : MonoBehaviour {

	private GameLogic game;
	public GameObject finish;

	public GameObject destObjectPrefab;

	public LayerMask pathInputObjectLayer;
	public LayerMask pathFloorLayer;

	/// <summary>
	/// This is the spacing in world units between path nodes.
	/// </summary>
	public float pathDistanceTuning = 0.1f;

	private bool mouseDownLastFrame;
	private bool drawing;
	private Vector3 lastPosOnPath;

	void Awake() {
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	}

	void Update() {
		if (!Input.GetMouseButton(0)) {
			mouseDownLastFrame = false;
			drawing = false;
		}
		else if (!mouseDownLastFrame) {
			mouseDownLastFrame = true;
			Press();
		}
		else if (drawing && game.PathDrawingEnabled()) {
			Drag();
		}
	}

	void Press() {
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, pathInputObjectLayer)
			|| hit.transform.parent == null) {
			return;
		}
		// As for the marker, the collider is a child of the dragon or of its destination object.
		GameObject obj = hit.transform.parent.gameObject;
		PathFollower follower = game.follower;
		if (obj == follower.destObject && follower.currentPath.Count > 0) {
			lastPosOnPath = follower.GetLastPathNode();
			drawing = true;
		}
		else if (obj != follower.gameObject) {
			return;
		}
		else if (!game.viewModeShown && follower.PathHasNodes()) {
			// ErasePath returns false once the path is empty.
			while (game.ErasePath()) {
			}
		}
		else if (game.PathDrawingEnabled()) {
			follower.ClearPath();
			Destroy(follower.destObject);
			follower.destObject = (GameObject)Instantiate(destObjectPrefab, follower.transform.position, follower.transform.rotation);
			follower.destObject.GetComponent<DestinationObject>().objectOnPath = follower.gameObject;
			lastPosOnPath = follower.transform.position;
			follower.AddPathNode(lastPosOnPath, false);
			drawing = true;
		}
		else {
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowDrawButtonArrow");
		}
	}

	void Drag() {
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, pathFloorLayer)) {
			return;
		}
		PathFollower follower = game.follower;
		Collider finishZone = finish.GetComponentInChildren<SphereCollider>();
		while (drawing && VectorXZ.Distance(lastPosOnPath, hit.point) >= pathDistanceTuning) {
			lastPosOnPath += VectorXZ.VectorTo(lastPosOnPath, hit.point).normalized * pathDistanceTuning;
			if (!follower.AddPathNode(lastPosOnPath, false)) {
				drawing = false;
			}
			else if (MarkerPathInputManager.IsInside(finishZone, lastPosOnPath)) {
				// This adds the finish as the last node and moves the destination object there.
				game.PathEnteredFinishZone(finish.transform.position);
				drawing = false;
			}
		}
		// The destination object follows the last node; leaving the finish zone tells Finish.
		follower.updateDestTransform();
	}
}
