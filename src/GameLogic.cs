/*
 * Runs one level of a path-drawing game as a single MonoBehaviour: the player draws a path in draw
 * mode, presses Go, and the dragon rolls along it. While rolling, it eats consumables and passes
 * numbered checkpoints until it either reaches the finish (win) or dies. The class keeps the
 * shared level state (dead, viewModeShown, pathIsFinished, playerOnFinish, lives, stars, deaths)
 * that the other members read before acting. It tells other objects about mode changes through
 * NotificationCenter posts, and it drives HUD buttons through shared HOTween parameter sets that
 * Start builds. Scores and lives are saved to PlayerPrefs under keys built from the world and
 * level numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

[RequireComponent (typeof (AudioSource))]
public class GameLogic : MonoBehaviour {
	
	public bool isFinalLevelInWorld; // set this to true if this is the final level in the world (for determining score)
	
	/// <summary>
	/// Level score set by CheckWinConditions from calculateLevelScore; addToScore and getScore read
	/// and change it afterward.
	/// </summary>
	private int score; // for determining score
	/// <summary>
	/// Scene-set ceiling that GetStarRating divides into halves and quarters to pick the star
	/// rating.
	/// </summary>
	public int maxScore;
	/// <summary>
	/// Lives given at level 1 of a story world; later levels of that world load the saved count
	/// instead.
	/// </summary>
	public int startingNumLivesStory = 5;
	
	// Common
	protected int numDeaths;
	/// <summary>
	/// Initialised to 0 in Start and not otherwise changed by the members shown.
	/// </summary>
	protected int numPaths;
	public int startingNumLivesArcade;
	protected int numLives;
	protected int numStars;
	public int world { get; private set; }
	public int level { get; private set; }
	/// <summary>
	/// Scoring constants: each star earned adds 20, a level starts from 100 before energy and death
	/// penalties, and each remaining life is worth 100 at the end of a story world.
	/// </summary>
	private int Score_Stars = 20;
	private int Score_Start = 100;
	private int Score_Lives = 100;
	
	// Character controller	
	public PathFollower follower;
	
	// Star dragon controllers
	public PathFollowerChild starFollower1;
	public PathFollowerChild starFollower2;
	public PathFollowerChild starFollower3;
	public PathFollowerChild starFollower4;
	public PathFollowerChild starFollower5;	
	
	// Fast forward logic
	private float origMoveSpeed;
	/// <summary>
	/// Set in Start to 2.5 times the walker's original speed. FastForward applies it to the dragon
	/// and all five star followers; UndoFastForward restores origMoveSpeed.
	/// </summary>
	private float fastMoveSpeed;
			
	//Marker logic
	public MarkerFollower markerFollower;

	//Energy and Stars logic
	protected int totalConsumables;
	/// <summary>
	/// Counts eats since Start. It is compared with totalConsumables for exact equality, so the
	/// finish is opened only on the call that reaches the total.
	/// </summary>
	protected int numConsumablesEaten;
	protected bool consumableConditionsMet;
	
	/// <summary>
	/// Counted once in Start from objects tagged "Checkpoint"; zero makes checkpointConditionsMet
	/// true from the start.
	/// </summary>
	protected int totalCheckpoints;
	protected int numCheckpointsPassedInOrder;
	/// <summary>
	/// Number of the checkpoint that must be passed next. It starts at 1, so checkpoints are
	/// expected to be numbered 1, 2, 3 in order.
	/// </summary>
	protected int nextCheckpoint;
	protected bool checkpointConditionsMet;
	
	/// <summary>
	/// Gate read through PathDrawingEnabled(); EnablePathDrawing refuses to set it while
	/// playerOnFinish is true.
	/// </summary>
	protected bool pathDrawingEnabled;
	protected bool markerPathDrawingEnabled;
	/// <summary>
	/// Set by PlayerOnFinish and cleared only by ResetPlayer; while it is true, path drawing cannot
	/// be re-enabled.
	/// </summary>
	protected bool playerOnFinish;
	/// <summary>
	/// True while the drawn path ends inside the finish zone. Go does nothing unless it is set, and
	/// the marker and X-mark handlers show or hide the Go button according to it.
	/// </summary>
	protected bool pathIsFinished;

	//X-Marks the Spot logic
	public GameObject xMarkPrefab;
	/// <summary>
	/// Holds the X mark placed by StartXMarkMovement until FinishXMarkMovement releases it or
	/// CancelXMarkMovement destroys it; both of those read it, so one of them must follow a start.
	/// </summary>
	private GameObject currentXMark;
	/// <summary>
	/// Read by EraseMarkerPath, which only erases marker nodes while a marker path is being drawn.
	/// </summary>
	public bool markerInUse { get; private set; }
	public bool xMarkInUse { get; private set; }
	
	//View mode logic
	protected int originalCameraMask;
	/// <summary>
	/// Guards every death handler, EatConsumable, CheckWinConditions and PlayerOnFinish, so only
	/// the first death in a run counts. ResetPlayer acts only while it is set, and SetPlayerDeath
	/// is the member that changes it from outside.
	/// </summary>
	private bool dead;
		
	//Deathmarkers
    public UnityEngine.Object grassDeathmarker;
    public UnityEngine.Object desertDeathmarker;
    public UnityEngine.Object iceDeathmarker;
    public UnityEngine.Object lavaDeathmarker;
	/// <summary>
	/// Chosen in Start from the world number (2 desert, 3 ice, 4 lava, anything else grass) and
	/// placed where the dragon dies.
	/// </summary>
	UnityEngine.Object deathMarker;
	
	//FSMs that control through game particle effects
	private PlayMakerFSM endGameFsm;
	private PlayMakerFSM loseGameFsm;
	
	//Sounds for changing views etc.
	public AudioClip appearSound;
	public AudioClip disappearSound;
	public AudioClip dragonRollSound;
	public AudioClip victorySound;
	public AudioClip pointTallySound;
	public AudioClip highScoreSound;
	
	//Particles for appearing objects
	public GameObject appearParticle;
	public GameObject highScorePartices;
	
	//Keep track of star rating
	private int starRating;
	/// <summary>
	/// True in view mode and false in draw mode. It starts true, Go sets it back to true, and
	/// ErasePath and the mode switches check it before acting.
	/// </summary>
	public bool viewModeShown { get; private set; }
	public bool isHighScore { get; private set; }
	/// <summary>
	/// Story-world total before the lives bonus, filled by CheckHighScore and raised by
	/// AddToFinalScore.
	/// </summary>
	public int finalScoreWithoutLivesBonus { get; private set; }
	
	//Menu buttons
    private GameObject markerDoneButton;
	private GameObject markerCancelButton;
	private GameObject xmarkDoneButton;
	private GameObject xmarkCancelButton;
	private GameObject toolboxButton;
	private GameObject drawButton;
	private GameObject viewButton;
	private GameObject pauseButton;
	private GameObject fastForwardButton;
	private GameObject energyBarSlider;
	private GameObject goButton;
	private GameObject xMarkButton;
 	public GameObject retryLevelPanelArcade;
 	public GameObject retryLevelPanelStory;
	public GameObject extraLifePanelStory;
    public GameObject levelCompletePanelArcade;
	public GameObject levelCompletePanelStory;
 	public GameObject videoAdPreviousPanel;
 	public GameObject videoAdPreviousButton;
	private GameObject markerButton;
	private GameObject extraLifeButton;

	//Tween paramaters for animations
	public Holoville.HOTween.TweenParms showFromBelow { get; private set; }
	/// <summary>
	/// Each of these HOTween parameter sets moves a UI transform's localPosition to a fixed point.
	/// They are shared by every tween call in this class, so changing one (as ShowRetryQuitMenu
	/// does with showMenu's delay) affects later tweens that use it.
	/// </summary>
	public Holoville.HOTween.TweenParms hideFromAbove { get; private set; }
	public Holoville.HOTween.TweenParms hideSmallFromBelow { get; private set; }
	public Holoville.HOTween.TweenParms hideLargeFromBelow { get; private set; }
 	public Holoville.HOTween.TweenParms showMenu { get; private set; }	
 	public Holoville.HOTween.TweenParms hideMenu { get; private set; }	

	
	//DEBUG TEST: Set to true if we want to test in story mode from an arcade level
	public bool DEBUGTestStoryMode;
	
	//Music controller
	private PerpetualMusic music;
	
	//Star controler
	private StarController starControl;
	
	//score rotator
	private ScoreRotator scoreRot;
	
	//particles shown on mode changes if "Hard"
	public GameObject DrawParticle;
	public GameObject ViewParticle;
	public GameObject GoParticle;
	public bool Hard;
	
	//Spike trap sound stuff
	public AudioClip spikeTransitionSound;      
	/// <summary>
	/// Up to three overlapping spike-trap sounds, reused by PlaySpikeTrapSound once they stop
	/// playing.
	/// </summary>
	AudioSource spikeTrapAudioSource1;
	AudioSource spikeTrapAudioSource2;
	AudioSource spikeTrapAudioSource3;
	
	int totalConsumablesEaten;
	/// <summary>
	/// Set by Go and cleared by each death handler; WaitThenEnableToolButtons reads it to decide
	/// whether to close the toolbox.
	/// </summary>
	public bool rolling;
	
	/// <summary>
	/// Runs after Awake, so StoryMode may already have been forced on by DEBUGTestStoryMode. It
	/// counts checkpoints and consumables, sets the lives, looks up buttons and panels by scene
	/// path, and builds the shared tween parameters that later methods depend on.
	/// </summary>
	void Start () {
		world = LevelMenuTracker.Instance.WorldMenu;
		level = LevelMenuTracker.Instance.Level;
		
		//set up tracking variables
		totalCheckpoints = GameObject.FindGameObjectsWithTag("Checkpoint").Length;
		totalConsumables = GameObject.FindGameObjectsWithTag("Consumable").Length;
		numConsumablesEaten = 0;
		numCheckpointsPassedInOrder = 0;
		nextCheckpoint = 1;

		// Deaths start at 1, not 0, because calculateLevelScore divides by this count: a first-try
		// win divides by 1, and each death raises the divisor.
		numDeaths = 1;
		numPaths = 0;
		
		numStars = 0;
		
		dead = false;
		
		// Captured before any fast-forward so UndoFastForward can restore it. With a moveSpeed of
		// 4, fastMoveSpeed becomes 10.
		origMoveSpeed = follower.walker.moveSpeed;
		fastMoveSpeed = origMoveSpeed * 2.5f;
		
		if (LevelMenuTracker.Instance.StoryMode){
			//set the number of hearts
			if (level==1){
				numLives= startingNumLivesStory;
				string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
				PlayerPrefs.SetInt(storyPrefString+"NumLives",numLives);
			}else{
				numLives = PlayerPrefs.GetInt("World" + world.ToString() + "NumLives");
			}
		}else{
			numLives = startingNumLivesArcade;
		}
		
		// With no checkpoints or no consumables in the level, that win condition counts as met
		// from the start.
		checkpointConditionsMet = (totalCheckpoints==0);
		consumableConditionsMet = (totalConsumables==0);
		
		pathDrawingEnabled = false;
		markerPathDrawingEnabled = false;
		playerOnFinish = false;
		pathIsFinished = false;
		
		markerInUse = false;
		xMarkInUse = false;
		viewModeShown = true;

		// Saved camera culling mask; the mode switches later add or remove single layer bits from
		// Camera.main.cullingMask.
		originalCameraMask = Camera.main.cullingMask;
				
		// endGameFsm receives the star events in AnimateStarRating. loseGameFsm is taken from the
		// story or arcade retry panel according to the mode and plays the failure sound.
		endGameFsm = (PlayMakerFSM)levelCompletePanelArcade.GetComponent(typeof(PlayMakerFSM));
		
		if (LevelMenuTracker.Instance.StoryMode){
			loseGameFsm = (PlayMakerFSM)retryLevelPanelStory.GetComponent(typeof(PlayMakerFSM));
		}else{
	    	loseGameFsm = (PlayMakerFSM)retryLevelPanelArcade.GetComponent(typeof(PlayMakerFSM));
		}
				
		//Get all of our buttons
        markerDoneButton= GameObject.Find("MarkerDoneButton");
        markerCancelButton = GameObject.Find("MarkerCancelButton");
		xmarkDoneButton= GameObject.Find("XMarkDoneButton");
        xmarkCancelButton = GameObject.Find("XMarkCancelButton");
		toolboxButton = GameObject.Find("ToolButton Anchor/Container/offset");
        drawButton = GameObject.Find("DrawButton");
        viewButton = GameObject.Find("ViewButton");
        pauseButton = GameObject.Find("PauseButton");
        energyBarSlider = GameObject.Find("Energy Bar Slider");
        fastForwardButton = GameObject.Find("FastForwardButton");
        goButton = GameObject.Find("GoButton");
		xMarkButton = GameObject.Find("XMarkButton");
		markerButton = GameObject.Find("MarkerButton");
		extraLifeButton = GameObject.Find("XtraLifeButton");
		
		//find the music player object, if it exists
		GameObject musicPlayer = GameObject.Find("MusicPlayer");
		// Music is optional. Every later use checks music first, so a scene without a MusicPlayer
		// object still runs.
		if (musicPlayer){
			//set up the music, currently with default music
			music = musicPlayer.GetComponent<PerpetualMusic>();
			music.SwitchToDrawMusic(2.0f, 1.0f);
		}
		
		//get star controller
		starControl = GameObject.Find("_StarController").GetComponent<StarController>();
		
		//get score rotator component
		scoreRot = GameObject.Find("Rotator").GetComponent<ScoreRotator>();
		
		// Pushes an empty string to ScoreFlash's local queue.
		ScoreFlash.Instance.PushLocal(string.Empty);
		isHighScore = false;
		
		int checkpointHelpScreenShown = PlayerPrefs.GetInt("PopUpHelpScreenCheckpointShown");
		int basicHelpScreenShown = PlayerPrefs.GetInt("PopUpHelpScreenBasicShown");
		//show the basic help screen
		if (basicHelpScreenShown<=0){
			GameObject.Find("_Level_Basics/_HUD Menu/UI Camera/_PopUpHelp").GetComponent<PopUpHelpScreen>().ShowHelpScreenBasics();
		}
		
		//show the checkpoint help screen NOTE: only shown if this level has checkpoints
		if (totalCheckpoints > 0 && checkpointHelpScreenShown <=0){
			GameObject.Find("_Level_Basics/_HUD Menu/UI Camera/_PopUpHelp").GetComponent<PopUpHelpScreen>().ShowHelpScreenCheckpoint();
		}
		
		//Setup for all tweening animations: show from below, hide from above, etc.
		//Using a delay for the initial animation, because "Go" events happen after the start
		showFromBelow = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).Delay(0.5f);
		hideFromAbove = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 110, 0)).Ease(EaseType.EaseInBack);
		hideSmallFromBelow = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, -110, 0)).Ease(EaseType.EaseInBack);
		hideLargeFromBelow = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, -200, 0)).Ease(EaseType.EaseInBack);
		showMenu = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 2.5f, 0)).Ease(EaseType.EaseOutBack);	
		hideMenu = new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 1000, 0)).Ease(EaseType.EaseInBack);	
		
		
		if (LevelMenuTracker.Instance.WorldMenu==2){
			deathMarker = desertDeathmarker;
		}else if (LevelMenuTracker.Instance.WorldMenu==3){
			deathMarker = iceDeathmarker;
		}else if (LevelMenuTracker.Instance.WorldMenu==4){
			deathMarker = lavaDeathmarker;
		}else{
			deathMarker = grassDeathmarker;
		}
		
		//check if the player has muted the sound
		int isMuted = PlayerPrefs.GetInt("isMuted");
		
		//if the player is muted, turn the volume off
		if (isMuted==1){
			AudioListener.volume = 0;
		}else{
			AudioListener.volume = 0.25f;
		}

		totalConsumablesEaten = PlayerPrefs.GetInt("TotalNumConsumablesEaten");
	}

	/// <summary>
	/// Unity calls Awake before Start. HOTween must be initialised before Start or any button
	/// handler creates tweens, and the debug story-mode switch must be set before Start reads
	/// StoryMode.
	/// </summary>
	void Awake(){
		// Initialize HOTween
		HOTween.Init(false, true, true);
		
		//set the audio source on the game object to be located right on top of the camera
		gameObject.GetComponent<AudioSource>().transform.position = Camera.main.transform.position;
		
		//make all start sounds loop infinitely, by default
		gameObject.GetComponent<AudioSource>().loop = true;
		
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
		//For testing only - turn Story Mode on
		if (DEBUGTestStoryMode){
			LevelMenuTracker.Instance.StoryMode = true;
		}
		
		//listen for spike trap sound notifications
		NotificationCenter.DefaultCenter.AddObserver(this, "PlaySpikeTrapSound");
	}
	
	/// <summary>
	/// Starts the roll, but only when the drawn path ends in the finish zone. It clears
	/// pathIsFinished, so pressing Go again does nothing until a new path is finished. From view
	/// mode it reveals the DrawPath layer and moves at once. From draw mode it first shows every
	/// layer except the input and marker layers, then enters view mode (after 0.65 s if Hard) and
	/// starts moving after 0.7 s.
	/// </summary>
	public void Go(){
		if (pathIsFinished){
			//If we are in view mode, then we should draw just the chosen path on Go
			if (viewModeShown){
				Camera.main.cullingMask = Camera.main.cullingMask | (1 << LayerMask.NameToLayer("DrawPath"));
				EnableMovement();
			}
			//If we are in draw mode, then we should draw both paths on Go
			else{
				// -1 sets every culling bit, so the camera draws all layers before the two editing
				// layers are masked out.
				Camera.main.cullingMask = -1;
				Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("PathInputObject"));
				Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Marker"));
				AudioSource.PlayClipAtPoint(appearSound, Camera.main.transform.position);
				if (Hard)
				{
					Instantiate(GoParticle,new Vector3(0f,7f,-7f), Quaternion.Euler(310,180,180))			;
					StartCoroutine(WaitThenSendViewModeNotification());
				}
				else
				{
					NotificationCenter.DefaultCenter.PostNotification(this, "EnterViewMode");
				}
				StartCoroutine(WaitThenEnableMovement());
			}
			
			// The follower stops adding to its drawn path and shows the trail behind it while
			// rolling. WaitThenMove sets drawPath back to true once movement begins.
			follower.drawPath = false;
			follower.drawPathBehind = true;
			follower.drawPathInFront = false;
			DisablePathDrawing();
			
			viewModeShown = true;
			pathIsFinished = false;

			if (music){
				music.SwitchToRollMusic(1.5f,1.0f);
			}
			
			//Show the energy bar while rolling
			HOTween.To(energyBarSlider.transform, 0.5f, showFromBelow);
			NotificationCenter.DefaultCenter.PostNotification(this, "EnterGoMode");
			rolling=true;
		}
    } //End of Go

	/// <summary>
	/// In Hard mode the view-mode notification waits 0.65 s so the Go particle can play first.
	/// </summary>
	private IEnumerator WaitThenSendViewModeNotification(){
		yield return new WaitForSeconds(.65f);
		NotificationCenter.DefaultCenter.PostNotification(this, "EnterViewMode");
	}
	
	/// <summary>
	/// This 0.7 s wait comes on top of the curl-in time that EnableMovement waits for, so movement
	/// from draw mode starts after both delays.
	/// </summary>
	private IEnumerator WaitThenEnableMovement(){
		yield return new WaitForSeconds(.7f);
		EnableMovement();
	}
	
	/// <summary>
	/// Returns false and changes nothing once the player is dead; otherwise it counts the eat and
	/// adds energyValue to the dragon. On the eat that makes the count equal totalConsumables, it
	/// marks the condition met and posts the notifications that open the finish.
	/// </summary>
	public bool EatConsumable(Vector3 pos, float energyValue){
		if (!dead){
			numConsumablesEaten++;
			follower.addEnergy(energyValue);
			if (numConsumablesEaten == totalConsumables){
				consumableConditionsMet = true;
				//send out a notification that the player got the last leaf and it's time to open the portal
				NotificationCenter.DefaultCenter.PostNotification(this, "startFinishGlow");
				NotificationCenter.DefaultCenter.PostNotification(this, "ToggleFinishSpikeTrap");
			}
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Only the checkpoint numbered nextCheckpoint counts. For example, with 3 checkpoints, passing
	/// 1 then 3 returns true then false, and nextCheckpoint stays at 2. The condition becomes met
	/// when the in-order count reaches totalCheckpoints.
	/// </summary>
	public bool PassCheckpoint(Checkpoint cp, int cpNum){
		bool passedCheckpoint = false;
		if (cpNum == nextCheckpoint){
			numCheckpointsPassedInOrder++;
			nextCheckpoint++;
			passedCheckpoint = true;
		}
		// This is checked on every call, including rejected ones, so it simply reflects the
		// in-order count so far.
		if (numCheckpointsPassedInOrder==totalCheckpoints){
			checkpointConditionsMet = true;
		}
		return passedCheckpoint;
	}

	/// <summary>
	/// Runs the win sequence only if the player is alive and both the consumable and checkpoint
	/// conditions are met; otherwise it does nothing. In story mode it either adds this level's
	/// total to the world's running score and advances CurrentLevel, or, on the world's last level,
	/// unlocks the next world and settles the high score. It then records progress, counts the
	/// completion, and schedules the results menu.
	/// </summary>
	public void CheckWinConditions(Vector3 pos){
		if (!dead){
			if (consumableConditionsMet && checkpointConditionsMet){
				follower.GetComponent<DragonAnimation>().PlayerFinishWin();
				
				//fade the music audio out
				if (music){
					music.FadeOutRollMusic(1.25f);
				}
				
				//this will ensure the player doesn't hear lava lapping sounds after winning the game
				GetComponent<AudioSource>().loop = false;
				// Replaces the looping roll clip and starts the victory clip after 1.25 s,
				// matching the music fade-out time.
				GetComponent<AudioSource>().clip = victorySound;
				GetComponent<AudioSource>().PlayDelayed(1.25f);
				
				//Calculate SCORE for the level based on energy and number of deaths
				score = calculateLevelScore();

				if (LevelMenuTracker.Instance.StoryMode){
					string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
					
					//add the current score to a running tally
					int storyModeTotalScore = calculateTotalScore();
					
					//unlock next world by saving the world number in prefs
					if (isFinalLevelInWorld){
						// WorldsUnlocked only ever rises: finishing world 2 sets it to 3 unless it
						// is already 3 or more.
						if (PlayerPrefs.GetInt("WorldsUnlocked")<world+1){
							PlayerPrefs.SetInt("WorldsUnlocked",world+1);
						}
						// On the world's last level the running score is not updated here.
						// CheckHighScore adds this level's total itself and then resets the
						// world's story keys.
						CheckHighScore();
					}else{
						PlayerPrefs.SetInt(storyPrefString+"CurrentScore", PlayerPrefs.GetInt(storyPrefString+"CurrentScore") + storyModeTotalScore);
						//move to the next level
						PlayerPrefs.SetInt(storyPrefString+"CurrentLevel", level + 1);
					}
					
					//save the level progress so we can go there in story mode
					string progressPrefString = "World" + world.ToString() + "Progress";
					int progress = PlayerPrefs.GetInt(progressPrefString);
					// Progress stores the highest level completed, so replaying an earlier level
					// never lowers it.
					if (progress < level){
						PlayerPrefs.SetInt(progressPrefString,level);
					}
				}			

				//track number of levels complete (for showing optional video ad)
				PlayerPrefs.SetInt("NumberOfLevelCompletions",PlayerPrefs.GetInt("NumberOfLevelCompletions")+1);
				
				// The results menu appears after a delay. The pause button, energy bar and
				// fast-forward button are hidden at once.
				StartCoroutine(WaitThenShowNextLevelMenu());
				
				HOTween.To(pauseButton.transform, 0.5f, hideFromAbove);
				HOTween.To(energyBarSlider.transform, 0.5f, hideSmallFromBelow);
				HOTween.To(fastForwardButton.transform, 0.5f, hideLargeFromBelow);
			}
		}		
	}

	/// <summary>
	/// Story-mode results: rotates the score display, waits 0.5 s, then starts the star and
	/// score-count animations.
	/// </summary>
	private IEnumerator WaitThenCountLevelPoints(){
		iTweenEvent.GetEvent(GameObject.Find("Rotator"), "rotateToScore").Play();
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(WaitThenAnimateStars());
	}
	
	/// <summary>
	/// Posts the level-score flash, then after 1 s posts the notifications that start score
	/// counting and star animation. The tally sound plays only in story mode.
	/// </summary>
	private IEnumerator WaitThenAnimateStars(){
		NotificationCenter.DefaultCenter.PostNotification(this, "FlashLevelScore");
		yield return new WaitForSeconds(1.0f);
		if (LevelMenuTracker.Instance.StoryMode){
			//play the point tally sound
			AudioSource.PlayClipAtPoint(pointTallySound, Camera.main.transform.position);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "EndScoreCounting");
		NotificationCenter.DefaultCenter.PostNotification(this, "StartScoreLabelCounting");
		NotificationCenter.DefaultCenter.PostNotification(this, "AnimateNumStars");
	}
	
	/// <summary>
	/// Story mode waits a fixed 2.5 s. Arcade waits one second per remaining life plus one, so 3
	/// lives wait 4 s. Arcade also saves the star rating for this world and level, but only if it
	/// beats the saved one.
	/// </summary>
	IEnumerator WaitThenShowNextLevelMenu(){
		float timeToWait = 2.5f;
		if (!LevelMenuTracker.Instance.StoryMode){
			timeToWait = 1.0f * numLives + 1.0f;
		}
		yield return new WaitForSeconds(timeToWait);
		ShowNextLevelMenu();
		if (LevelMenuTracker.Instance.StoryMode){
			StartCoroutine(WaitThenCountLevelPoints());
		}else{
			
			StartCoroutine(WaitThenAnimateStars());
			starRating = GetStarRating();
			string starPrefString = "World" + world.ToString() + "Level" + level.ToString() + "StarRating";
			int savedStarRating = PlayerPrefs.GetInt(starPrefString);
			if (savedStarRating < starRating){
				PlayerPrefs.SetInt(starPrefString,starRating);
			}
		}
	}
		
	/// <summary>
	/// Plays the curl animation first; WaitThenMove starts the walker only after the animation's
	/// reported curl-in time.
	/// </summary>
	public void EnableMovement(){
		follower.GetComponent<DragonAnimation>().CurlInAndRoll();
		StartCoroutine(WaitThenMove());
	}

	private IEnumerator WaitThenMove(){
		float timeToWait = follower.GetComponent<DragonAnimation>().GetCurlInTime();
		yield return new WaitForSeconds(timeToWait);
	    follower.walker.EnableMovement();
    	// Uses the looping level audio source for the roll sound. The death handlers stop it and
    	// clear the clip, and a win replaces it with the victory clip.
    	GetComponent<AudioSource>().clip = dragonRollSound;
    	GetComponent<AudioSource>().Play();		
    	follower.drawPath = true;
	}

	/// <summary>
	/// Speeds the dragon and all five star followers up to fastMoveSpeed together so they stay in
	/// formation. The fast-forward button is disabled and slid away, and UndoFastForward does not
	/// bring it back.
	/// </summary>
	public void FastForward(){
		follower.walker.moveSpeed = fastMoveSpeed;
		starFollower1.GetComponent<WalkerChild>().moveSpeed = fastMoveSpeed;
		starFollower2.GetComponent<WalkerChild>().moveSpeed = fastMoveSpeed;
		starFollower3.GetComponent<WalkerChild>().moveSpeed = fastMoveSpeed;
		starFollower4.GetComponent<WalkerChild>().moveSpeed = fastMoveSpeed;
		starFollower5.GetComponent<WalkerChild>().moveSpeed = fastMoveSpeed;
		fastForwardButton.GetComponent<UIButton>().isEnabled = false;
		
		HOTween.To(fastForwardButton.transform, 0.5f,hideLargeFromBelow);
	}
	
	public void UndoFastForward(){
		follower.walker.moveSpeed = origMoveSpeed;
		starFollower1.GetComponent<WalkerChild>().moveSpeed = origMoveSpeed;
		starFollower2.GetComponent<WalkerChild>().moveSpeed = origMoveSpeed;
		starFollower3.GetComponent<WalkerChild>().moveSpeed = origMoveSpeed;
		starFollower4.GetComponent<WalkerChild>().moveSpeed = origMoveSpeed;
		starFollower5.GetComponent<WalkerChild>().moveSpeed = origMoveSpeed;		
	}
	
	/// <summary>
	/// Spike death: only the first death in a run counts. It takes a life and adds a death
	/// (lowering a later level score), saves the lives in story mode, and drops a death marker
	/// under the dragon's current position. With no lives left it raises the retry or extra-life
	/// menu; otherwise it posts "PlayerDied".
	/// </summary>
	public void PlayerDiedOfSpikes(Vector3 pos){
		if (!dead){
			dead = true;
			rolling = false;
			numDeaths++;
			numLives--;
			
			if (LevelMenuTracker.Instance.StoryMode){
				string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
				PlayerPrefs.SetInt(storyPrefString+"NumLives",numLives);
			}			
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateLivesLabel");
			
			if (music){
				music.FadeOutRollMusic(1.5f);
			}
						
			HOTween.To(energyBarSlider.transform, 0.5f, hideSmallFromBelow);

			DisablePathDrawing();
			follower.ClearRemainderOfPath();

			// The marker sits at a fixed height of 0.03 on the ground plane, turned 180 degrees
			// about the vertical axis.
			Instantiate(deathMarker, new Vector3(follower.gameObject.transform.position.x,0.03f,follower.gameObject.transform.position.z), Quaternion.Euler(0,180,0));
			
			// The level audio source is stopped and its clip cleared so the roll loop does not
			// keep playing over the death.
			if (GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = null;
			}
			// This is checked after the decrement, so dying with 1 life left ends the run here.
			if (numLives <= 0) {
				ShowRetryQuitMenu();
				fastForwardButton.GetComponent<UIButton>().isEnabled = false;
				HOTween.To(fastForwardButton.transform, 0.5f, hideLargeFromBelow);
			}else{
				NotificationCenter.DefaultCenter.PostNotification(this, "PlayerDied");
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "HideCloseCallGraphic");
			
		}
	}

	/// <summary>
	/// Same sequence as a spike death, but the marker and a new final path node are placed at the
	/// hole position pos rather than at the dragon's transform.
	/// </summary>
	public void PlayerDiedOfHole(Vector3 pos){
		if (!dead){
			dead = true;
			rolling = false;

			numDeaths++;
			numLives--;
			
			if (LevelMenuTracker.Instance.StoryMode){
				string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
				PlayerPrefs.SetInt(storyPrefString+"NumLives",numLives);
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateLivesLabel");
			
			if (music){
				music.FadeOutRollMusic(1.5f);
			}
			
			HOTween.To(energyBarSlider.transform, 0.5f, hideSmallFromBelow);

			DisablePathDrawing();

			//reset the walker path to the current position
			follower.ClearRemainderOfPath();
			// The path is cut and ends at the hole, so the follower's path stops where the player
			// fell.
			follower.AddPathNode(pos, true);
			
			Instantiate(deathMarker, new Vector3(pos.x,0.03f,pos.z), Quaternion.Euler(0,180,0));
			if (GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = null;
			}
			if (numLives <= 0) {
				ShowRetryQuitMenu();
				fastForwardButton.GetComponent<UIButton>().isEnabled = false;
				HOTween.To(fastForwardButton.transform, 0.5f, hideLargeFromBelow);
			}else{
				NotificationCenter.DefaultCenter.PostNotification(this, "PlayerDied");
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "HideCloseCallGraphic");
			
		}
	}
	
	/// <summary>
	/// Same sequence as the other deaths, but it first plays the exhaustion animation and puts the
	/// death marker on the Default layer.
	/// </summary>
	public void PlayerDiedOfExhaustion(Vector3 pos){
		if (!dead){
			follower.GetComponent<DragonAnimation>().PlayerExhausted();
			
			dead = true;
			rolling = false;
			
			numDeaths++;
			numLives--;
						
			if (LevelMenuTracker.Instance.StoryMode){
				string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
				PlayerPrefs.SetInt(storyPrefString+"NumLives",numLives);
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateLivesLabel");
			
			if (music){
				music.FadeOutRollMusic(1.5f);
			}

			DisablePathDrawing();
			
			//reset the walker path to the starting position
			follower.ClearRemainderOfPath();
			
			//Animate away buttons that shouldn't be visible during rolling
			HOTween.To(energyBarSlider.transform, 0.5f, hideSmallFromBelow);
			
			GameObject deathMarkerObj = (GameObject)Instantiate(deathMarker, new Vector3(pos.x,0.03f,pos.z), Quaternion.Euler(0,180,0));
			// The marker is moved to the Default layer.
			deathMarkerObj.layer = LayerMask.NameToLayer("Default");
			if (GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = null;
			}
			if (numLives <= 0) {
				ShowRetryQuitMenu();
				fastForwardButton.GetComponent<UIButton>().isEnabled = false;
				HOTween.To(fastForwardButton.transform, 0.5f, hideLargeFromBelow);
			}else{
				NotificationCenter.DefaultCenter.PostNotification(this, "PlayerDied");
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "HideCloseCallGraphic");
			
		}
	}
		
	/// <summary>
	/// Shows the failure panel for the current mode: story mode offers an extra life, arcade offers
	/// retry. The panel slides up after 1.5 s while the pause button and energy bar slide away and
	/// the rotator turns to the lives display.
	/// </summary>
	void ShowRetryQuitMenu(){

		if (LevelMenuTracker.Instance.StoryMode){
			
			NGUITools.SetActive(extraLifePanelStory , true);		// raise extra life panel
			
			GameObject offset =  GameObject.Find("Panel-ExtraLife/Anchor/Offset");
			// Delay(1.5f) sets the delay on the shared showMenu parameters, so the next line sets
			// it back to 0; otherwise ShowNextLevelMenu would inherit the 1.5 s delay.
			HOTween.To(offset.transform, 1.0f, showMenu.Delay(1.5f));		// show extra life panel moving up from the bottom, delayed by 1.5 seconds
			showMenu = showMenu.Delay(0);			// reset delay
			
		}else{// if arcade game
			NGUITools.SetActive(retryLevelPanelArcade , true);
			
			GameObject offset =  GameObject.Find("Level Failed Panel Arcade/Anchor/Offset");
			HOTween.To(offset.transform, 1.0f, showMenu.Delay(1.5f));
			showMenu = showMenu.Delay(0);
		}
		
		loseGameFsm.Fsm.Event ("PlayFailedSound");
		
		HOTween.To(pauseButton.transform, 0.5f, hideFromAbove);
		iTweenEvent.GetEvent(GameObject.Find("Rotator"), "rotateToLives").Play();
		HOTween.To(energyBarSlider.transform, 0.5f, hideSmallFromBelow);

	}
	
	/// <summary>
	/// Slides in the level-complete panel for the current mode. Arcade also hides the score panel
	/// and draw button, and saves world unlocking and level progress here, because
	/// CheckWinConditions only saves those in story mode.
	/// </summary>
	void ShowNextLevelMenu(){
		if (LevelMenuTracker.Instance.StoryMode){
			NGUITools.SetActive(levelCompletePanelStory , true);
			
			GameObject offset = GameObject.Find("Level Complete Panel Story/Anchor/Offset");
			HOTween.To(offset.transform, 1.0f, showMenu);
			
		}else{
			NGUITools.SetActive(levelCompletePanelArcade , true);
			
			GameObject offset = GameObject.Find("Level Complete Panel Arcade/Anchor/Offset");
			HOTween.To(offset.transform, 1.0f, showMenu);
			
			GameObject scorePanelOffset = GameObject.Find("Score Panel/Score Anchor/offset");
			HOTween.To(scorePanelOffset.transform, 0.5f, hideFromAbove);
			
			HOTween.To(drawButton.transform, 0.5f, hideSmallFromBelow);

			string progressPrefString = "World" + world.ToString() + "Progress";
			
			if (isFinalLevelInWorld){
				if (PlayerPrefs.GetInt("WorldsUnlocked")<world+1){
					PlayerPrefs.SetInt("WorldsUnlocked",world+1);
				}
			}
			
			int progress = PlayerPrefs.GetInt(progressPrefString);
			if (progress < level){
				PlayerPrefs.SetInt(progressPrefString,level);
			}
		}
	}
	
	/// <summary>
	/// Sends the star event that matches starRating, which WaitThenShowNextLevelMenu sets in arcade
	/// mode. Values outside 1 to 3 send nothing.
	/// </summary>
	public void AnimateStarRating(){
		if (starRating==1){
			endGameFsm.Fsm.Event("ShowStar1");
		}else if (starRating==2){
			endGameFsm.Fsm.Event("ShowStar2");
		}else if (starRating==3){
			endGameFsm.Fsm.Event("ShowStar3");
		}
	}
	
	/// <summary>
	/// The finish point becomes the last path node, drawing stops, and pathIsFinished enables Go.
	/// </summary>
	public void PathEnteredFinishZone(Vector3 pos){
		DisablePathDrawing();
		pathIsFinished = true;
		follower.AddPathNode(pos, true);
		follower.updateDestTransform();
		
		NotificationCenter.DefaultCenter.PostNotification(this, "PathIsFinished");
	}
	
	/// <summary>
	/// Marker-path version of the finish: it adds the last marker node, stops marker drawing and
	/// posts "MarkerPathIsFinished". It does not touch pathIsFinished.
	/// </summary>
	public void MarkerPathEnteredFinishZone(Vector3 pos){
		markerFollower.AddMarkerPathNode(pos, true);
		markerFollower.updateMarkerDestTransform();
		DisableMarkerPathDrawing();
		
		NotificationCenter.DefaultCenter.PostNotification(this, "MarkerPathIsFinished");
	}
	
	public void PlayerOnFinish(){
		if (!dead){
			DisablePathDrawing();
			playerOnFinish = true;
		}
	}
	
	public bool IsPlayerOnFinish(){
		return playerOnFinish;
	}
	
	public bool IsPlayerDead(){
		return dead;
	}
	
	/// <summary>
	/// Undoes PathEnteredFinishZone. Drawing resumes only if the player is not already on the
	/// finish.
	/// </summary>
	public void PathExitedFinishZone(){
		pathIsFinished = false;
		EnablePathDrawing();
		NotificationCenter.DefaultCenter.PostNotification(this, "PathIsNotFinished");
	}
	
	public void MarkerPathExitedFinishZone(){
		EnableMarkerPathDrawing();
	}
	
	public void DisablePathDrawing(){
		pathDrawingEnabled = false;
	}
	
	/// <summary>
	/// Blocked while playerOnFinish is true, so a finish reached during the run cannot be drawn
	/// through until ResetPlayer clears it.
	/// </summary>
	public void EnablePathDrawing(){
		if (!playerOnFinish){
			pathDrawingEnabled = true;
		}
	}
	
	public bool PathDrawingEnabled(){
		return pathDrawingEnabled;
	}
	
	/// <summary>
	/// Throws away the marker path: the draw-mode buttons come back after 0.1 s, the draw button is
	/// re-enabled after 1 s, the Done and Cancel buttons slide away, and the X mark tool is offered
	/// again. Go reappears if the main path was already finished.
	/// </summary>
	public void CancelMarkerPathDrawing(){
		StartCoroutine(WaitThenShowDrawModeButtons());
		StartCoroutine(WaitThenEnableDrawButton(true));
		markerDoneButton.GetComponent<UIButton>().isEnabled = false;
		markerCancelButton.GetComponent<UIButton>().isEnabled = false;
		
		HOTween.To(markerDoneButton.transform, 0.5f, hideLargeFromBelow);
		HOTween.To(markerCancelButton.transform, 0.5f, hideSmallFromBelow);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "CancelMarker");
		NotificationCenter.DefaultCenter.PostNotification(this, "EnableXMark");
		markerInUse=false;
		markerFollower.CancelMarkerPath();
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = true;		
			HOTween.To(goButton.transform, 0.5f, showFromBelow);
		}
	}
	
	/// <summary>
	/// Hides the toolbox and draw button and turns on marker drawing. It also hides Go while the
	/// marker is in use, so the roll cannot start mid-edit.
	/// </summary>
	public void StartMarkerPathDrawing(){
		//SHOW MARKER BUTTON Done+Cancel
		markerDoneButton.GetComponent<UIButton>().isEnabled = true;
		markerCancelButton.GetComponent<UIButton>().isEnabled = true;
		StartCoroutine(WaitThenShowMarkerCancelButton());

		HOTween.To(toolboxButton.transform, 0.5f, hideFromAbove);
        HOTween.To(drawButton.transform, 0.5f, hideSmallFromBelow);
		
		markerFollower.drawMarkerPath = true;
		markerInUse=true;
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = false;		
			HOTween.To(goButton.transform, 0.5f, hideLargeFromBelow);
		}
	}
	
	/// <summary>
	/// Keeps the marker path, then restores the same buttons as a cancel. It posts "MarkerUsed",
	/// re-offers the X mark tool and closes the toolbox menu.
	/// </summary>
	public void FinishMarkerPathDrawing(){
		StartCoroutine(WaitThenShowDrawModeButtons());
		StartCoroutine(WaitThenEnableDrawButton(true));
		markerDoneButton.GetComponent<UIButton>().isEnabled = false;
		HOTween.To(markerDoneButton.transform, 0.5f, hideLargeFromBelow);
		markerCancelButton.GetComponent<UIButton>().isEnabled = false;
		HOTween.To(markerCancelButton.transform, 0.5f, hideSmallFromBelow);
		

		markerFollower.drawMarkerPath = true;
		markerInUse = false;
		
		NotificationCenter.DefaultCenter.PostNotification(this, "MarkerUsed");
		NotificationCenter.DefaultCenter.PostNotification(this, "EnableXMark");
		markerFollower.FinishMarkerPath();
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = true;		
			HOTween.To(goButton.transform, 0.5f, showFromBelow);
		}
		GameObject.Find("ToolButton Anchor/Container/offset/ToolButton").GetComponent<ToolboxButton>().HideMenu();
	}

	public void DisableMarkerPathDrawing(){
		markerPathDrawingEnabled = false;
	}
	
	public void EnableMarkerPathDrawing(){
		markerPathDrawingEnabled = true;
	}
	
	public bool MarkerPathDrawingEnabled(){
		return markerPathDrawingEnabled;
	}

	//handle X mark movement
	public void CancelXMarkMovement(){
		StartCoroutine(WaitThenShowDrawModeButtons());
		StartCoroutine(WaitThenEnableDrawButton(true));
		xmarkDoneButton.GetComponent<UIButton>().isEnabled = false;
		xmarkCancelButton.GetComponent<UIButton>().isEnabled = false;
		
		HOTween.To(xmarkDoneButton.transform, 0.5f, hideLargeFromBelow);
		HOTween.To(xmarkCancelButton.transform, 0.5f, hideSmallFromBelow);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "CancelXMark");
		NotificationCenter.DefaultCenter.PostNotification(this, "EnableMarker");
		AudioSource.PlayClipAtPoint(disappearSound, Camera.main.transform.position);
		GameObject appearParticleObject = (GameObject)Instantiate(appearParticle, currentXMark.transform.position, Quaternion.Euler(90,0,0));
		appearParticleObject.transform.parent = gameObject.transform;	
		appearParticleObject.SetActive(true);
		Destroy(currentXMark);
		xMarkInUse = false;
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = true;		
			HOTween.To(goButton.transform, 0.5f, showFromBelow);
		}		
	}
	
	//show buttons for marking X marking
	public void StartXMarkMovement(){
		xmarkDoneButton.GetComponent<UIButton>().isEnabled = true;
		xmarkCancelButton.GetComponent<UIButton>().isEnabled = true;
		
		StartCoroutine(WaitThenShowXmarkButtons());	

		HOTween.To(toolboxButton.transform, 0.5f, hideFromAbove);
        HOTween.To(drawButton.transform, 0.5f, hideSmallFromBelow);
		
		AudioSource.PlayClipAtPoint(appearSound, Camera.main.transform.position);
		currentXMark = (GameObject)Instantiate(xMarkPrefab, new Vector3(0,0.07f,0), Quaternion.Euler(0,0,0));
		currentXMark.SetActive(true);
		GameObject appearParticleObject = (GameObject)Instantiate(appearParticle,currentXMark.transform.position, Quaternion.Euler(90,0,0));
		appearParticleObject.transform.parent = gameObject.transform;	
		appearParticleObject.SetActive(true);
		xMarkInUse = true;
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = false;		
			HOTween.To(goButton.transform, 0.5f, hideLargeFromBelow);
		}
	}
	
	/// <summary>
	/// Leaves the X mark in the scene but turns off its "Marker" child and its CharacterController
	/// so it can no longer be moved. The reference is then dropped and "XMarkUsed" is posted.
	/// </summary>
	public void FinishXMarkMovement(){
		StartCoroutine(WaitThenShowDrawModeButtons());
		StartCoroutine(WaitThenEnableDrawButton(true));
		xmarkDoneButton.GetComponent<UIButton>().isEnabled = false;
		HOTween.To(xmarkDoneButton.transform, 0.5f, hideLargeFromBelow);
		xmarkCancelButton.GetComponent<UIButton>().isEnabled = false;
		HOTween.To(xmarkCancelButton.transform, 0.5f, hideSmallFromBelow);
		
		xMarkInUse = false;
		currentXMark.transform.FindChild("Marker").gameObject.SetActive(false);
		currentXMark.GetComponent<CharacterController>().enabled = false;
		NotificationCenter.DefaultCenter.PostNotification(this, "XMarkUsed");
		NotificationCenter.DefaultCenter.PostNotification(this, "EnableMarker");
		
		currentXMark = null;
		if (pathIsFinished){
			goButton.GetComponent<UIButton>().isEnabled = true;		
			HOTween.To(goButton.transform, 0.5f, showFromBelow);
		}
		GameObject.Find("ToolButton Anchor/Container/offset/ToolButton").GetComponent<ToolboxButton>().HideMenu();	
	}
	
	public void DisableXMarkMovement(){
		xMarkInUse = false;
	}
	
	public void EnableXMarkMovement(){
		xMarkInUse = true;
	}
	
	public bool XMarkMovementEnabled(){
		return xMarkInUse;
	}

	
	/// <summary>
	/// Does nothing if already in view mode. Input is blocked during the switch: pause is off for
	/// 0.7 s and draw is re-enabled after 1 s (1.25 s if Hard), while WaitThenShowViewMode hides
	/// the path-editing layers.
	/// </summary>
	public void SwitchToViewMode(){
		if (!viewModeShown){
				HOTween.To(viewButton.transform, 0.5f, hideSmallFromBelow);
				viewModeShown = true;
	
			//draw these buttons
				StartCoroutine(WaitThenShowDrawModeButtons());
				StartCoroutine(WaitThenEnableDrawButton(false));
				
			pauseButton.GetComponent<PauseButton>().pauseEnabled = false;
			StartCoroutine(WaitThenShowViewMode());
			StartCoroutine(WaitThenEnablePause());
			
			AudioSource.PlayClipAtPoint(appearSound, Camera.main.transform.position);
			if (Hard)
			{
				Instantiate(ViewParticle,new Vector3(0f,7f,-7f), Quaternion.Euler(310,180,180))			;
			}
		}
	}
	
	
	/// <summary>
	/// Mirror of SwitchToViewMode. It hides the draw button and toolbox, shows the view button
	/// after 0.1 s and enables it after 1 s (1.25 s if Hard), and WaitThenShowDrawMode reveals the
	/// editing layers.
	/// </summary>
	public void SwitchToDrawMode(){
		if (viewModeShown){
			viewModeShown = false;
			
			HOTween.To(drawButton.transform, 0.5f, hideSmallFromBelow);
			HOTween.To(toolboxButton.transform, 0.5f, hideFromAbove);
			
			//Animate away buttons that shouldn't be visible during drawing

			StartCoroutine(WaitThenShowViewButton());
			StartCoroutine(WaitThenEnableViewButton());
			
			pauseButton.GetComponent<PauseButton>().pauseEnabled = false;
			StartCoroutine(WaitThenShowDrawMode());
			StartCoroutine(WaitThenEnablePause());
			
			AudioSource.PlayClipAtPoint(disappearSound, Camera.main.transform.position);
			if (Hard)
			{
				Instantiate(DrawParticle,new Vector3(0f,7f,-7f), Quaternion.Euler(310,180,180))			;
			}
		}
	}
	
	private IEnumerator WaitThenShowMarkerCancelButton(){
		yield return new WaitForSeconds(0.1f);
		
		HOTween.To(markerCancelButton.transform, 0.5f, showFromBelow);
	}
	
	private IEnumerator WaitThenShowXmarkButtons(){
		yield return new WaitForSeconds(0.1f);
		
		HOTween.To(xmarkCancelButton.transform, 0.5f, showFromBelow);
		HOTween.To(xmarkDoneButton.transform, 0.5f, showFromBelow);
	}
	

	private IEnumerator WaitThenShowDrawModeButtons(){
		yield return new WaitForSeconds(0.1f);
		
		HOTween.To(toolboxButton.transform, 0.5f, showFromBelow);
		HOTween.To(drawButton.transform, 0.5f, showFromBelow);
		HOTween.To(pauseButton.transform, 0.5f, showFromBelow);
	}

	private IEnumerator WaitThenShowViewButton(){
		yield return new WaitForSeconds(0.1f);
		
		HOTween.To(viewButton.transform, 0.5f,showFromBelow);
	}
	
	/// <summary>
	/// Disables the button at once and enables it after the delay, so repeated taps during the
	/// switch are ignored.
	/// </summary>
	private IEnumerator WaitThenEnableViewButton(){
		viewButton.GetComponent<UIButton>().isEnabled = false;
		if (Hard)
		{
			yield return new WaitForSeconds(1.25f);
		}
		else
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		viewButton.GetComponent<UIButton>().isEnabled = true;
	}
	
	/// <summary>
	/// ui is true for tool-button flows, which always wait 1.0 s; mode switches wait 1.25 s when
	/// Hard and 1.0 s otherwise.
	/// </summary>
	private IEnumerator WaitThenEnableDrawButton(bool ui){
		drawButton.GetComponent<UIButton>().isEnabled = false;
		if (ui)
		{
			yield return new WaitForSeconds(1.0f);
		}
		else
		{
			if (Hard)
			{
				yield return new WaitForSeconds(1.25f);
			}
			else
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		drawButton.GetComponent<UIButton>().isEnabled = true;
	}
	
	/// <summary>
	/// Hard waits 0.5 s before changing anything, presumably for the draw particle. Otherwise the
	/// Marker layer and the draw-mode notification happen at once, and the path layers follow 0.5 s
	/// later.
	/// </summary>
	private IEnumerator WaitThenShowDrawMode(){
		if (Hard){
			yield return new WaitForSeconds(0.5f);
			Camera.main.cullingMask = Camera.main.cullingMask | (1 << LayerMask.NameToLayer("Marker"));
			
			NotificationCenter.DefaultCenter.PostNotification(this, "EnterDrawMode");
			Camera.main.cullingMask = Camera.main.cullingMask | (1 << LayerMask.NameToLayer("DrawPath")) | (1 << LayerMask.NameToLayer("PathInputObject")) | (1 << LayerMask.NameToLayer("PathDestObject"));
			EnablePathDrawing();
		}else{
			Camera.main.cullingMask = Camera.main.cullingMask | (1 << LayerMask.NameToLayer("Marker"));
			
			NotificationCenter.DefaultCenter.PostNotification(this, "EnterDrawMode");
			yield return new WaitForSeconds(0.5f);
			//order here is important, so make sure we draw the lines only AFTER switching cameras
			Camera.main.cullingMask = Camera.main.cullingMask | (1 << LayerMask.NameToLayer("DrawPath")) | (1 << LayerMask.NameToLayer("PathInputObject")) | (1 << LayerMask.NameToLayer("PathDestObject"));
			EnablePathDrawing();
		}
	}
	
	/// <summary>
	/// Removes the DrawPath, Marker, PathInputObject and PathDestObject bits. In Hard mode that
	/// happens after 0.5 s; otherwise it happens at once and only the drawing shutoff waits.
	/// </summary>
	private IEnumerator WaitThenShowViewMode(){
		if (Hard){
			yield return new WaitForSeconds(0.5f);
			Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << LayerMask.NameToLayer("DrawPath")) & ~(1 << LayerMask.NameToLayer("Marker")) & ~(1 << LayerMask.NameToLayer("PathInputObject")) & ~(1 << LayerMask.NameToLayer("PathDestObject"));
			NotificationCenter.DefaultCenter.PostNotification(this, "EnterViewMode");
			DisablePathDrawing();
		}else{
			Camera.main.cullingMask = Camera.main.cullingMask & ~(1 << LayerMask.NameToLayer("DrawPath")) & ~(1 << LayerMask.NameToLayer("Marker")) & ~(1 << LayerMask.NameToLayer("PathInputObject")) & ~(1 << LayerMask.NameToLayer("PathDestObject"));
			NotificationCenter.DefaultCenter.PostNotification(this, "EnterViewMode");
			yield return new WaitForSeconds(0.5f);
			DisablePathDrawing();
		}
	}
	
	private IEnumerator WaitThenEnablePause(){
		yield return new WaitForSeconds(0.7f);
		pauseButton.GetComponent<PauseButton>().pauseEnabled = true;
	}
	
	// Animate ALL GIFTS
	public void AnimateAllGifts(){
		extraLifeButton.GetComponent<ExtraLifeButton>().PlayParticleEffect();
		xMarkButton.GetComponent<XMarkButton>().PlayParticleEffect();
		markerButton.GetComponent<MarkerButton>().PlayParticleEffect();
		
		AnimateToolBox();
	}
	
	// Animate MARKER GIFT
	public void AnimateMarkerGift(){
		markerButton.GetComponent<MarkerButton>().PlayParticleEffect();
		
		AnimateToolBox();
	}

	// Animate X GIFT
	public void AnimateXMarkGift(){
		xMarkButton.GetComponent<XMarkButton>().PlayParticleEffect();
		
		AnimateToolBox();
	}
	
	// Animate EXTRA LIFE GIFT
	public void AnimateExtraLifeGift(){
		extraLifeButton.GetComponent<ExtraLifeButton>().PlayParticleEffect();
		
		AnimateToolBox();
	}
	
	//common method for all animating the toolbar
	private void AnimateToolBox(){
		//disable clicking the buttons while opening
		markerButton.GetComponent<MarkerButton>().disableClick = true;
		// All three tool buttons stay unclickable until WaitThenEnableToolButtons re-enables them
		// 5 s later.
		xMarkButton.GetComponent<XMarkButton>().disableClick = true;
		extraLifeButton.GetComponent<ExtraLifeButton>().disableClick = true;
		
		//open the toolbox
		GameObject toolBoxButton = GameObject.Find("ToolButton Anchor/Container/offset/ToolButton");
		toolBoxButton.GetComponent<ToolboxButton>().ShowMenu();
		HOTween.To(toolboxButton.transform, 0.5f, showFromBelow);
		
        //enable clicking the buttons after a delay
        StartCoroutine(WaitThenEnableToolButtons());
	}
	
	/// <summary>
	/// After 4.5 s it slides the toolbox away if the player is rolling, dead, on the finish, or
	/// viewModeShown is false. After another 0.5 s it re-enables clicks on all three tool buttons
	/// and the first ToolboxButton under the toolbox.
	/// </summary>
	private IEnumerator WaitThenEnableToolButtons(){
		yield return new WaitForSeconds(4.5f);	
	    if (rolling || dead || playerOnFinish || !viewModeShown){
			//close the box if no longer in draw mode
	    	HOTween.To(toolboxButton.transform, 0.5f,hideFromAbove);
		}		
		
        yield return new WaitForSeconds(0.5f);	
		
		//turn on all of the buttons
		markerButton.GetComponent<MarkerButton>().disableClick = false;
		xMarkButton.GetComponent<XMarkButton>().disableClick = false;
		extraLifeButton.GetComponent<ExtraLifeButton>().disableClick = false;
		toolboxButton.GetComponentsInChildren<ToolboxButton>()[0].disableClick=false;
	}

	/// <summary>
	/// Removes one path node only while viewModeShown is false and passes on the follower's result;
	/// otherwise it returns false.
	/// </summary>
	public bool ErasePath(){
		if (!viewModeShown){
			return follower.ErasePathNode();
		}
		return false;
	}
	
	public bool EraseMarkerPath(){
		if (markerInUse){
			return markerFollower.EraseMarkerPathNode();
		}
		return false;
	}
	
	/// <summary>
	/// Only acts while dead. It restores the draw-mode buttons, clears the finish and drawing
	/// flags, moves the dragon back and restarts the draw music. The dead flag itself is left for
	/// SetPlayerDeath to clear.
	/// </summary>
	public void ResetPlayer(){
		if (dead){
			StartCoroutine(WaitThenShowDrawModeButtons());
			StartCoroutine(WaitThenEnableDrawButton(true));

			pathDrawingEnabled = false;
			
			playerOnFinish = false;
			pathIsFinished = false;
			follower.ResetPosition();
			if (music){
				music.SwitchToDrawMusic(2.0f,1.0f);
			}
		}
	}
	
	public void SetPlayerDeath(bool death){
		dead = death;
	}
	
	public void ShowXMarkHelp(){
		StartCoroutine(WaitThenShowXMarkHelp());
	}
	
	/// <summary>
	/// Both help coroutines wait 1 s and then show their screen only if its PlayerPrefs flag is 0
	/// or unset.
	/// </summary>
	private IEnumerator WaitThenShowXMarkHelp(){
		yield return new WaitForSeconds(1);
		int xMarkHelpScreenShown = PlayerPrefs.GetInt("PopUpHelpScreenXMarkShown");
		if (xMarkHelpScreenShown<=0){
			GameObject.Find("_Level_Basics/_HUD Menu/UI Camera/_PopUpHelp").GetComponent<PopUpHelpScreen>().ShowHelpScreenXmark();
		}
	}
	
	public void ShowMarkerHelp(){
		StartCoroutine(WaitThenShowMarkerHelp());
	}
	
	private IEnumerator WaitThenShowMarkerHelp(){
		yield return new WaitForSeconds(1);
		int markerHelpScreenShown = PlayerPrefs.GetInt("PopUpHelpScreenMarkerShown");
		if (markerHelpScreenShown<=0){
			GameObject.Find("_Level_Basics/_HUD Menu/UI Camera/_PopUpHelp").GetComponent<PopUpHelpScreen>().ShowHelpScreenMarker();
		}
	}
	
	/// <summary>
	/// Adds the extra-life bonus and turns the rotator to lives only when at least one life
	/// remains.
	/// </summary>
	public void FinalScoreAnim()
	{
		if (numLives>0)
		{
			iTweenEvent.GetEvent(GameObject.Find("Rotator"), "rotateToLives").Play();
			scoreRot.AddExtraLifeBonus();
		}
	}
	
	/// <summary>
	/// Shows the new-high-score panel on the final-score screen or the game-over screen depending
	/// on dead, with sound and particles. It does nothing unless CheckHighScore set isHighScore.
	/// </summary>
	public void HighScoreAnim()
	{
		if (isHighScore)
		{
			if (!dead)
			{
				iTweenEvent.GetEvent(GameObject.Find("Final Score Panel Story/Anchor/Offset/Holder/HighScoreOffset"),"showNewHighScorePanel").Play();
			}
			else
			{
				iTweenEvent.GetEvent(GameObject.Find("Final Score Panel Game Over/Anchor/Offset/Holder/HighScoreOffset"),"showNewHighScorePanel").Play();
			}
			AudioSource.PlayClipAtPoint(highScoreSound, Camera.main.transform.position);
			highScorePartices.SetActive(true);
		}
	}
	
	/// <summary>
	/// Settles a story world. A living player's total is the saved running score plus this level's
	/// total; a dead player's is the saved score alone. The lives bonus is 100 per remaining life,
	/// so 1500 with 3 lives gives 1800, which is saved if it beats the high score. The world's
	/// score, level and lives keys are then reset to 0.
	/// </summary>
	public void CheckHighScore()
	{
			string storyPrefString = "World" + world.ToString(); //name the player prefs strings based on current world
			int storyModeTotalScore = calculateTotalScore();
			if (!dead)
			{
				finalScoreWithoutLivesBonus = PlayerPrefs.GetInt(storyPrefString+"CurrentScore") + storyModeTotalScore;
			}else
			{
				finalScoreWithoutLivesBonus = PlayerPrefs.GetInt(storyPrefString+"CurrentScore");
			}
			int highscore = PlayerPrefs.GetInt(storyPrefString+"HighScore");
			int finalScoreWithLivesBonus = finalScoreWithoutLivesBonus + (numLives*Score_Lives);
			if (finalScoreWithLivesBonus>highscore)
			{
				PlayerPrefs.SetInt(storyPrefString+"HighScore", finalScoreWithLivesBonus);
				isHighScore = true;
			}
			
			//reset current data for story mode
			PlayerPrefs.SetInt(storyPrefString+"CurrentScore",0); 
			PlayerPrefs.SetInt(storyPrefString+"CurrentLevel",0); //restart story at level 1 after beating world
			PlayerPrefs.SetInt(storyPrefString+"NumLives", 0);
	}
	
	//add some extra points to the final total (say for the retry level bonus)
	public void AddToFinalScore(int toAdd)
	{
		finalScoreWithoutLivesBonus += toAdd;
	}
	

	/// <summary>
	/// Compares the level's total against maxScore. With maxScore 200, a total of 100 or less gives
	/// 1 star, 101 to 150 gives 2, and above 150 gives 3.
	/// </summary>
	public int GetStarRating()
	{
		int currentScore = calculateTotalScore();
		int starRating = 1;
		if (currentScore <= maxScore*0.5f){
			starRating = 1;
		}else if (currentScore <= maxScore*0.75f){
			starRating = 2;
		}else if (currentScore > maxScore*0.75f){
			starRating = 3;
		}
		return starRating;
	}
	
	/// <summary>
	/// Best possible score if every consumable earned a star. For example, 5 consumables give 100 +
	/// 5 * 20 = 200.
	/// </summary>
	private int calculateMaxScore()
	{
		int maxScore = 0;
		maxScore = Score_Start + (totalConsumables *Score_Stars);
		return maxScore;
	}
	
	/// <summary>
	/// Starts at 100, subtracts one point per 5 energy below 100, divides by numDeaths and floors
	/// at 13. For example, energy 60 gives 100 - 8 = 92; with numDeaths 2 that becomes 46.
	/// </summary>
	public int calculateLevelScore()
	{
		int levelScore = Score_Start;
		//subtract points per missed pip
		levelScore -= Mathf.FloorToInt((100-follower.energy)/5);
		// Integer division: 92 / 3 gives 30, not 30.67. Many deaths then push the score to the
		// minimum of 13.
		levelScore = Mathf.FloorToInt(levelScore/numDeaths);
		
		//prevent from scoring lower than 13
		if (levelScore<13)
		{
			levelScore = 13;
		}
		return levelScore;
	}
	
	/// <summary>
	/// Level score plus the star bonus; GetStarRating, CheckWinConditions and CheckHighScore all
	/// use it.
	/// </summary>
	public int calculateTotalScore()
	{
		int totalScore = calculateLevelScore();
		totalScore += numStars * Score_Stars;
		return totalScore;
	}

	public int getNumDeaths()
	{
		return numDeaths;
	}
	
	public int getNumLivesRemaining()
	{
		return numLives;
	}
	
	/// <summary>
	/// Saves the new count under the world's lives key whatever the mode; removeLife changes only
	/// the in-memory count.
	/// </summary>
	public void addLife()
	{
		numLives++;
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateLivesLabel");
		
		string nextLifePrefString = "World" + world.ToString(); //name the player prefs strings based on current world
		PlayerPrefs.SetInt(nextLifePrefString+"NumLives",numLives);
	}
	
	public void removeLife()
	{
		numLives--;
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateLivesLabel");
	}
	
	/// <summary>
	/// Overwrites the life count directly, without posting a label update or saving it.
	/// </summary>
	public void setNumDrawsRemaining(int newNumDraws)
	{
		numLives = newNumDraws;
	}
	
	public int getScoreStars()
	{
		return Score_Stars;
	}
	
	public int getScoreLives()
	{
		return Score_Lives;
	}
	
	public int getScore()
	{
		return score;
	}

	public void addToScore(int toAdd)
	{
		score += toAdd;
	}
	
	/// <summary>
	/// Counts a star only when the star controller accepts one, so each counted star adds 20 to
	/// calculateTotalScore.
	/// </summary>
	public void EnergyBarFilled(){
		if(starControl.AddStar()){
			numStars++;
		}
		print("Energy Filled!");
	}

	public int GetNumStars()
	{
		return numStars;
	}
	

	/// <summary>
	/// Plays on the first of three sources that is missing or idle. If all three are still playing,
	/// this request is dropped, so at most three spike sounds overlap.
	/// </summary>
	void PlaySpikeTrapSound()
	{
		if (!spikeTrapAudioSource1 || !spikeTrapAudioSource1.isPlaying)
		{
			spikeTrapAudioSource1 = AudioSourceEx.PlayClipAt(spikeTransitionSound,Camera.main.transform.position);
		}
		else if (!spikeTrapAudioSource2 || !spikeTrapAudioSource2.isPlaying)
		{
			spikeTrapAudioSource2 = AudioSourceEx.PlayClipAt(spikeTransitionSound,Camera.main.transform.position);
		}
		else if (!spikeTrapAudioSource3 || !spikeTrapAudioSource3.isPlaying)
		{
			spikeTrapAudioSource3 = AudioSourceEx.PlayClipAt(spikeTransitionSound,Camera.main.transform.position);
		}
	}
}
