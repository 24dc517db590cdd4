using UnityEngine;

public class GroundScale : MonoBehaviour {
	public bool updateSizeOnly;
	
	//bkgrounds
	public Material world1BkgMaterial;
	public Material world2BkgMaterial;
	public Material world3BkgMaterial;
	public Material world4BkgMaterial;
	
    // Use this for initialization
    void Start() {
		//need this in SPLASH_SCREEN_SCENE
		if(updateSizeOnly) {
			ScaleGroundToMainCamera();
		}
		else {
	        // Any world other than 2, 3 or 4 falls back to the world 1 backdrop.
	        if (LevelMenuTracker.Instance.WorldMenu == 2) {
	            GetComponent<Renderer>().material = world2BkgMaterial;
	        }
	        else if (LevelMenuTracker.Instance.WorldMenu == 3) {
	            GetComponent<Renderer>().material = world3BkgMaterial;
	        }
	        else if (LevelMenuTracker.Instance.WorldMenu == 4) {
	            GetComponent<Renderer>().material = world4BkgMaterial;
	        }
			else {
				GetComponent<Renderer>().material = world1BkgMaterial;
			}
		}
    }
	
	//all ground prefabs have 10x10 base size
	public void ScaleGroundToMainCamera() {
		//get the dimensions
		float screenHeightInUnits = Camera.main.orthographicSize * 2;
		float screenWidthInUnits  = Camera.main.aspect * screenHeightInUnits;	
		
		//determine the resize for local scale
		//assumes cam is facing -y, but tilted (hence the sin)
		float zScale = (screenHeightInUnits/10) / Mathf.Sin(Camera.main.transform.eulerAngles.x * (Mathf.PI/180));
		// Example: aspect 1.6 with height 10 gives width 16, so xScale 1.6.
		float  xScale = screenWidthInUnits/10;
		transform.localScale = new Vector3(xScale, 1, zScale);
	}
}
