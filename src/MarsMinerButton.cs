/*
 * Shows a one-time store link button that hides itself for good once it has been clicked.
 */
using UnityEngine;

public class MarsMinerButton : MonoBehaviour
{
 
		
	// Use this for initialization
	void Start ()
    {
        // The flag lives in PlayerPrefs, so once set it hides the button in every later session.
        if (PlayerPrefs.GetInt("MarsMiner2HasBeenClicked") > 0)
        {
            gameObject.SetActive(false);
        }
    }
	
    void OnClick()
    {
        Application.OpenURL("market://details?id=com.example.GalaxyMiner");

        // The flag is written before hiding, so Start hides the button on every later load.
        PlayerPrefs.SetInt("MarsMiner2HasBeenClicked", 1);
        gameObject.SetActive(false);
    }
}
