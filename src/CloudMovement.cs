using UnityEngine;
 
public class CloudMovement : MonoBehaviour {
    public Vector3 resetPos;
 
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
 
    /// <summary>
    /// Snaps back to resetPos before replaying the drift tween so each cycle starts from the same
    /// place.
    /// </summary>
    private void ResetClouds() {
        transform.position = resetPos;
        iTweenEvent.GetEvent(gameObject, "CloudsFullMovement").Play();
        
    }
}
