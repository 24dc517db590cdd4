using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The rules under jobs 21-26: level and story scores, star ratings, the last level of a world, tool counts,
// the video ad's other results and the back key in a level.
public class ScoreRuleTests : GameTest
{
	const string Spikes13 = "-10,0 10,0", Win13 = "-10,0 -5,0 -3,3 3,3 5,0 10,0", Win14 = "-10,0 -5,3 0,-3 5,3 10,0";

	static string Events(string panel) => string.Join(",", GameObject.Find(panel).GetComponent<PlayMakerFSM>().Fsm.Events);

	// Eight tries divide the level score by 8, below the floor of 13; a story level adds its total (with the star
	// the first try earned) to the world's running score and moves the saved level on.
	[Fact]
	public void LevelScoreIsDividedByDeathsAndFloorsAt13()
	{
		Play(1, 3, true, ("World1NumLives", 9), ("World1CurrentScore", 50), ("World1CurrentLevel", 3));
		for (int i = 0; i < 7; i++) Go(Spikes13, 6);
		Go(Win13, 10);
		Assert.Equal("13", Text("Level Complete Panel Story/Anchor/Offset/ScoreLabelFinal"));
		Assert.Equal((83, 4, 2, 3), (Pref("World1CurrentScore"), Pref("World1CurrentLevel"), Pref("World1NumLives"), Pref("World1Progress")));
		NoErrors();
	}

	// Two deaths on level 1-3 leave a one-star score (at most half of 140); a saved better rating stays.
	[Fact]
	public void StarRatingThresholdsAndOnlyRaised()
	{
		Play(1, 3, false, ("World1Level3StarRating", 2));
		Go(Spikes13, 6);
		Go(Spikes13, 6);
		Go(Win13, 12);
		Assert.Equal("ShowStar1", Events("Level Complete Panel Arcade"));
		Assert.Equal(2, Pref("World1Level3StarRating"));
		NoErrors();
	}

	// A story world's final level unlocks the next world and saves a high score with 100 a life left;
	// NextLevelButton then shows the final score panel, which counts the lives bonus in.
	[Fact]
	public void StoryFinalLevelUnlocksTheNextWorldAndSavesTheHighScoreWithLives()
	{
		Play(1, 4, true, ("World1NumLives", 3), ("World1CurrentScore", 500), ("World1CurrentLevel", 4), ("WorldsUnlocked", 1));
		Go(Win14, 16);
		int high = Pref("World1HighScore");
		Assert.Equal(500 + 98 + 3 * 20 + 3 * 100, high); // running score, level score, 3 stars, 3 lives
		Assert.Equal((2, 0, 0, 0), (Pref("WorldsUnlocked"), Pref("World1CurrentScore"), Pref("World1CurrentLevel"), Pref("World1NumLives")));
		Run("tap NextLevelButton", "wait 6");
		Assert.True(Shown("Final Score Panel Story"));
		Assert.Equal(high + " pts.", Text("Final Score Panel Story/Anchor/Offset/WorldScoreLabel"));
		Assert.Equal(1, Played("Final Score Panel Story/Anchor/Offset/Holder/HighScoreOffset", "showNewHighScorePanel"));
		NoErrors();
	}

	// On an arcade world's last level NextLevelButton waits for the stars to land, then goes back to the menu.
	[Fact]
	public void NextLevelButtonOnAWorldsLastLevel()
	{
		Play(1, 4, false);
		Go(Win14, 3);
		for (int i = 0; i < 100 && !Shown("Level Complete Panel Arcade"); i++) Run("wait 0.1");
		Run("tap NextLevelButton");
		Assert.Equal("World", Host.CurrentScene);
		Run("wait 4", "tap NextLevelButton");
		Assert.Equal("_MainMenu", Host.CurrentScene);
		Assert.Equal(2, Pref("WorldsUnlocked"));
		NoErrors();
	}

	// A won story level: the HUD score counts up to level score plus stars, there is no RestartButton, and
	// LevelSelectButton goes back to the menu.
	[Fact]
	public void StoryLevelCompleteCountsTheScoreAndHasNoRestart()
	{
		Play(1, 1, true);
		Go("-8,0 8,0", 12);
		Assert.True(Shown("Level Complete Panel Story"));
		Assert.Equal("138", Text("ScoreLabel"));
		Assert.Null(GameObject.Find("Level Complete Panel Story/Anchor/Offset/RestartButton"));
		Run("tap LevelSelectButton");
		Assert.Equal("_MainMenu", Host.CurrentScene);
		NoErrors();
	}

	// A used marker stays off for the level with markers left, even when a placed X-mark asks to enable it; the
	// last X-mark leaves its button off.
	[Fact]
	public void ToolCountsAfterUse()
	{
		Play(1, 1, false, ("NumberOfXMarks", 1), ("NumberOfMarkers", 2));
		Run("tap MarkerButton", "drag -8,0 0,4 4,4", "tap MarkerDoneButton");
		Run("tap XMarkButton", "tap XMarkDoneButton", "wait 1");
		Assert.Equal((1, 0), (Pref("NumberOfMarkers"), Pref("NumberOfXMarks")));
		Assert.Contains("is disabled", Run("tap XMarkButton"));
		Assert.Contains("is disabled", Run("tap MarkerButton"));
		NoErrors();
	}

	// A skipped video gives nothing and keeps the completion count, but still closes the video panel.
	[Fact]
	public void SkippedVideoGivesNothing()
	{
		Play(1, 1, false, ("NumberOfLevelCompletions", 4));
		Go("-8,0 8,0", 14);
		Advertisement.NextResult = ShowResult.Skipped;
		Run("tap FreeItemsButton", "tap VideoAdDoneButton");
		Assert.Equal((0, 0, 0, 5), (Pref("NumberOfMarkers"), Pref("NumberOfXMarks"), Pref("NumberOfExtraLives"), Pref("NumberOfLevelCompletions")));
		Assert.True(Shown("Level Complete Panel Arcade") && !Shown("Panel-VideoAd"));
		NoErrors();
	}

	// Escape pauses and resumes; the pause panel's BackButton resumes; no pause while a mode switch runs.
	[Fact]
	public void EscapeAndBackButtonPauseAndResume()
	{
		Play(1, 1, false);
		Run("key Escape", "wait 0.1");
		Assert.True(Shown("Panel-Pause") && Time.timeScale == 0);
		Run("key Escape", "wait 0.1");
		Assert.True(!Shown("Panel-Pause") && Time.timeScale == 1);
		Run("tap PauseButton", "tap BackButton", "wait 0.1");
		Assert.True(!Shown("Panel-Pause") && Shown("Panel-Game") && Time.timeScale == 1);
		Run("tap DrawButton", "tap PauseButton");
		Assert.False(Shown("Panel-Pause"));
		NoErrors();
	}
}
