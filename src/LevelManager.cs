using UnityEngine;

/// <summary>
/// Per-level settings on a level prefab; LevelManagerMaster copies them out once in its Awake.
/// </summary>
public class LevelManager : MonoBehaviour {
	public int startingNumLivesArcade = 3;
	public float energyDecrementFactor = 2.0f;
	public int maxScore = 100;

	public Transform startAndFollowerTransform;
	public Transform finishTransform;
	public int cameraOrthoSize;
	public bool groundTextureScale;
	public bool isFinalLevelInWorld;
	public bool showStartFinishLabels;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
