/*
 * Handles a pickup that gives the player energy. On touch it plays an eat particle and a random
 * eat sound, then offers the energy to GameLogic; if GameLogic accepts, it disables its collider
 * and removes itself at end of frame. Like the checkpoint flag, it shrinks on EnterDrawMode, grows
 * back to its saved scale on EnterViewMode, and shows or hides a pointer arrow on ShowArrow and
 * HideArrow.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
 
public class Consumable : MonoBehaviour {
    private GameLogic game;
    public GameObject eatParticle;
    public GameObject appearParticle;
    public AudioClip eatClip1;
    public AudioClip eatClip2;
    public AudioClip eatClip3;
    public AudioClip eatClip4;
    /// <summary>
    /// When false, mode changes only tween the scale and spawn no appear particle.
    /// </summary>
    public bool playAppearParticle = true;
    public float energyValue = 20;
    public GameObject arrow;
    private GameObject arrowClone;
    private Vector3 startScale;
    /// <summary>
    /// Set only after GameLogic accepts the energy; together with the disabled collider, it stops
    /// later touches from counting.
    /// </summary>
    private bool eaten;
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowArrow");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideArrow");
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        // Saved in Awake, before any tween, as the size EnterViewMode returns to.
        startScale = transform.localScale;
    }
 
	// Use this for initialization
	void Start () {
        if (!game) {
            Debug.LogWarning("Game Logic is not attached to Consumable: " + name);
        }
        if (!eatClip1 || !eatClip2 || !eatClip3 || !eatClip4) {
            Debug.LogWarning("Eat Audio Clip X is not attached to Consumable: " + name);
        }
    }
 
    public void EnterDrawMode() {
        // Hard uses a 0.1 second tween and skips the particle; otherwise the tween takes 0.4
        // seconds.
        if (game.Hard) {
            // Get rid of the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
        }
        else {
            HOTween.To(gameObject.transform, 0.4f, 
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
        	if (playAppearParticle) {
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            // Unlike Checkpoint, the appear particle spawns at the pickup's own position, not one
            // unit below it.
            obj.transform.position = transform.position;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
            }
        }
    }
 
    public void EnterViewMode() {
        if (game.Hard) {
            // Start the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", startScale);
        }
        else {
            HOTween.To(gameObject.transform, 0.4f, 
                "localScale", startScale);
            if (playAppearParticle) {
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            obj.transform.position = transform.position;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
            }
        }
    }
 
    public void ShowArrow() {
        // The arrow sits at height 3 here, lower than the height 5 used for checkpoint pies.
        arrowClone = (GameObject)Object.Instantiate(arrow,
                new Vector3(this.transform.position.x, 3, this.transform.position.z), Quaternion.identity);
        arrowClone.transform.parent = this.transform;
        arrowClone.SetActive(true);
    }
 
    public void HideArrow() {
        Destroy(arrowClone);
    }
 
    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.tag == "Player" && !game.IsPlayerDead()) {
            if (!eaten) {
                // Charge-up the particle system
                GameObject obj = CFX_SpawnSystem.GetNextObject(eatParticle, false);
                obj.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                obj.transform.rotation = Quaternion.Euler(270, 0, 0);
                obj.SetActive(true);
 
                // Random.Range(0, 4) on ints yields 0 to 3, picking one of the four clips with
                // equal chance.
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
 
                if (game.EatConsumable(transform.position, energyValue)) {
                    // Turn off the collider to avoid duplicating events
                    eaten = true;
                    gameObject.GetComponent<BoxCollider>().enabled = false;
                    StartCoroutine(WaitThenDestroy());
                }
            }
        }
    }
 
    private IEnumerator WaitThenDestroy() {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
