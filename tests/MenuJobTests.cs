/*
 * Starts the program in the intro, main-menu or demo-menu scene and taps, drags and presses keys
 * through it. Each test then checks which panels show, what labels read, what prefs hold and which
 * scene is loaded. Restart reloads a scene over the current prefs, See checks lists of names shown
 * or hidden, and InLevel checks the loaded scene, the level's clone and the mode. The rule tests
 * at the end cover the panel queue, locks, saves, mute, resource grants and page scrolling.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-11 (menus, settings, shop, links, offers, music), then the rules they rest on.
public class MenuJobTests : GameTest
{
	/// <summary>
	/// The taps that lead from the main menu into arcade level 1 of world 1.
	/// </summary>
	static readonly string[] ToLevel1 = { "tap PlayButton", "tap World1Button", "tap ArcadeButton", "tap Level1" };

	// Quit and start again in scene, keeping what is saved.
	static void Restart(string scene) =>
		Start(scene, Run("prefs").Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(" = ")).Select(p => (p[0], int.Parse(p[1]))).ToArray());

	// Each comma-separated name is shown, or hidden.
	static void See(string shown, string hidden = "")
	{
		foreach (var n in shown.Split(',', StringSplitOptions.RemoveEmptyEntries)) Assert.True(Shown(n), n + " should be shown");
		foreach (var n in hidden.Split(',', StringSplitOptions.RemoveEmptyEntries)) Assert.False(Shown(n), n + " should be hidden");
	}

	/// <summary>
	/// Matches " plays " plus the clip name in the show command's text, so "DrawMusic" also matches
	/// a line that adds "at volume 1.00".
	/// </summary>
	static bool Plays(string sound) => Run("show").Contains(" plays " + sound);

	static void InLevel(string scene, int world, int level, bool story)
	{
		Assert.Equal(scene, Host.CurrentScene);
		// A loaded level is a clone named Level<world>-<level>, so world 2, level 1 shows as
		// Level2-1(Clone).
		See("Level" + world + "-" + level + "(Clone)");
		Assert.Equal(story, LevelMenuTracker.Instance.StoryMode);
	}

	[Fact]
	public void SkipTheIntro()
	{
		Start("_Intro");
		Assert.Contains("[scene _MainMenu]", Run("tap SkipIntroButton"));
		See("Panel-MainMenu");
	}

	[Fact]
	public void MoveThroughMenuPanels()
	{
		Start("_MainMenu");
		Run("tap PlayButton");
		See("Panel-WorldSelect", "Panel-MainMenu,Panel-Settings");
		Run("tap BackButton");
		See("Panel-MainMenu,Panel-Settings", "Panel-WorldSelect");
		Run("tap CreditsButton");
		See("Panel-Credits", "Panel-MainMenu,Panel-Settings,Panel-ShopButton");
		// Escape acts as Back. Here it closes the credits, and on the bare main menu at the end it
		// quits the application.
		Run("key Escape");
		See("Panel-MainMenu,Panel-Settings,Panel-ShopButton", "Panel-Credits");
		Run("tap HelpButton", "tap NextButton");
		See("Panel-Help2", "Panel-Help,Panel-MainMenu");
		Run("tap CloseButton");
		See("Panel-MainMenu", "Panel-Help2");
		Assert.Contains("[application quit]", Run("key Escape"));
	}

	[Fact]
	public void ChooseAWorld()
	{
		Start("_MainMenu", ("World1Level1StarRating", 2), ("World1Level4StarRating", 3), ("World2Level1StarRating", 1), ("World1HighScore", 1234));
		Run("tap PlayButton");
		See("World2Button/lock,World5Button/Coming Soon", "World1Button/lock");
		// Star progress sums the saved ratings of a world: 2 + 3 = 5 for world 1 and 1 for world
		// 2.
		Assert.Equal("5/12", Text("World1Button/Star_progress"));
		Assert.Equal("1/6", Text("World2Button/Star_progress"));
		Assert.Contains("One shot audio plays Locked", Run("tap World2Button", "show"));
		See("Panel-WorldSelect", "Panel-World2");
		Run("tap World1Button");
		See("Panel-World1", "Panel-WorldSelect");
		Assert.Equal("1234", Text("Panel-World1/HighScore"));
	}

	[Fact]
	public void StoryNewGameOrContinue()
	{
		Start("_MainMenu", ("WorldsUnlocked", 2));
		Run("tap PlayButton", "tap World2Button");
		// With WorldsUnlocked at 2, world 2 opens but has no saved level, so Continue stays off
		// and New Game starts level 1 in story mode.
		Assert.False(Enabled("ContinueGameButton"));
		Assert.Equal("2", Text("Panel-World2/WorldNumber"));
		Run("tap NewGameButton");
		InLevel("World", 2, 1, story: true);
	}

	[Fact]
	public void ArcadeChooseALevel()
	{
		Start("_MainMenu", ("World1Progress", 1), ("World1Level1StarRating", 2), ("World1Level3StarRating", 3));
		Run("tap PlayButton", "tap World1Button", "tap ArcadeButton");
		// World1Progress 1 unlocks level 2 beside level 1. Level 3 stays locked even though it is
		// rated 3, and each unlocked level shows as many stars as its rating.
		See("Panel-Levels1,Level1/Star 1,Level1/Star 2,Level3/Lock", "Panel-World1,Level1/Star 3,Level1/Lock,Level2/Lock,Level2/Star 1,Level3/Star 1");
		Run("drag 4,0 -4,0");
		See("PageDot2/Dot_Filled", "PageDot1/Dot_Filled");
		Assert.Contains("One shot audio plays Locked", Run("tap Level3", "show"));
		Assert.Equal("_MainMenu", Host.CurrentScene);
		Run("tap Level2");
		InLevel("World", 1, 2, story: false);
	}

	[Fact]
	public void Settings()
	{
		Start("_MainMenu");
		Run("tap SettingsButton");
		Assert.Equal((1, 0), (Played("SettingsMenu", "showSettingsMenu"), Played("SettingsMenu", "hideSettingsMenu")));
		Run("tap SettingsButton");
		Assert.Equal((1, 1), (Played("SettingsMenu", "showSettingsMenu"), Played("SettingsMenu", "hideSettingsMenu")));
		Run("tap SoundButton");
		See("SoundButton/Mute");
		Assert.Equal((0f, 1), (AudioListener.volume, Pref("isMuted")));
		Run("tap SoundButton");
		See("", "SoundButton/Mute");
		Assert.Equal((0.25f, 0), (AudioListener.volume, Pref("isMuted")));
	}

	[Fact]
	public void ShopAndPurchases()
	{
		Start("_MainMenu");
		Run("tap ShopButton");
		See("Panel-Shop", "Panel-MainMenu,Panel-Settings,Panel-ShopButton");
		Run("tap Buy extra_lives");
		// The purchase fails as unpaid and saves nothing, so the prefs command prints an empty
		// string.
		Assert.Contains("GoogleIAB: purchase extra_lives failed: unpaid", Host.Log);
		Assert.Equal("", Run("prefs"));
		Run("tap BackButton");
		See("Panel-MainMenu,Panel-Settings,Panel-ShopButton", "Panel-Shop");
		Run(ToLevel1);
		Run("tap ShopButtonGame");
		See("Panel-Shop", "Panel-Pause");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void Links()
	{
		Start("_MainMenu");
		Run("tap MarsMinerButton");
		// The link opens exactly once and the button stays hidden after a restart over the same
		// prefs. The rate button then changes neither the log nor the prefs.
		Assert.Single(Host.Log, l => l.StartsWith("Application.OpenURL market://"));
		See("", "MarsMinerButton");
		Restart("_MainMenu");
		See("PlayButton", "MarsMinerButton");
		Run("tap GameCenterButton");
		Assert.Contains("GameCenter: leaderboard shown", Host.Log);
		int lines = Host.Log.Count;
		string prefs = Run("prefs");
		Run("tap RateButton");
		Assert.Equal((lines, prefs), (Host.Log.Count, Run("prefs")));
	}

	[Fact]
	public void DemoMenu()
	{
		Start("_Demo_MainMenu");
		See("Panel-MainMenu,Panel-Settings,Panel-ShopButton", "Panel-Levels1");
		Run("tap PlayButton");
		See("Panel-Levels1", "Panel-MainMenu");
		Run("tap Level1");
		InLevel("_Demo_World", 1, 1, story: false);
		// Level Select in the demo world returns to the demo menu on its level page, not on the
		// main panel.
		Run("tap PauseButton", "tap LevelSelectButton");
		Assert.Equal("_Demo_MainMenu", Host.CurrentScene);
		See("Panel-Levels1,Panel-ShopButton", "Panel-MainMenu");
		Run("tap BackButton");
		See("Panel-MainMenu", "Panel-Levels1");
	}

	[Fact]
	public void RedeemAnOffer()
	{
		Start("_MainMenu");
		Run("offer \"Thanks for playing\" XMARKS=3 MARKERS=2 EXTRA_LIVES=1");
		See("Panel-Offer", "Panel-MainMenu");
		Assert.Equal("Thanks for playing", Text("Panel-Offer/Message"));
		Assert.Equal((3, 2, 1), (Pref("NumberOfXMarks"), Pref("NumberOfMarkers"), Pref("NumberOfExtraLives")));
		Run("tap OfferOkButton");
		See("Panel-MainMenu", "Panel-Offer");
		Run(ToLevel1);
		// An offer during a level shows in the bonus panel and opens the toolbox. Its XMARKS=1
		// raises the saved 3 to 4.
		Run("offer \"Enjoy\" XMARKS=1");
		Assert.Equal("Enjoy", Text("Panel-Bonus IAP Menu/Message"));
		Assert.Equal(1, Played("ToolboxMenu", "showToolboxMenu"));
		Assert.Equal(4, Pref("NumberOfXMarks"));
		// The pack must be granted without error even with the extra-life button inactive. The
		// expected 24 markers are the first offer's 2, plus 20 with the pack, plus this offer's 2.
		// The same 20 appears in BatchManagerGrantsEachKnownResource as 20 + 2 = 22.
		GameObject.Find("XtraLifeButton").SetActive(false);
		Assert.DoesNotContain("error", Run("offer \"More\" BONUS_POWER_UP_PACK=1 MARKERS=2"));
		Assert.Equal(24, Pref("NumberOfMarkers"));
	}

	[Fact]
	public void Music()
	{
		Start("_MainMenu");
		Assert.True(Plays("DrawMusic at volume 1.00"));
		Run(ToLevel1);
		Run("tap CloseButton", "wait 1");
		// Go waits 1 second and then runs 1.5, so roll music plays mid-run. Another 8.5 seconds
		// finish the level, and the return to the menu must leave only one MusicPlayer.
		Go("-8,0 -3,0 2,0 8,0", 1.5f);
		Assert.True(Plays("RollMusic"));
		Assert.False(Plays("DrawMusic"));
		Run("wait 8.5");
		Assert.True(Shown("Level Complete Panel Arcade"));
		Assert.False(Plays("RollMusic"));
		Run("tap LevelSelectButton", "wait 1.5");
		Assert.Single(Host.AllObjects, g => g.name == "MusicPlayer");
		Assert.True(Plays("DrawMusic at volume 1.00"));
	}

	// The rules the jobs rest on.

	[Fact]
	public void PanelQueueOnAnEmptyStack()
	{
		Start("_MainMenu");
		var queue = GameObject.Find("_PanelQueue").GetComponent<PanelQueue>();
		// The main menu is the only panel queued at start. The first pop returns it, and a second
		// pop or a peek on the empty queue gives null.
		Assert.Equal(GameObject.Find("Panel-MainMenu"), queue.PopPanel());
		Assert.Null(queue.PopPanel());
		Assert.Null(queue.PeekPanel());
		Run("tap ShopButton");
		See("Panel-Shop", "Panel-MainMenu");
		// With the queue emptied by hand, Back from the shop restores the settings and shop button
		// but no main menu.
		Run("tap BackButton");
		See("Panel-Settings,Panel-ShopButton", "Panel-Shop,Panel-MainMenu");
	}

	[Fact]
	public void BackButtonsWalkThePanelQueue()
	{
		Start("_MainMenu");
		// Each Escape steps back one queued panel: from the levels to world 1, then to world
		// select. From the shop, two Escapes return to the main menu.
		Run("tap PlayButton", "tap World1Button", "tap ArcadeButton", "key Escape");
		See("Panel-World1", "Panel-Levels1");
		Run("key Escape");
		See("Panel-WorldSelect", "Panel-World1");
		Run("tap ShopButton");
		See("Panel-Shop", "Panel-WorldSelect");
		Run("key Escape", "key Escape");
		See("Panel-MainMenu,Panel-Settings,Panel-ShopButton", "Panel-WorldSelect,Panel-Shop");
	}

	[Fact]
	public void WorldLocksFollowWorldsUnlocked()
	{
		Start("_MainMenu", ("WorldsUnlocked", 4));
		Run("tap PlayButton");
		See("", "World2Button/lock,World3Button/lock,World4Button/lock");
		Run("tap World4Button");
		See("Panel-World4", "Panel-WorldSelect");
		// A second afresh start: even with 5 worlds unlocked, world 5 stays locked and marked as
		// coming soon.
		Start("_MainMenu", ("WorldsUnlocked", 5));
		Run("tap PlayButton");
		Assert.Contains("One shot audio plays Locked", Run("tap World5Button", "show"));
		See("Panel-WorldSelect,World5Button/lock,World5Button/Coming Soon");
	}

	[Fact]
	public void StoryWithASave()
	{
		Start("_MainMenu", ("World1CurrentLevel", 3), ("World1CurrentScore", 500));
		Run("tap PlayButton", "tap World1Button");
		Assert.True(Enabled("ContinueGameButton"));
		Run("tap ContinueGameButton");
		InLevel("World", 1, 3, story: true);
		// This path goes back to the menu and steps from the arcade page back to world 1. New Game
		// must warn there because a story save exists, and OK wipes that save.
		Run("tap PauseButton", "tap LevelSelectButton", "tap PlayButton", "tap World1Button", "tap ArcadeButton", "key Escape", "tap NewGameButton");
		See("Panel-NewGameWarning", "Panel-World1,Panel-ShopButton");
		Run("tap CancelButton");
		See("Panel-World1,Panel-ShopButton", "Panel-NewGameWarning");
		Assert.Equal(3, Pref("World1CurrentLevel"));
		Run("tap NewGameButton", "tap OkButton");
		InLevel("World", 1, 1, story: true);
		Assert.Equal((0, 0), (Pref("World1CurrentLevel"), Pref("World1CurrentScore")));
	}

	[Fact]
	public void SoundButtonRestoresASavedMute()
	{
		Start("_MainMenu");
		Run("tap SoundButton");
		Restart("_MainMenu");
		See("SoundButton/Mute");
		Assert.Equal(0f, AudioListener.volume);
		Run("tap SoundButton");
		See("", "SoundButton/Mute");
		Assert.Equal(0, Pref("isMuted"));
	}

	[Fact]
	public void BatchManagerGrantsEachKnownResource()
	{
		Start("_MainMenu");
		Run("offer \"Bonus\" BONUS_POWER_UP_PACK=1 GOLD=5 MARKERS=2", "menu _BatchManager Batch_ExtraLives 4");
		// GOLD names no known resource, so nothing is saved under it.
		Assert.Equal((22, 30, 19), (Pref("NumberOfMarkers"), Pref("NumberOfXMarks"), Pref("NumberOfExtraLives")));
		Assert.DoesNotContain("GOLD", Run("prefs"));
	}

	[Fact]
	public void LevelPagesDampOverscrolling()
	{
		Start("_MainMenu");
		Run("tap PlayButton", "tap World1Button", "tap ArcadeButton");
		var center = GameObject.Find("Panel-Levels1/Draggable/Grid").GetComponent<UICenterOnChild>();
		var panel = center.transform.parent.GetComponent<UIDraggablePanel>();
		// A scroll to 100 leaves the panel at half its x scale after one frame. A scroll to 0 with
		// the flag set brings it back to 1.
		MenuScenes.Scroll(center, 100, false);
		Host.Step();
		Assert.Equal(0.5f, panel.scale.x);
		MenuScenes.Scroll(center, 0, true);
		Host.Step();
		Assert.Equal(1f, panel.scale.x);
	}
}
