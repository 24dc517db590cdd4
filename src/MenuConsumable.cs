/*
 * Shows and hides a pickup. Appear plays a sound and a pooled particle effect, then turns back on
 * every child mesh renderer and the first child box collider. When an object tagged Player enters
 * the trigger, it plays the eat effect and one of four random eat clips, then turns off those same
 * renderers and that collider, so the pickup is gone until Appear runs again.
 */
using UnityEngine;

public class MenuConsumable : MonoBehaviour
{
	public GameObject eatParticle;
	public GameObject appearParticle;
	
	public AudioClip appearClip;
	public AudioClip eatClip1;
	public AudioClip eatClip2;
	public AudioClip eatClip3;
	public AudioClip eatClip4;
	// Use this for initialization
	void Start ()
	{
		if (!eatClip1 || !eatClip2 || !eatClip3 || !eatClip4)
		{
			Debug.LogWarning("Eat Audio Clip X is not attached to Consumable: " + name);	
		}
	}
	
	public void Appear()
	{
		AudioSource.PlayClipAtPoint(appearClip, Camera.main.transform.position);
		GameObject effect = CFX_SpawnSystem.GetNextObject(appearParticle, false);	
		effect.transform.position = this.transform.position;
		effect.transform.rotation = Quaternion.Euler(90,0,0);
		effect.SetActive(true);
		
		MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renders)
		{
			renderer.enabled = true;
		}
		this.gameObject.GetComponentInChildren<BoxCollider>().enabled = true;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		//Handles collision between the consumable and the player
		if (collision.gameObject.tag == "Player")
		{
			GameObject effect = CFX_SpawnSystem.GetNextObject(eatParticle, false);	
			effect.transform.position = this.transform.position;
			effect.transform.rotation = Quaternion.Euler(270,0,0);
			effect.SetActive(true);
			
			// Random.Range with int arguments excludes the upper bound, so this gives 0 to 3, one
			// value per eat clip.
			int randomInt = Random.Range(0, 4);
			
			if (randomInt == 0)
			{
				AudioSource.PlayClipAtPoint(eatClip1, Camera.main.transform.position);
			}
			else if (randomInt == 1)
			{
				AudioSource.PlayClipAtPoint(eatClip2, Camera.main.transform.position);
			}
			else if (randomInt == 2)
			{
				AudioSource.PlayClipAtPoint(eatClip3, Camera.main.transform.position);
			}
			else if (randomInt == 3)
			{
				AudioSource.PlayClipAtPoint(eatClip4, Camera.main.transform.position);
			}
			
			MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer renderer in renders)
			{
				renderer.enabled = false;
			}
			
			// Only the first BoxCollider found on this object or its children is switched; any
			// others keep their state.
			this.gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
		}
	}
}
