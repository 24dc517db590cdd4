/*
 * Handles a gift box that may or may not appear in a level and that grants one item on touch: a
 * marker, an X-mark or an extra life, either fixed by prize or drawn at random. Start decides
 * whether the gift stays, using the saved Gift1Received and Gift2Received flags for the two story
 * gifts and a one in six roll otherwise. A gift that stays finds GameLogic and the three item
 * buttons by name and gets a glow particle child. Pickup records story gifts as received, adds the
 * item to its button, asks GameLogic to animate it and destroys the gift at end of frame.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
 
public class ConsumableGift : MonoBehaviour {
    private GameLogic game;
    public GameObject appearParticle;
    public GameObject glowParticle;
    public GameObject pickupMarkerPrefab;
    public GameObject pickupXMarkPrefab;
    public GameObject pickupExtraLifePrefab;
    private XMarkButton xMarkButton;
    private MarkerButton markerButton;
    private ExtraLifeButton extraLifeButton;
    private GameObject gp;
    public AudioClip giftboxClip;
    /// <summary>
    /// isFirstGift is checked before isSecondGift, so a gift with both set uses the Gift1Received
    /// flag.
    /// </summary>
    public bool isFirstGift = false;
    public bool isSecondGift = false;
 
    public enum prizeEnum {
        RandomPrize, XMark, Marker, ExtraLife
    }
 
    /// <summary>
    /// RandomPrize draws the item at pickup; every other value always gives that item.
    /// </summary>
    public prizeEnum prize = prizeEnum.RandomPrize;
    private Vector3 startScale;
    private bool eaten;
 
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterDrawMode");
        NotificationCenter.DefaultCenter.AddObserver(this, "EnterViewMode");
    }
	
	// Use this for initialization
	void Start () {
        // Only a true value keeps the gift; false leads to Destroy below.
        bool giftRemains = false;
        // Set when this gift is not a pending story gift and should instead get a random chance to
        // appear; outside story mode every gift gets that chance.
        bool newGame = !LevelMenuTracker.Instance.StoryMode;
 
        // Check whether the gift should be activated on story mode, level reset (a new game)
        if (LevelMenuTracker.Instance.StoryMode) {
            if (this.isFirstGift) {
                // A saved 0, or a key never saved, which GetInt reads as 0, means the story gift
                // is still pending, so it always appears. Once it has been received, it falls back
                // to the random roll like any other gift.
                int gift1 = PlayerPrefs.GetInt("Gift1Received");
                if (gift1 == 0) {
                    giftRemains = true;
                } else {
                    newGame = true;
                }
            } else if (this.isSecondGift) {
                int gift2 = PlayerPrefs.GetInt("Gift2Received");
                if (gift2 == 0) {
                    giftRemains = true;
                }
                else {
                    newGame = true;
                }
            } else {
                newGame = true;
            }
        }
 
        // Roll a dice to determine whether the gift should be activated in a new random game
        if (newGame == true) {
            // The int overload gives 0 to 5, so only diceNum 1 keeps the gift, a one in six
            // chance; a pending story gift skips the roll because newGame stays false.
            int diceNum = Random.Range(0, 6);
            if (diceNum == 1) {
                giftRemains = true;
            }
        }
 
        if (giftRemains == true) {
            // game, the buttons and gp are assigned only on this branch, and EnterDrawMode,
            // EnterViewMode and OnTriggerEnter use them without null checks.
            game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
            xMarkButton = GameObject.Find("XMarkButton").GetComponent<XMarkButton>();
            markerButton = GameObject.Find("MarkerButton").GetComponent<MarkerButton>();
            extraLifeButton = GameObject.Find("XtraLifeButton").GetComponent<ExtraLifeButton>();
            if (!game) {
                Debug.LogWarning("Game Logic does not exist in scene: " + name);
            }
            if (!giftboxClip) {
                Debug.LogWarning("Giftbox Audio Clip X is not attached to Consumable: " + name);
            }
            if (!xMarkButton) {
                Debug.LogWarning("X-Mark Button does not exist in scene: " + name);
            }
            if (!markerButton) {
                Debug.LogWarning("Marker Button does not exist in scene: " + name);
            }
            if (!extraLifeButton) {
                Debug.LogWarning("Extra Life Button does not exist in scene: " + name);
            }
            // The glow is parented to the gift, so it moves with it; it is hidden in draw mode and
            // shown again in view mode.
            gp = (GameObject)Object.Instantiate(glowParticle, transform.position, Quaternion.Euler(90, 0, 0));
            gp.transform.parent = gameObject.transform;
            gp.SetActive(true);
        } else {
            // Destroy takes effect at the end of the frame, so the scale assignment below still
            // runs.
            Destroy(gameObject);
        }
        startScale = transform.localScale;
    }
 
    public void EnterDrawMode() {
        if (game.Hard) {
            // Get rid of the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
        }
        else {
            HOTween.To(gameObject.transform, 0.4f,
                "localScale", new Vector3(0.001f, 0.001f, 0.001f));
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            obj.transform.position = transform.position;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
        }
        gp.SetActive(false);
    }
 
    public void EnterViewMode() {
        if (game.Hard) {
            // Bring back the consumable flag quickly
            HOTween.To(gameObject.transform, 0.1f,
                "localScale", startScale);
        }
        else {
            HOTween.To(gameObject.transform, 0.4f,
                "localScale", startScale);
            GameObject obj = CFX_SpawnSystem.GetNextObject(appearParticle, false);
            obj.transform.position = transform.position;
            obj.transform.rotation = Quaternion.Euler(90, 0, 0);
            obj.SetActive(true);
        }
        gp.SetActive(true);
    }
 
    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.tag == "Player" && !game.IsPlayerDead() && !eaten) {
            eaten = true;
            // eaten is set and the glow removed before any prize work.
            gp.SetActive(false);
            Destroy(gp);
 
            if (this.isFirstGift == true) {
                int gift1 = PlayerPrefs.GetInt("Gift1Received");
                // The flag only moves from 0 to 1, so a story gift stays received in later plays.
                if (gift1 == 0) {
                    PlayerPrefs.SetInt("Gift1Received", 1);
                }
            } else if (this.isSecondGift == true) {
                int gift2 = PlayerPrefs.GetInt("Gift2Received");
                if (gift2 == 0) {
                    PlayerPrefs.SetInt("Gift2Received", 1);
                }
            }
 
            switch (this.prize) {
                case prizeEnum.RandomPrize:
                    // i is 0 to 9: 0 or 1 gives a marker (20%), 2 to 8 an X-mark (70%), and 9 an
                    // extra life (10%); for example, i 5 gives an X-mark.
                    int i = Random.Range(0, 10);
                    if (i < 2) {
                        // Each prize spawns its pickup prefab at the gift, adds one to the
                        // matching button and asks GameLogic for the matching animation.
                        Object.Instantiate(pickupMarkerPrefab, transform.position, Quaternion.identity);
                        markerButton.AddMarker(1);
                        game.AnimateMarkerGift();
                    } else if (i < 9) {
                        Object.Instantiate(pickupXMarkPrefab, transform.position, Quaternion.identity);
                        xMarkButton.AddXMarks(1);
                        game.AnimateXMarkGift();
                    } else {
                        Object.Instantiate(pickupExtraLifePrefab, transform.position, Quaternion.identity);
                        extraLifeButton.AddExtraLives(1);
                        game.AnimateExtraLifeGift();
                    }
                    break;
                case prizeEnum.XMark:
                    Object.Instantiate(pickupXMarkPrefab, transform.position, Quaternion.identity);
                    xMarkButton.AddXMarks(1);
                    game.AnimateXMarkGift();
                    break;
                case prizeEnum.Marker:
                    Object.Instantiate(pickupMarkerPrefab, transform.position, Quaternion.identity);
                    markerButton.AddMarker(1);
                    game.AnimateMarkerGift();
                    break;
                case prizeEnum.ExtraLife:
                    Object.Instantiate(pickupExtraLifePrefab, transform.position, Quaternion.identity);
                    extraLifeButton.AddExtraLives(1);
                    game.AnimateExtraLifeGift();
                    break;
            }
            AudioSource.PlayClipAtPoint(giftboxClip, Camera.main.transform.position);
            // eaten keeps a second trigger before destruction from granting the prize again.
            StartCoroutine(WaitThenDestroy());
        }
    }
 
    private IEnumerator WaitThenDestroy() {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
