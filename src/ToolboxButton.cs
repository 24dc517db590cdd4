using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ToolboxButton : MonoBehaviour
{
    //is toolbox menu on the screen
    private bool menuIsShown;
    
    //disable this button, because we can't switch a lot off tools
    public bool disableClick = false;
	
	// Use this for initialization
	void Start ()
    {
        menuIsShown = false;
        
        // This tween moves the grandparent, not the parent, unlike the other buttons.
        HOTween.To(transform.parent.parent, 1f, new TweenParms().Prop("rotation", new Vector3(0f,0f,1f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
        HOTween.To(transform.parent.parent, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0f,-2.5f,0f), true).Loops(-1,LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
    void OnClick()
    {
        if (!disableClick)
        {
            //toggle menu
            if (!menuIsShown)
            {
                ShowMenu();
            }
            else
            {
                HideMenu();
            }
        }

    }
    
    
    //show tool box menu
    public void ShowMenu()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "ShowToolboxMenu");
        // menuIsShown only tracks what this button posted; ToolboxMenu listens for the same
        // notification names.
        menuIsShown = true;
    }
    
    //hide tool box menu
    public void HideMenu()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "HideToolboxMenu");
        menuIsShown = false;
    }
}
