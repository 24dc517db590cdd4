/*
 * Drives whole levels by typed commands and checks their effects on panels, labels, tween play
 * counts and saved prefs. Each test begins afresh through Start, or through Play with chosen
 * prefs. Most tests end with NoErrors, so a logged error fails the test even when every other
 * check passes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 21-28: winning a level, the tools, pause, the video gift, the score display and the demo world.
public class LevelEndJobTests : GameTest
{
	/// <summary>
	/// Counts placed X-marks by the name a copy gets from Instantiate, the prefab's name followed
	/// by "(Clone)".
	/// </summary>
	static int XMarks => Host.AllObjects.Count(g => g.name == "XMark(Clone)");

	[Fact]
	public void WinALevel()
	{
		Start("World");
		Run("tap CloseButton");
		Go("-8,0 8,0", 14);
		Assert.True(Shown("Level Complete Panel Arcade"));
		Assert.Equal(("2", "98", "138"), (Text("NumStarsLabel"), Text("ScoreLabelFinal"), Text("LevelScoreLabel")));
		Assert.Equal((3, 1, 1), (Pref("World1Level1StarRating"), Pref("World1Progress"), Pref("NumberOfLevelCompletions")));
		// A first completion leaves the video gift button hidden. FreeItemsForAVideo saves 4
		// completions so that its win is the fifth, and there the button shows.
		Assert.False(Shown("FreeItemsButton"));
		Run("tap NextLevelButton");
		Assert.Equal("World", Host.CurrentScene);
		Assert.True(Shown("Checkpoint1"));
		NoErrors();
	}

	[Fact]
	public void MarkerTool()
	{
		Play(1, 1, false, ("NumberOfMarkers", 2));
		Run("tap MarkerButton");
		Assert.Equal("1", Text("MarkerButton/Count"));
		Run("tap MarkerCancelButton");
		Assert.Equal(("2", 2), (Text("MarkerButton/Count"), Pref("NumberOfMarkers")));
		Run("tap MarkerButton", "drag -8,0 0,4 4,4");
		Assert.Contains("MarkerFollower: Marker Path started!", Host.Log);
		Run("tap MarkerDoneButton", "wait 1");
		Assert.Equal(1, Pref("NumberOfMarkers"));
		Assert.Contains("MarkerButton is disabled", Run("tap MarkerButton"));
		NoErrors();
	}

	[Fact]
	public void XMarkTool()
	{
		Play(1, 1, false, ("NumberOfXMarks", 2));
		Run("tap XMarkButton", "drag 0,0 3,2", "tap XMarkDoneButton", "wait 1");
		var mark = GameObject.Find("XMark(Clone)");
		// Drag points are x,z pairs, so the last point, 3,2, is where the mark must land, at
		// whatever height it sits.
		Assert.InRange(Vector3.Distance(mark.transform.position, new Vector3(3, mark.transform.position.y, 2)), 0f, 0.1f);
		Assert.False(mark.transform.FindChild("Marker").gameObject.activeSelf);
		Assert.Equal(1, Pref("NumberOfXMarks"));
		// Tapping the tool again puts a second mark out at once. Cancelling removes that mark and
		// leaves the saved count at 1, so only Done spends a mark.
		Run("tap XMarkButton");
		Assert.Equal(2, XMarks);
		Run("tap XMarkCancelButton", "wait 1");
		Assert.Equal((1, 1, "1"), (XMarks, Pref("NumberOfXMarks"), Text("XMarkButton/Count")));
		NoErrors();
	}

	[Fact]
	public void Toolbox()
	{
		Play(1, 1, false);
		Run("tap ToolButton");
		Assert.Equal((1, 0), (Played("ToolboxMenu", "showToolboxMenu"), Played("ToolboxMenu", "hideToolboxMenu")));
		Run("tap ToolButton");
		Assert.Equal(1, Played("ToolboxMenu", "hideToolboxMenu"));
		// The offer reopens the toolbox, and a tap straight after it places no mark. Five seconds
		// later the same tap places one.
		Run("offer \"A gift\" XMARKS=1", "tap XMarkButton");
		Assert.Equal((2, 0), (Played("ToolboxMenu", "showToolboxMenu"), XMarks));
		Run("wait 5", "tap XMarkButton");
		Assert.Equal(1, XMarks);
		NoErrors();
	}

	[Fact]
	public void Pause()
	{
		Start("World");
		Run("tap CloseButton");
		// Pausing two seconds into the run catches the dragon while it moves. Its position must
		// then hold through two more seconds and change again after Resume.
		Go("-8,0 8,0", 2);
		Run("tap PauseButton", "wait 1");
		var dragon = GameObject.Find("Dragon").transform;
		var at = dragon.position;
		Assert.True(Shown("Panel-Pause"));
		Assert.Equal(1f, GameObject.Find("PauseBackground").GetComponent<UIWidget>().alpha);
		Run("wait 2");
		Assert.Equal(at, dragon.position);
		Run("tap ResumeButton", "wait 1");
		Assert.False(Shown("Panel-Pause"));
		Assert.Equal(0f, GameObject.Find("PauseBackground").GetComponent<UIWidget>().alpha);
		Assert.NotEqual(at, dragon.position);
		NoErrors();
	}

	[Fact]
	public void FreeItemsForAVideo()
	{
		// The fifth completion shows the gift button. Finishing the video grants 1 to 3 items in
		// all and resets the completion count to 0.
		Play(1, 1, false, ("NumberOfLevelCompletions", 4));
		Go("-8,0 8,0", 14);
		Run("tap FreeItemsButton");
		Assert.True(Shown("Panel-VideoAd") && !Shown("Level Complete Panel Arcade"));
		Run("tap VideoAdCancelButton");
		Assert.True(Shown("Level Complete Panel Arcade") && !Shown("Panel-VideoAd"));
		Run("tap FreeItemsButton", "tap VideoAdDoneButton");
		Assert.InRange(Pref("NumberOfMarkers") + Pref("NumberOfXMarks") + Pref("NumberOfExtraLives"), 1, 3);
		Assert.Equal(0, Pref("NumberOfLevelCompletions"));
		Assert.True(Shown("Level Complete Panel Arcade") && !Shown("Panel-VideoAd") && !Shown("FreeItemsButton"));
		NoErrors();
	}

	[Fact]
	public void ScoreAndLivesDisplay()
	{
		// The labels must read the saved story score and lives. The pause panel must name the
		// level as world-level, here 1-2.
		Play(1, 2, true, ("World1CurrentScore", 120), ("World1NumLives", 4), ("World1CurrentLevel", 2));
		Assert.Equal(("120", "4"), (Text("ScoreLabel"), Text("DrawNumLabel")));
		Run("tap ScoreHolder", "tap LivesHolder");
		Assert.Equal((1, 1), (Played("Rotator", "rotateToLives"), Played("Rotator", "rotateToScore")));
		Run("tap PauseButton");
		Assert.Equal("1-2", Text("LevelText"));
		NoErrors();
	}

	[Fact]
	public void DemoWorld()
	{
		Start("_Demo_MainMenu");
		Run("tap PlayButton", "tap Level1", "tap CloseButton");
		Assert.Equal("_Demo_World", Host.CurrentScene);
		Go("-8,0 8,0", 14);
		Run("tap FullGameButton");
		Assert.True(Shown("Full Game Panel"));
		Run("tap Full Game Panel/Anchor/Offset/LevelSelectButton");
		Assert.Equal("_Demo_MainMenu", Host.CurrentScene);
		NoErrors();
	}
}
