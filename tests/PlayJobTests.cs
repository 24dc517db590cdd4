/*
 * Tests that drive a level in the World scene through the inherited GameTest helpers, then check
 * the scene by looking up objects by name and reading saved prefs. The static readers declared
 * here (Hear, At, Y, Path, Bar, Visible) are also imported by PlayRuleTests with using static.
 * Hear and Run advance the shared Host, so every assertion sees the scene as it stands after the
 * preceding commands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 12-20: playing a level in the `World` scene.
public class PlayJobTests : GameTest
{
	// The clips of every sound that plays during the next seconds of game time.
	internal static List<string> Hear(float seconds)
	{
		var heard = new HashSet<AudioSource>();
		// The 1e-3 slack keeps rounding in the summed t from adding one extra frame when seconds
		// is a whole multiple of FrameDelta. If seconds is zero or less, no frame runs and the
		// list is empty.
		for (float t = 0; t < seconds - 1e-3f; t += Host.FrameDelta)
		{
			Host.Step();
			// Unity's bool conversion of s skips objects that have no AudioSource. Because the set
			// holds sources, a sound that lasts many frames counts once per source.
			heard.UnionWith(Host.AllObjects.Select(g => g.GetComponent<AudioSource>()).Where(s => s && s.isPlaying));
		}
		// Two sources playing the same clip give two entries, which is what lets a caller count
		// repeats of a clip. A source with no clip gives null.
		return heard.Select(s => s.clip?.name).ToList();
	}

	/// <summary>
	/// GameObject.Find returns null when no active object matches, so each of these readers throws
	/// if the name is absent.
	/// </summary>
	internal static Vector3 At(string name) => GameObject.Find(name).transform.position;
	internal static float Y(string name) => GameObject.Find(name).transform.localPosition.y;
	internal static List<Vector3> Path => GameObject.Find("Dragon").GetComponent<PathFollower>().currentPath;
	internal static float Bar => GameObject.Find("ProgressBar").GetComponent<UISlider>().sliderValue;
	/// <summary>
	/// Reads the renderer on the object's Model child, not on the object itself.
	/// </summary>
	internal static bool Visible(string name) => GameObject.Find(name + "/Model").GetComponent<Renderer>().enabled;

	[Fact]
	public void SetUpTheLevel()
	{
		Start("_MainMenu");
		Assert.Contains("[scene World]", Run("tap PlayButton", "tap World1Button", "tap NewGameButton"));
		Assert.Equal(new Vector3(-8, 0, 0), At("Dragon"));
		Assert.Equal(new Vector3(8, 0, 0), At("Finish"));
		Assert.Equal(new Vector3(-3, 0, 0), At("Level1-1(Clone)/Pie"));
		Assert.Equal("Grass", GameObject.Find("Ground").GetComponent<Renderer>().material.name);
		Assert.True(Shown("StartLabel") && Shown("FinishLabel") && Shown("Help Basics") && !Shown("Help Checkpoint"));
		Assert.Equal("5", Text("DrawNumLabel"));
		Assert.Equal(5, Pref("World1NumLives"));
		// Loads the level a second time so the test can check that the basics help does not come
		// back.
		Host.Load("World");
		Host.Step(2);
		Assert.False(Shown("Help Basics"));
		NoErrors();
	}

	[Fact]
	public void SwitchBetweenDrawAndViewMode()
	{
		Play(1, 3);
		var spikes = GameObject.Find("Spikes").transform;
		Run("tap DrawButton", "wait 1.5");
		Assert.True(spikes.localScale.x < 0.01f);
		Assert.True(Y("DrawButton") < -100 && Y("ViewButton") == 0 && Enabled("ViewButton"));
		// The shift binds tighter than the &, so this isolates the DrawPath layer's bit in the
		// camera's mask, and it is nonzero only in draw mode.
		Assert.NotEqual(0, Camera.main.cullingMask & 1 << Scenes.DrawPath);
		Run("tap ViewButton", "wait 1.5");
		Assert.Equal(1, spikes.localScale.x, 3);
		Assert.True(Y("DrawButton") == 0 && Y("ViewButton") < -100 && Enabled("DrawButton"));
		Assert.Equal(0, Camera.main.cullingMask & 1 << Scenes.DrawPath);
		// A drag made in view mode must leave the path empty.
		Run("drag -10,0 -5,0");
		Assert.Empty(Path);
		NoErrors();
	}

	[Fact]
	public void DrawTheDragonsPath()
	{
		Play(1, 1);
		Run("tap DrawButton", "wait 1", "drag -8,0 0,0");
		Assert.InRange(Path.Count, 70, 90);
		Assert.Equal(1, Bar);
		Assert.False(Enabled("GoButton"));
		Run("drag 0,0 8,0");
		Assert.True(Enabled("GoButton"));
		Assert.Equal(8, Path.Last().x);
		// A drag that starts again at the dragon clears the whole path, and Go is disabled again.
		Run("drag -8,0");
		Assert.Empty(Path);
		Assert.False(Enabled("GoButton"));
		Run("tap ViewButton", "wait 1", "drag -8,0");
		Assert.True(Shown("DrawButton Anchor/Arrow"));
		NoErrors();
	}

	[Fact]
	public void Roll()
	{
		Play(1, 1);
		Go("-8,0 8,0", 3);
		var dragon = At("Dragon");
		Assert.InRange(dragon.x, -3, 7);
		Assert.True(Visible("StarDragon1") && !Visible("StarDragon2"));
		// The first star dragon trails the dragon by 1 to 4 units.
		Assert.InRange(At("StarDragon1").x, dragon.x - 4, dragon.x - 1);
		Assert.True(Bar < 1);
		Run("wait 3");
		Assert.Contains("Dragon: Path complete!", Host.Log);
		Assert.Equal(8, At("Dragon").x, 1);
		Assert.InRange(Bar, 0.8f, 0.95f);
		Assert.NotEqual(Color.green, GameObject.Find("ProgressBar/Foreground").GetComponent<UIFilledSprite>().color);
		NoErrors();
	}

	[Fact]
	public void FastForward()
	{
		Play(1, 3);
		Go("-10,0 10,0", 1.5f);
		float x = At("Dragon").x;
		Run("tap FastForwardButton", "wait 0.5");
		// 4.5 to 5.5 units in 0.5 s is 9 to 11 units per second, which agrees with the moveSpeed
		// of 10 checked next. After the death both speeds are back to 4.
		Assert.InRange(At("Dragon").x - x, 4.5f, 5.5f);
		Assert.False(Enabled("FastForwardButton"));
		Assert.Equal(10, GameObject.Find("StarDragon5").GetComponent<WalkerChild>().moveSpeed);
		Run("wait 2");
		Assert.True(GameObject.Find("_GameLogic").GetComponent<GameLogic>().IsPlayerDead());
		Assert.Equal(4, GameObject.Find("Dragon").GetComponent<Walker>().moveSpeed);
		Assert.Equal(4, GameObject.Find("StarDragon5").GetComponent<WalkerChild>().moveSpeed);
	}

	[Fact]
	public void EatPiesAndGifts()
	{
		Play(1, 2, true, ("World1NumLives", 5));
		Assert.Contains(GameObject.Find("GenConsumable").transform.GetChild(0).name, new[] { "ApplePie(Clone)", "CherryPie(Clone)", "BerryPie(Clone)" });
		Go("-10,0 -6,4 -2,4 2,4 2,0 6,0 10,0", 10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Consumable"));
		Assert.Equal(1, Pref("NumberOfXMarks"));
		Assert.Equal(1, Pref("Gift1Received"));
		Assert.Equal("1", Text("XMarkButton/Count"));
		Assert.NotNull(GameObject.Find("Finish/FinishGlow(Clone)"));
		Assert.True(Shown("Level Complete Panel Story"));
		Play(3, 2);
		// Each pass reloads World and steps one frame. A count from 1 to 11 out of 12 means the
		// gift sometimes appears and sometimes does not.
		var shown = Enumerable.Range(0, 12).Count(_ => { Host.Load("World"); Host.Step(); return Shown("Gift"); });
		Assert.InRange(shown, 1, 11);
		NoErrors();
	}

	[Fact]
	public void PassCheckpointsInOrder()
	{
		Play(1, 2);
		// With no wait after Go, the eight seconds of Hear cover the whole run, so none of the
		// checkpoint sounds are missed.
		Go("-10,0 -6,4 -2,4 2,4 2,0 6,0 10,0", 0);
		var heard = Hear(8);
		// Hear dedups by source, so two "pass" entries come from two different sources.
		Assert.Equal(2, heard.Count(c => c == "pass"));
		Assert.DoesNotContain("fail", heard);
		Assert.True(Played("Checkpoint1/Flag", "colorGreen") == 1 && Played("Checkpoint2/Flag", "colorGreen") == 1);
		Assert.Null(GameObject.Find("Checkpoint2/CheckpointPie(Clone)"));
		Run("wait 5");
		Assert.True(Shown("Level Complete Panel Arcade"));
		NoErrors();
	}

	[Fact]
	public void DieAndRetry()
	{
		Play(1, 3, true, ("World1NumLives", 5));
		Go("-10,0 10,0", 4);
		Assert.Equal("4", Text("DrawNumLabel"));
		Assert.Equal(4, Pref("World1NumLives"));
		// The death marker lands between x −2 and 0, where the straight path meets the spikes.
		Assert.InRange(At("GrassDeathMarker(Clone)").x, -2, 0);
		Assert.True(Played("CloseCallGraphic", "ShowCloseCall") == 1 && Played("CloseCallGraphic", "HideCloseCall") == 1);
		Run("wait 3");
		Assert.Equal(new Vector3(-10, 0, 0), At("Dragon"));
		Assert.True(GameObject.Find("Dragon/Model").GetComponent<Renderer>().enabled);
		Run("tap DrawButton", "wait 1", "drag -10,0 -5,0 -3,3 3,3 5,0 10,0");
		Assert.True(Enabled("GoButton"));
		NoErrors();
	}

	[Fact]
	public void OutOfLives()
	{
		Play(1, 3, true, ("World1NumLives", 1), ("NumberOfExtraLives", 1));
		Go("-10,0 10,0", 7);
		Assert.Equal(2.5f, Y("Panel-ExtraLife/Anchor/Offset"), 1);
		Assert.True(Enabled("ExtraLifeButton"));
		Run("tap ExtraLifeButton", "wait 3");
		Assert.Equal(0, Pref("NumberOfExtraLives"));
		Assert.Equal("1", Text("DrawNumLabel"));
		Assert.Equal(new Vector3(-10, 0, 0), At("Dragon"));
		Go("-10,0 10,0", 7);
		Assert.Equal(2.5f, Y("Panel-ExtraLife/Anchor/Offset"), 1);
		Run("tap Holder/CloseButton", "wait 2");
		Assert.True(Shown("Final Score Panel Game Over"));
		NoErrors();
	}
}
