/*
 * Plays the flagShake iTweenEvent configured on this GameObject.
 */
using UnityEngine;

public class FlagShake : MonoBehaviour
{
	void Start()
	{
	}
	

	void Update ()
	{
	}



    public void flagShake()
    {
        iTweenEvent.GetEvent(gameObject, "flagShake").Play();
    }

}
