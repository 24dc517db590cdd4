/*
 * Rule tests for playing a level that reuse the readers from PlayJobTests. Each test sets up a
 * level through Play, scripts a path with Go or Run, and then checks labels, prefs, flag
 * animations and heard clips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayJobTests;

// The rules that playing a level rests on.
public class PlayRuleTests : GameTest
{
	[Fact]
	public void LevelSettingsComeFromTheLevelPrefab()
	{
		Play(4, 2, false, ("PopUpHelpScreenCheckpointShown", 0));
		Assert.Equal(10, Camera.main.orthographicSize);
		Assert.Equal(new Vector3(3.55f, 1, 2), GameObject.Find("Ground").transform.localScale);
		Assert.Equal("Lava", GameObject.Find("Ground").GetComponent<Renderer>().material.name);
		Assert.Equal(new Vector3(-12, 0, 0), At("Dragon"));
		Assert.Equal(new Vector3(12, 0, 0), At("Finish"));
		Assert.True(Shown("Help Checkpoint") && !Shown("Help Basics") && !Shown("StartLabel"));
		// Showing the checkpoint help sets this pref from the 0 seeded above to 1.
		Assert.Equal(1, Pref("PopUpHelpScreenCheckpointShown"));
		Assert.Equal("3", Text("DrawNumLabel"));
	}

	[Fact]
	public void StoryLivesAreSeededOnLevelOneAndCarriedToLevelTwo()
	{
		Play(1, 1, true, ("World1NumLives", 2));
		// The label reads 5 even though 2 lives were seeded, so level 1 overrides the saved value.
		Assert.Equal("5", Text("DrawNumLabel"));
		Go("-8,0 -8,6 4,6 4,-6 -8,-6 -8,6 4,6 4,-6 -8,-6 -8,6 8,0", 20);
		Assert.Equal(4, Pref("World1NumLives"));
		Go("-8,0 8,0", 10);
		Assert.Contains("[scene World]", Run("tap NextLevelButton"));
		Assert.Equal("4", Text("DrawNumLabel"));
		NoErrors();
	}

	[Fact]
	public void PathNodesStopAtTheCap()
	{
		Play(1, 1);
		// Six laps of a rectangle that is 24 by 12, far more drawn length than the node cap
		// allows.
		string zigzag = string.Concat(Enumerable.Repeat(" -12,6 12,6 12,-6 -12,-6", 6));
		Run("tap DrawButton", "wait 1", "drag -8,0" + zigzag);
		Assert.Equal(4094, Path.Count);
		Assert.False(Enabled("GoButton"));
	}

	[Fact]
	public void RollingSpendsTwoEnergyAUnitUntilExhausted()
	{
		Play(1, 1);
		Go("-8,0 -8,6 4,6 4,-6 -8,-6 -8,6 4,6 4,-6 -8,-6 -8,6 8,0", 20);
		var marker = At("GrassDeathMarker(Clone)");
		// A precision of 0 rounds to whole units, so any x that rounds to −8 passes.
		Assert.Equal(-8, marker.x, 0);
		Assert.InRange(marker.z, 1.5f, 2.5f);
		Assert.Equal("2", Text("DrawNumLabel"));
		NoErrors();
	}

	[Fact]
	public void TheLastPieOpensTheFinish()
	{
		Play(1, 4);
		Go("-10,0 10,0", 6);
		Assert.Equal("2", Text("DrawNumLabel"));
		// Three pies stay uneaten after the straight run, and each has an arrow child.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Consumable").Count(p => p.transform.Find("Arrow(Clone)")));
		Assert.Null(GameObject.Find("Finish/FinishGlow(Clone)"));
		Play(1, 4);
		// The zigzag passes every pie, so the finish opens while the dragon rolls.
		Go("-10,0 -5,3 0,-3 5,3 10,0", 0);
		var heard = Hear(8);
		Assert.Contains("finishOpen", heard);
		Assert.NotNull(GameObject.Find("Finish/FinishGlow(Clone)"));
		Assert.False(Shown("FinishSpikeTrap/CloseCallZone"));
		Run("wait 6");
		Assert.Equal("3", Text("DrawNumLabel"));
		Assert.True(Shown("Level Complete Panel Arcade"));
		NoErrors();
	}

	[Fact]
	public void ACheckpointOutOfOrderTurnsRedAndDoesNotCount()
	{
		Play(1, 2);
		// The turn back from −2,4 to −6,4 reaches the flags in a different order from the path in
		// PassCheckpointsInOrder.
		Go("-10,0 -2,4 -6,4 -6,-3 10,-3 10,0", 0);
		var heard = Hear(14);
		Assert.Contains("fail", heard);
		Assert.True(Played("Checkpoint2/Flag", "colorRed") == 1 && Played("Checkpoint2/Flag", "colorGreen") == 0);
		Assert.NotNull(GameObject.Find("Checkpoint2/CheckpointPie(Clone)"));
		Assert.Equal(1, Played("Checkpoint1/Flag", "colorGreen"));
		// The dragon still reaches x 10, yet the level is not completed.
		Assert.Equal(10, At("Dragon").x, 0);
		Assert.False(Shown("Level Complete Panel Arcade"));
		NoErrors();
	}

	[Fact]
	public void ATimedSpikeTrapKeepsItsTimesAndIsSilentWhilePaused()
	{
		Play(2, 1);
		var trap = GameObject.Find("TimedSpikeTrap").GetComponent<BoxCollider>();
		Assert.True(trap.enabled);
		Assert.Contains("spikeTransition", Hear(1));
		Assert.False(trap.enabled);
		// Taken together, these waits place the trap's change between 1.9 and 2.1 seconds after
		// the previous one.
		Run("wait 1.9");
		Assert.False(trap.enabled);
		Run("wait 0.2");
		Assert.True(trap.enabled);
		Run("wait 1.9");
		Assert.True(trap.enabled);
		// Paused in the very frame the trap turns off: it turns off unheard, then stands still.
		Run("tap PauseButton");
		Assert.False(trap.enabled);
		// Three seconds of paused frames bring neither a sound nor a change in state.
		Assert.DoesNotContain("spikeTransition", Hear(3));
		Assert.False(trap.enabled);
		Run("tap ResumeButton");
		// After the resume, the trap turns back on within 2.1 seconds, as in an unpaused cycle.
		Assert.Contains("spikeTransition", Hear(2.1f));
		Assert.True(trap.enabled);
		NoErrors();
	}

	[Fact]
	public void ASwitchThatTurnsATimedTrapBackOnLeavesItOn()
	{
		Play(4, 1);
		var trap = GameObject.Find("TimedSwitchSpikeTrap").GetComponent<BoxCollider>();
		Go("-10,0 -6,-3 -6,0 -6,-3 -6,-6 0,-6 0,0 10,0", 3);
		Assert.False(trap.enabled);
		Run("wait 3");
		Assert.True(trap.enabled);
		Run("wait 1.5");
		Assert.Equal("2", Text("DrawNumLabel"));
		NoErrors();
	}

	[Fact]
	public void GenConsumableSpawnsEveryPieOfItsList()
	{
		Play(1, 2);
		var pies = new HashSet<string>();
		// Twelve reloads give each of the three pies a chance to be the spawned child.
		for (int i = 0; i < 12; i++)
		{
			pies.Add(GameObject.Find("GenConsumable").transform.GetChild(0).name);
			Host.Load("World");
			Host.Step();
		}
		// The sort makes the comparison independent of the order in which the set lists its names.
		Assert.Equal(new[] { "ApplePie(Clone)", "BerryPie(Clone)", "CherryPie(Clone)" }, pies.OrderBy(p => p));
	}

	[Fact]
	public void StarDragonsComeWithAFullBarAndFlyIntoTheLabel()
	{
		Play(1, 1);
		Go("-8,0 8,0", 3);
		Assert.True(Visible("StarDragon1") && !Visible("StarDragon2"));
		Run("wait 3");
		Assert.True(Visible("StarDragon2") && !Visible("StarDragon3"));
		Run("wait 8");
		Assert.Equal("2", Text("NumStarsLabel"));
		Assert.False(Visible("StarDragon1") || Visible("StarDragon2"));
		NoErrors();
	}

	[Fact]
	public void AReloadedLevelStillAnswersItsNotifications()
	{
		Play(1, 1);
		Go("-8,0 8,0", 14);
		Assert.Contains("[scene World]", Run("tap RestartButton"));
		Run("tap DrawButton", "wait 1");
		// After the restart, the reloaded pie still shrinks on entering draw mode, as the spikes
		// do in SwitchBetweenDrawAndViewMode.
		Assert.True(GameObject.Find("Pie").transform.localScale.x < 0.01f);
		Run("drag -8,0 8,0");
		Assert.True(Enabled("GoButton"));
		NoErrors();
	}

	[Fact]
	public void ArcadeOutOfLivesShowsTheFailedPanel()
	{
		Play(1, 3);
		// Three straight runs into the spikes, each with 6 seconds to play out.
		for (int i = 0; i < 3; i++) Go("-10,0 10,0", 6);
		Assert.True(Shown("Level Failed Panel Arcade"));
		Assert.Equal(2.5f, Y("Level Failed Panel Arcade/Anchor/Offset"), 1);
		Assert.False(Shown("Panel-ExtraLife"));
		Assert.Equal("0", Text("DrawNumLabel"));
		NoErrors();
	}
}
