using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ProgressBar : MonoBehaviour
{
    //the bar where can draw paths and amount currently used
    public PathFollower follower;
    
    //the slider of the progress bar
    private UISlider slider;
    

	// Use this for initialization
	void Start ()
    {
        slider = gameObject.GetComponentInChildren<UISlider>();
        HOTween.To(transform.parent, 1f, new TweenParms().Prop("rotation", new Vector3(0f,0f,2f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
	// Update is called once per frame
	void Update () {
        // energy is taken as 0 to 100 and scaled to the slider's 0 to 1 range; for example, 25
        // energy gives 0.25.
        slider.sliderValue = follower.energy / 100;
	}
}
