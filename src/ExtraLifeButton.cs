/*
 * Spends stored extra lives from PlayerPrefs and keeps the button's label and enabled state in
 * step with that stored count. Lives can only be used in story mode.
 */
using UnityEngine;
using Holoville.HOTween;

public class ExtraLifeButton : MonoBehaviour
{
	ScoreRotator scoreRot;
	GameLogic game;
	
	public bool forGameOverScreen;
	public bool disableClick;
	public GameObject particleEffectPrefab;

	// Use this for initialization
	void Start () {
		scoreRot = GameObject.Find("Rotator").GetComponent<ScoreRotator>();
		game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
		// The button starts disabled when no lives are stored or the game is not in story mode.
		int num = PlayerPrefs.GetInt("NumberOfExtraLives");
		GetComponentInChildren<UILabel>().text = num.ToString();
		if(num <= 0 || !LevelMenuTracker.Instance.StoryMode){
			DisableXtraLives();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The count is polled every frame so that lives added elsewhere, such as by BatchManager,
		// show up. This only ever enables the button; disabling happens in Start and OnClick.
		int num = PlayerPrefs.GetInt("NumberOfExtraLives");
		GetComponentInChildren<UILabel>().text = num.ToString();
		if(num > 0 && GetComponent<UIButton>().isEnabled == false && LevelMenuTracker.Instance.StoryMode){
			EnableXtraLives();
		} 
	}
	
	void OnClick() {
		if(!disableClick){
			int num = PlayerPrefs.GetInt("NumberOfExtraLives");
			if(num > 0){
				num--;
				PlayerPrefs.SetInt("NumberOfExtraLives", num);
				// The button is disabled after each use. If lives remain in story mode, Update
				// enables it again on the next frame, so a life can be spent several times in a
				// row.
				DisableXtraLives();
				scoreRot.AddExtraLife();
				// On the game-over panel, using a life also resumes play and closes that panel.
				// The close button is blocked for a second so it cannot also fire and run its own
				// path.
				if(forGameOverScreen){
					game.ResetPlayer();
					HOTween.To (GameObject.Find ("Panel-ExtraLife/Anchor/Offset").transform, 1f, game.hideMenu);
					GameObject.Find("Panel-ExtraLife/Anchor/Offset/Holder/CloseButton").
					           GetComponent<ExtraLifeBackButton>().Block();
				}

			}
		}
	}
	
	
	/// <summary>
	/// The new total is written to both the label and PlayerPrefs, for example 2 stored plus 3
	/// added gives 5.
	/// </summary>
	public void AddExtraLives(int numToAdd){
		int num = PlayerPrefs.GetInt("NumberOfExtraLives");
		num += numToAdd;
		GetComponentInChildren<UILabel>().text = num.ToString();
		PlayerPrefs.SetInt("NumberOfExtraLives", num);
		
		if(num > 0 && LevelMenuTracker.Instance.StoryMode){
			EnableXtraLives();
		}
	}
	
	void DisableXtraLives(){
		GetComponent<UIButton>().isEnabled = false;
	}
	
	void EnableXtraLives(){
		GetComponent<UIButton>().isEnabled = true;
		
	}
	
	/// <summary>
	/// The effect is parented to the button so it stays with it; each call creates a new instance.
	/// </summary>
	public void PlayParticleEffect(){ //called from other scripts
		GameObject go = (GameObject)Instantiate(particleEffectPrefab, transform.position, Quaternion.identity);
		go.transform.parent = transform;
		go.GetComponent<ParticleSystem>().Play();
	}
	
	
}
