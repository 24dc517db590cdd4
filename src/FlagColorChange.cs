/*
 * Plays one of three color tweens, named colorWhite, colorRed and colorGreen, that are configured
 * as iTweenEvents on this GameObject.
 */
using UnityEngine;

public class FlagColorChange : MonoBehaviour
{
	void Start()
	{
	}
	

	void Update ()
	{
	}


    public void changeColorToWhite()
    {
        iTweenEvent.GetEvent(gameObject, "colorWhite").Play();
    }


    public void changeColorToRed()
    {
        iTweenEvent.GetEvent(gameObject, "colorRed").Play();
    }

    public void changeColorToGreen()
    {
        iTweenEvent.GetEvent(gameObject, "colorGreen").Play();
    }

}
