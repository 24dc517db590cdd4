/*
 * Controls the pie attached to a checkpoint flag. Checkpoint calls Consume once the checkpoint is
 * passed; Consume plays an eat particle and one of four random clips, then removes the pie at end
 * of frame. The ShowArrow and HideArrow notifications add and remove a pointer arrow above it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
 
public class CheckpointConsumable : MonoBehaviour {
    public GameObject eatParticle;
    public AudioClip eatClip1;
    public AudioClip eatClip2;
    public AudioClip eatClip3;
    public AudioClip eatClip4;
    public GameObject arrow;
    private GameObject arrowClone;
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowArrow");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideArrow");
    }
 
	// Use this for initialization
	void Start () {
        if (!eatParticle) {
            Debug.LogWarning("No Eat Particle is attached to Checkpoint Consumable: " + name);
        }
        if (!eatClip1 || !eatClip2 || !eatClip3 || !eatClip4) {
            Debug.LogWarning("Eat Audio Clip X is not attached to Checkpoint Consumable: " + name);
        }
    }
 
    public void Consume() {
        GameObject obj = CFX_SpawnSystem.GetNextObject(eatParticle, false);
        // Forcing y to 0 puts the particle at ground level under the pie, whatever the pie's
        // height.
        obj.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        obj.transform.rotation = Quaternion.Euler(270, 0, 0);
        obj.SetActive(true);
 
        // The int overload excludes the upper bound, so i is 0 to 3 and each clip has a one in
        // four chance.
        int i = Random.Range(0, 4);
        if (i == 0) {
            AudioSource.PlayClipAtPoint(eatClip1, Camera.main.transform.position);
        } else if (i == 1) {
            AudioSource.PlayClipAtPoint(eatClip2, Camera.main.transform.position);
        } else if (i == 2) {
            AudioSource.PlayClipAtPoint(eatClip3, Camera.main.transform.position);
        } else if (i == 3) {
            AudioSource.PlayClipAtPoint(eatClip4, Camera.main.transform.position);
        }
        StartCoroutine(WaitThenDestroy());
    }
 
    public void ShowArrow() {
        // The arrow hovers at height 5 over the pie and is parented to it, so destroying the pie
        // also removes the arrow.
        arrowClone = (GameObject)Object.Instantiate(arrow,
                new Vector3(this.transform.position.x, 5, this.transform.position.z), Quaternion.identity);
        arrowClone.transform.parent = this.transform;
        arrowClone.SetActive(true);
    }
 
    public void HideArrow() {
        // Destroys only the clone made by the most recent ShowArrow.
        Destroy(arrowClone);
    }
 
    private IEnumerator WaitThenDestroy() {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
