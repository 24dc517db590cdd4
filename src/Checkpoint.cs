/*
 * Handles a numbered checkpoint flag. When the player touches it, it asks GameLogic whether the
 * checkpoint is passed and, if so, whether its child consumable can be eaten, then turns the flag
 * green or red and plays a matching sound. On the EnterDrawMode notification it shrinks out of
 * sight, and on EnterViewMode it grows back to its saved scale. When GameLogic reports Hard, the
 * tween is quicker and no particle is spawned.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
 
public class Checkpoint : MonoBehaviour {
    private GameLogic game;
    /// <summary>
    /// Passed to GameLogic.PassCheckpoint together with this component each time the player touches
    /// the flag.
    /// </summary>
    public int checkpointNumber = 9999;
    public GameObject appearParticle;
    public AudioClip passCheckpointSound;
    public AudioClip failCheckpointSound;
    public float energyValue = 20;
    private CheckpointConsumable consumable;
    /// <summary>
    /// Becomes true only once the checkpoint is passed and its consumable eaten; after that,
    /// touches only shake the flag.
    /// </summary>
    private bool consumed;
    private Vector3 startScale;
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
        game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
        // Captured before any tween runs so EnterViewMode can restore the original size after
        // EnterDrawMode has shrunk it.
        startScale = transform.localScale;
    }
 
	// Use this for initialization
	void Start () {
        if (!game) {
            Debug.LogWarning("Game Logic is not attached to Checkpoint: " + name);
        }
        if (!appearParticle) {
            Debug.LogWarning("No Appear Particle is attached to Checkpoint: " + name);
        }
        if (!passCheckpointSound) {
            Debug.LogWarning("No Pass Checkpoint Sound is attached to Checkpoint: " + name);
        }
        if (!failCheckpointSound) {
            Debug.LogWarning("No Fail Checkpoint Sound is attached to Checkpoint: " + name);
        }
        consumed = false;
    }
    
    // Update is called once per frame
    void Update () {
        
    }
 
    public void EnterDrawMode() {
        // The appear particle goes one unit below the flag's pivot, so a flag at y 2 spawns it at
        // y 1.
        Vector3 bottomPos = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);
        if (game.Hard) {
            // Get rid of the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
        }
        else {
            HOTween.To(gameObject.transform, 0.4f, 
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
            // The pooled particle is moved and rotated before it is activated.
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            obj.transform.position = bottomPos;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
        }
    }
 
    public void EnterViewMode() {
        Vector3 bottomPos = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);
        if (game.Hard) {
            // Bring back the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", startScale);
        }
        else {
            HOTween.To(gameObject.transform, 0.4f, 
                "localScale", startScale);
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            obj.transform.position = bottomPos;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
        }
    }
 
    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.tag == "Player" && !game.IsPlayerDead()) {
            // Play the flag shake animation
            GetComponentInChildren<FlagShake>().flagShake();
 
            // The whole pass/fail logic is skipped once the flag has paid out, so it is never
            // passed or failed twice.
            if (!consumed) {
                // If PassCheckpoint succeeds but EatConsumable refuses, nothing is set or played
                // and consumed stays false, so the next touch makes both calls again.
                if (game.PassCheckpoint(this, checkpointNumber)) {
                    if (game.EatConsumable(transform.position, energyValue)) {
                        // Eat the pie without redoing check checkpoint, etc...
                        consumable = gameObject.GetComponentInChildren<CheckpointConsumable>();
                        consumed = true;
                        consumable.Consume();
                        GetComponentInChildren<FlagColorChange>().changeColorToGreen();
                        AudioSource.PlayClipAtPoint(passCheckpointSound, Camera.main.transform.position);
                    }
                } else {
                    // A rejected checkpoint plays the fail sound and turns red but leaves consumed
                    // false, so the flag can still be passed on a later touch.
                    AudioSource.PlayClipAtPoint(failCheckpointSound, Camera.main.transform.position);
                    GetComponentInChildren<FlagColorChange>().changeColorToRed();
                }
            }
        }
    }
}
