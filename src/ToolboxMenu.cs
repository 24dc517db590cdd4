/*
 * Plays this menu's named iTween show and hide events when ToolboxButton posts "ShowToolboxMenu"
 * or "HideToolboxMenu".
 */
using UnityEngine;
/// <summary>
/// toolbox menu shows up when toolbox button is pressed
/// </summary>
public class ToolboxMenu : MonoBehaviour
{
	
    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowToolboxMenu");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideToolboxMenu");
    }
    
    /// <summary>
    /// The event is looked up again each time, so it must exist on this object under that name.
    /// </summary>
    private void ShowToolboxMenu()
    {
        iTweenEvent showAnimationEvent = iTweenEvent.GetEvent(gameObject, "showToolboxMenu");
        showAnimationEvent.Play();
    }
    private void HideToolboxMenu()
    {
        iTweenEvent hideAnimationEvent = iTweenEvent.GetEvent(gameObject, "hideToolboxMenu");
        hideAnimationEvent.Play();
    }
}
