/*
 * A click stops all HOTween tweens and loads the demo or the full main menu scene.
 */
using UnityEngine;

using Holoville.HOTween;

public class SkipIntro : MonoBehaviour
{
	public bool demo = false;
	
	void OnClick()
	{
		HOTween.Kill();
		
		if (demo)
			Application.LoadLevel("_Demo_MainMenu");
		else
			Application.LoadLevel("_MainMenu");
	}
}
