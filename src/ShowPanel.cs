/*
 * Swaps two panels on click: it shows one and hides the other.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ShowPanel : MonoBehaviour
{
    public GameObject panelToShow;
    public GameObject panelToHide;
	
	// Use this for initialization
	void Start ()
    {
	}
	
    void OnClick()
    {
        NGUITools.SetActive(panelToShow, true);
        NGUITools.SetActive(panelToHide, false);
	}
}
