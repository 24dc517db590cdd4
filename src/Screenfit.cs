using UnityEngine;

/// <summary>
/// Scales a 10-unit Unity plane to fill an orthographic camera's view.
/// </summary>
public class ScreenFit : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		float planeHeight = Camera.main.orthographicSize * 2;
		float planeWidth = Camera.main.aspect * planeHeight;
		
		// Dividing by the sine of the camera pitch stretches the plane's depth so a tilted camera
		// still sees it edge to edge; at 90 degrees the factor is 1.
		float scaleAdjZ = planeHeight / 10.0f / Mathf.Sin(Camera.main.transform.eulerAngles.x * Mathf.Deg2Rad);
		float scaleAdjX = planeWidth / 10.0f;
		
		transform.localScale = new Vector3(scaleAdjX , 1, scaleAdjZ);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
