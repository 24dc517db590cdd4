using UnityEngine;

/// <summary>
/// Maps the Android back key (Escape) to the on-screen back, resume or pause button of the current
/// scene.
/// </summary>
public class AndroidBackButton : MonoBehaviour {

	public bool mainMenu; //bool to determine if main menu scene
	public bool game;
	
	void Start () {
	
	}
	
	void LateUpdate () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// In the main menu the back key triggers the back button when one is present; with no
			// back button it quits the app.
			if(mainMenu){ //if in main menu scene
				GameObject bb = GameObject.Find("BackButton");
				if(bb){
					BackButton bbsc = bb.GetComponent<BackButton>();
					if(bbsc){
						bbsc.OnClickPublic();
					}
				}else{
					Application.Quit();
				}
			}else if(game){ //if in game scene
				GameObject pb = GameObject.Find("PauseButton");
				GameObject rb = GameObject.Find("ResumeButton");
				// Resume is checked before pause, so when the game is paused the back key resumes
				// instead of pausing again.
				if (rb){ //if on a paused panel
					ResumeButton rbsc = rb.GetComponent<ResumeButton>();
					if(rbsc){
						rbsc.OnClickPublic();
					}
				} else if(pb){ //if in active game scene
					PauseButton pbsc = pb.GetComponent<PauseButton>();
					if(pbsc){
						pbsc.OnClickPublic();
					}
				}
			}
		}
	}
}
