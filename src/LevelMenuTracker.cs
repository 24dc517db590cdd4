using UnityEngine;

/// <summary>
/// What the menus chose, kept across scene loads: world and level (1-based, 0 until chosen), the
/// level menu page, and the mode.
/// </summary>
public class LevelMenuTracker : Singleton<LevelMenuTracker> {
	public int WorldMenu;
	public int Level;
	public int LevelMenu;
	public bool StoryMode;
	public bool Demo;
	public bool InGameScene;
}
