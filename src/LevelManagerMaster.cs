/*
 * Sets up the level chosen in LevelMenuTracker when the scene wakes: it instantiates that world's
 * level prefab and copies the prefab's LevelManager settings onto GameLogic, the camera, and the
 * start, path follower and finish objects. The debug overrides and the fallback to 1 run before
 * the prefab lookup.
 */
using UnityEngine;

/// <summary>
/// Serializable lets the inspector edit each world's levels array, so levelPrefabs holds one list
/// of level prefabs per world.
/// </summary>
[System.Serializable]
public class WorldArray {
    public GameObject[] levels;

    public GameObject this[int index] {
        get {
            return levels[index];
        }
        set {
            levels[index] = value;
        }
    }
}

public class LevelManagerMaster : MonoBehaviour {
	public GroundScale groundTexture;
	public GameObject start;
	public GameObject pathFollower;
	public GameObject finish;
	public GameObject startLabel;
	public GameObject finishLabel;
    public WorldArray[] levelPrefabs;
	public int DEBUG_WorldOverride;
	public int DEBUG_LevelOverride;
	
	
	private GameLogic game;

	void Awake () {
	    game = GameObject.FindGameObjectWithTag("GameLogic").GetComponent<GameLogic>();
	    if(!game) {
			Debug.LogWarning("Game Logic is not attached to Finish: "+gameObject.name);
		}
		
		//level handling
		if (DEBUG_LevelOverride>0 && DEBUG_WorldOverride>0) {
			// This runs only when both overrides are positive, so setting just one leaves the
			// tracker unchanged.
			LevelMenuTracker.Instance.WorldMenu = DEBUG_WorldOverride;
			LevelMenuTracker.Instance.Level = DEBUG_LevelOverride;
		}
		
		// Zero or negative values fall back to 1, so the minus-one indexing below never goes below
		// 0.
		if (LevelMenuTracker.Instance.Level <= 0) {
			LevelMenuTracker.Instance.Level = 1;
		}
		
		if (LevelMenuTracker.Instance.WorldMenu <= 0) {
			LevelMenuTracker.Instance.WorldMenu = 1;
		}
		
		// World and level are 1-based: world 2, level 3 reads levelPrefabs[1][2], so neither may
		// exceed the length of its array.
		LevelManager lm = ((GameObject)HierarchicalPrefabUtility.Instantiate(levelPrefabs[LevelMenuTracker.Instance.WorldMenu-1][LevelMenuTracker.Instance.Level-1], Vector3.zero, Quaternion.identity)).GetComponent<LevelManager>();
		
		if (lm.showStartFinishLabels) {
		 	startLabel.SetActive(true);
			finishLabel.SetActive(true);
		}
		
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogScreen ("World"+LevelMenuTracker.Instance.WorldMenu+"_Level"+LevelMenuTracker.Instance.Level);
		}
		
		//init GameLogic and all other relevant variables
		game.isFinalLevelInWorld = lm.isFinalLevelInWorld;
		game.startingNumLivesArcade = lm.startingNumLivesArcade;
		game.maxScore = lm.maxScore;
		
		Camera.main.orthographicSize = lm.cameraOrthoSize;
		start.transform.position = lm.startAndFollowerTransform.position;
		pathFollower.transform.position = lm.startAndFollowerTransform.position; //for angled paths, although the start can still be flat for the Donkey
		pathFollower.transform.rotation = lm.startAndFollowerTransform.rotation;
		pathFollower.GetComponent<PathFollower>().energyDecrementFactor = lm.energyDecrementFactor;
		finish.transform.position = lm.finishTransform.position;
		
		// This comes after the orthographic size is set above, because the scaling reads that
		// size.
		if(lm.groundTextureScale) {
			groundTexture.ScaleGroundToMainCamera();
		}
	}
}
