/*
 * Builds the in-game scene in order: shared prefabs and clips, then camera, GameLogic, ground,
 * start, finish, the dragon and star dragons, the two path input managers, and the
 * LevelManagerMaster with one prefab per line of Levels. The HUD and every panel come last. The
 * static prefab fields are filled at the top of Build and read by Level, Pie and the HUD builders,
 * so those must run after them. Level parses each level line into child objects with colliders and
 * scripts, counting its consumables for maxScore. The demo flag only adds the full-game panel and
 * its button.
 */
using System.Linq;
using UnityEngine;
using static Build;

// The in-game scenes `World` and `_Demo_World` as the Unity scene would hold them, and the level prefabs of
// worlds 1-4. The camera looks straight down: screen right is +X, screen up is +Z, the ground is y = 0.
public static class WorldScenes
{
	// Level prefabs, one a line: "Kind:X,Z[:arg]" on the ground grid; "Size:N" is the camera size (default 8),
	// "Labels" shows the start and finish labels. The last level of each world is its final one.
	public static readonly string[][] Levels = {
		new[] {
			"Labels Start:-8,0 Finish:8,0 Pie:-3,0 Pie:2,0",
			"Start:-10,0 Finish:10,0 Checkpoint:-6,4:1 Checkpoint:-2,4:2 Gift:2,4:first GenConsumable:2,0 Pie:6,0",
			"Start:-10,0 Finish:10,0 Pie:-5,0 Spikes:0,0 CloseCallZone:0,0 Hole:0,-4 Gift:0,3:second Pie:5,0",
			"Start:-10,0 Finish:10,0 Pie:-5,3 Pie:0,-3 Pie:5,3 FinishSpikeTrap:10,0",
		},
		new[] {
			"Start:-10,0 Finish:10,0 Pie:-5,0 TimedSpikeTrap:0,0 TrapPie:0,3 Pie:5,0",
			"Start:-10,0 Finish:10,0 Pie:-6,0 SpikeTrapSwitch:-2,-3:Red SpikeTrap:3,0:Red Pie:6,0",
		},
		new[] {
			"Start:-10,-4 Finish:10,4 Checkpoint:-4,-4:1 Pie:0,-4 Spikes:0,0 CloseCallZone:0,0 Hole:-4,4 Checkpoint:4,4:2",
			"Start:-10,0 Finish:10,0 Hole:-5,0 Hole:0,3 Hole:0,-3 Pie:-5,4 Pie:0,0 Pie:5,-4 Gift:5,4:random",
		},
		new[] {
			"Start:-10,0 Finish:10,0 SpikeTrapSwitch:-6,-3:Green Pie:-3,-2 TimedSwitchSpikeTrap:0,0:Green Pie:6,0",
			"Size:10 Start:-12,0 Finish:12,0 Checkpoint:-8,4:1 Pie:-4,4 SpikeTrapSwitch:0,4:Purple SpikeTrap:4,4:Purple Pie:8,4 Hole:0,0 Spikes:4,-4 CloseCallZone:4,-4 Checkpoint:8,-4:2 FinishSpikeTrap:12,0",
		},
	};

	// Placeholder art and prefabs shared by the objects of one build.
	static GameObject fx, arrow, checkpointPie, glow, markerPickup, xMarkPickup, lifePickup;
	/// <summary>
	/// Reassigned at the start of each Build and read while levels and the HUD are built, so a
	/// second build replaces them.
	/// </summary>
	static GameObject[] pies;
	static AudioClip[] eat;
	static AudioClip spikeSound;
	/// <summary>
	/// The four spike animation clips given to every spike trap and to both spikes of a finish
	/// trap.
	/// </summary>
	static readonly string[] spikeClips = { "Spike_On_Rest", "Spike_Off_Rest", "Spike_On", "Spike_Off" };

	public static void Build(bool demo)
	{
		// These come first because Pie, through pies below, and the checkpoint pie read fx, arrow
		// and eat.
		fx = Fx("Particle");
		arrow = Host.NewPrefab("Arrow");
		arrow.AddComponent<Arrow>();
		eat = new[] { Clip("eat1"), Clip("eat2"), Clip("eat3"), Clip("eat4") };
		spikeSound = Clip("spikeTransition", 0.5f);
		// Three pie prefabs set up like level pies; they become the consumables list of every
		// GenConsumable and TrapPie.
		pies = new[] { "ApplePie", "CherryPie", "BerryPie" }.Select(n => Pie(Host.NewPrefab(n))).ToArray();
		checkpointPie = Host.NewPrefab("CheckpointPie");
		checkpointPie.tag = "Consumable";
		// The checkpoint pie is tagged like any pie but uses CheckpointConsumable and gets no
		// appear particle.
		var cpc = checkpointPie.AddComponent<CheckpointConsumable>();
		(cpc.eatParticle, cpc.arrow, cpc.eatClip1, cpc.eatClip2, cpc.eatClip3, cpc.eatClip4) = (fx, arrow, eat[0], eat[1], eat[2], eat[3]);
		(glow, markerPickup, xMarkPickup, lifePickup) = (Fx("GiftGlow"), Fx("MarkerPickup"), Fx("XMarkPickup"), Fx("ExtraLifePickup"));

		// Size 8 is the default; a level line's Size sets its LevelManager's cameraOrthoSize
		// instead.
		var cam = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		(cam.orthographic, cam.orthographicSize) = (true, 8);
		(cam.transform.position, cam.transform.rotation) = (new Vector3(0, 20, 0), Quaternion.Euler(90, 0, 0));

		var game = Obj("_GameLogic", null, "GameLogic").AddComponent<GameLogic>();
		game.xMarkPrefab = XMark();
		(game.grassDeathmarker, game.desertDeathmarker, game.iceDeathmarker, game.lavaDeathmarker) =
			(Fx("GrassDeathMarker"), Fx("DesertDeathMarker"), Fx("IceDeathMarker"), Fx("LavaDeathMarker"));
		(game.appearSound, game.disappearSound, game.dragonRollSound, game.victorySound, game.pointTallySound, game.highScoreSound, game.spikeTransitionSound) =
			(Clip("appear"), Clip("disappear"), Clip("dragonRoll", 2), Clip("victory", 3), Clip("pointTally"), Clip("highScore"), spikeSound);
		game.appearParticle = fx;
		game.highScorePartices = Obj("HighScoreParticles");
		game.highScorePartices.SetActive(false);

		// The ground: its backdrop per world, and the floor collider the input managers aim at (10 x 10, scaled to the camera).
		var ground = Obj("Ground");
		// The Floor layer is the one selected by the input managers' pathFloorLayer masks and by
		// XMark's floorLayer.
		ground.layer = Scenes.Floor;
		ground.AddComponent<MeshRenderer>();
		var gs = ground.AddComponent<GroundScale>();
		(gs.world1BkgMaterial, gs.world2BkgMaterial, gs.world3BkgMaterial, gs.world4BkgMaterial) =
			(new Material("Grass"), new Material("Desert"), new Material("Ice"), new Material("Lava"));
		// A 10 x 10 box, 1 unit thick, centred at y = -0.5 so its top face lies at y = 0.
		var floor = ground.AddComponent<BoxCollider>();
		(floor.size, floor.center) = (new Vector3(10, 1, 10), new Vector3(0, -0.5f, 0));

		// Start (with the marker's follower) and finish; LevelManagerMaster moves them to the level's spots.
		var start = Obj("Start");
		// Both labels are hidden further down. LevelManagerMaster holds them, and a level line
		// with Labels sets showStartFinishLabels.
		var startLabel = Label("StartLabel", start, "Start").gameObject;
		var markerFollower = Obj("MarkerFollower", start).AddComponent<MarkerFollower>();
		(markerFollower.lineCamera, markerFollower.markerPathMaterial, markerFollower.markerPathTex) = (cam, new Material("MarkerPath"), Tex("markerPath"));
		markerFollower.capTex = new[] { Tex("markerCap") };
		// The follower's press target: a child sphere of radius 1 on the Marker layer, which
		// markerInput's input mask selects.
		InputCollider(markerFollower.gameObject, Scenes.Marker);
		game.markerFollower = markerFollower;
		var finish = Obj("Finish").AddComponent<Finish>();
		Sphere(finish.gameObject, 1.5f, true);
		(finish.finishGlowParticle, finish.finishGlowStartParticle, finish.finishOpenSound) = (Fx("FinishGlow"), Fx("FinishGlowStart"), Clip("finishOpen"));
		var finishLabel = Label("FinishLabel", finish.gameObject, "Finish").gameObject;
		startLabel.SetActive(false);
		finishLabel.SetActive(false);

		// The dragon and its five star dragons.
		var dragon = Obj("Dragon", null, "Player");
		var follower = dragon.AddComponent<PathFollower>();
		follower.walker = dragon.GetComponent<Walker>();
		follower.walker.moveSpeed = 4;
		(follower.lineCamera, follower.pathLineMaterial, follower.deadLineMaterial) = (cam, new Material("PathLine"), new Material("DeadLine"));
		(follower.pathDotTex, follower.pathLineTex, follower.deadDotTex, follower.deadLineTex) = (Tex("pathDot"), Tex("pathLine"), Tex("deadDot"), Tex("deadLine"));
		(follower.pathCapTex, follower.lineCapTex) = (new[] { Tex("pathCap") }, new[] { Tex("lineCap") });
		var anim = dragon.AddComponent<DragonAnimation>();
		anim.animationTarget = Anim(Obj("Model", dragon), "panting_loop", "curling_in", "rolling_loop", "exhausted_in", "exhausted_loop",
			"victory_dance_in", "victory_dance_loop", "turtle_back_in", "turtle_back_loop");
		anim.animationTarget.gameObject.AddComponent<SkinnedMeshRenderer>();
		Obj("Shadow", dragon).AddComponent<MeshRenderer>();
		(anim.spikesPopParticle, anim.appearParticle) = (Fx("PopParticle"), fx);
		(anim.popSound, anim.holeSound, anim.tiredSound, anim.appearSound) = (Clip("pop"), Clip("hole"), Clip("tired"), Clip("appear"));
		// The dragon's press target sits on the PathInputObject layer, which pathInput's input
		// mask selects.
		InputCollider(dragon, Scenes.PathInputObject);
		game.follower = follower;
		var stars = Enumerable.Range(1, 5).Select(i =>
		{
			var star = Obj("StarDragon" + i);
			var child = star.AddComponent<PathFollowerChild>();
			var walker = star.GetComponent<WalkerChild>();
			(walker.moveSpeed, walker.MovementDelay) = (4, 0.25f * i);
			Obj("Model", star).AddComponent<MeshRenderer>();
			return child;
		}).ToArray();
		(game.starFollower1, game.starFollower2, game.starFollower3, game.starFollower4, game.starFollower5) = (stars[0], stars[1], stars[2], stars[3], stars[4]);
		Obj("_StarController").AddComponent<StarController>();

		// Path drawing for the dragon (draw mode) and the marker (view mode).
		var pathInput = Obj("_PathInputManager").AddComponent<PathInputManager>();
		(pathInput.finish, pathInput.destObjectPrefab) = (finish.gameObject, Dest("PathDestObject", Scenes.PathDestObject, Scenes.PathInputObject));
		(pathInput.pathInputObjectLayer, pathInput.pathFloorLayer) = (1 << Scenes.PathInputObject, 1 << Scenes.Floor);
		// Same wiring for the marker, except its destination sits on layer 0 with its input child
		// on Marker. Its masks are 1 << 10 = 1024 and 1 << 14 = 16384.
		var markerInput = Obj("_MarkerPathInputManager").AddComponent<MarkerPathInputManager>();
		(markerInput.finish, markerInput.destObjectPrefab) = (finish.gameObject, Dest("MarkerDestObject", 0, Scenes.Marker));
		(markerInput.pathInputObjectLayer, markerInput.pathFloorLayer) = (1 << Scenes.Marker, 1 << Scenes.Floor);
		(markerInput.drawSound, markerInput.eraseSound) = (Clip("draw"), Clip("erase"));

		var master = Obj("_LevelManagerMaster").AddComponent<LevelManagerMaster>();
		(master.groundTexture, master.start, master.pathFollower, master.finish, master.startLabel, master.finishLabel) =
			(gs, start, dragon, finish.gameObject, startLabel, finishLabel);
		// Worlds and levels are indexed from 0 here and named from 1, so world index 1, level
		// index 0 becomes Level2-1. The last line of each world is marked final.
		master.levelPrefabs = Levels.Select((world, w) => new WorldArray {
			levels = world.Select((spec, l) => Level(w + 1, l + 1, spec, l == world.Length - 1)).ToArray() }).ToArray();

		Obj("_PauseController", null, "PauseController").AddComponent<EleckTek.PauseController>();
		Obj("_AndroidBackButton").AddComponent<AndroidBackButton>().game = true;
		// Keepers without a pop-up: BatchManager gets no main-menu pop-up in this scene.
		Keepers();
		Hud(game, follower, demo);
	}

	// The HUD and every in-game panel, at the paths GameLogic and the buttons find.
	static void Hud(GameLogic game, PathFollower follower, bool demo)
	{
		var ui = Obj("UI Camera", Obj("_HUD Menu", Obj("_Level_Basics")));
		var hud = Obj("Panel-Game", ui);
		var flash = Obj("ScoreFlash3D", ui).AddComponent<ScoreFlashFollow3D>();

		// The score and lives holders sit under Score Panel/Score Anchor/offset/Rotator, which
		// carries the two rotate tweens.
		var rotator = Obj("Rotator", Obj("offset", Obj("Score Anchor", Obj("Score Panel", hud))));
		var rot = rotator.AddComponent<ScoreRotator>();
		(rot.scoreFlash3D, rot.extraLifeSound) = (flash, Clip("extraLife"));
		Events(rotator, "rotateToScore", "rotateToLives");
		// Each holder gets a BoxCollider so a tap can reach it, plus its own label child.
		Label("ScoreLabel", Tappable<ScoreHolder>("ScoreHolder", rotator)).gameObject.AddComponent<ScoreLabel>();
		Label("DrawNumLabel", Tappable<LivesHolder>("LivesHolder", rotator)).gameObject.AddComponent<DrawNumLabel>();

		var bar = Obj("Energy Bar Slider", hud);
		bar.transform.localPosition = new Vector3(0, -110, 0);
		var progress = Obj("ProgressBar", bar);
		progress.AddComponent<ProgressBar>().follower = follower;
		progress.AddComponent<UISlider>();
		follower.progressBarForeground = Obj("Foreground", progress);
		follower.progressBarForeground.AddComponent<UIFilledSprite>().color = Color.green;
		// The bar's foreground carries a Flash animation clip.
		Anim(follower.progressBarForeground, "Flash");

		// Buttons at y 0 (Draw, Pause, ResetPlayer) start enabled; those at -110 or -200 start
		// disabled.
		var draw = HudButton<DrawButton>("DrawButton", hud, 0);
		// The arrow goes on the anchor HudButton created as the button's parent, and starts
		// hidden.
		var drawArrow = draw.transform.parent.gameObject.AddComponent<DrawButtonArrow>();
		drawArrow.arrow = Obj("Arrow", drawArrow.gameObject);
		drawArrow.arrow.SetActive(false);
		HudButton<ViewButton>("ViewButton", hud, -110);
		HudButton<GoButton>("GoButton", hud, -200);
		// Fast-forward and reset are placed at the same heights as Go and Draw, -200 and 0.
		var logic = hud.AddComponent<ButtonLogic>();
		(logic.game, logic.fastForwardButton, logic.playerResetButton) =
			(game, HudButton<FastForwardButton>("FastForwardButton", hud, -200), HudButton<ResetPlayerButton>("ResetPlayerButton", hud, 0));
		HudButton<MarkerDoneButton>("MarkerDoneButton", hud, -200);
		HudButton<MarkerCancelButton>("MarkerCancelButton", hud, -110);
		HudButton<XMarkDoneButton>("XMarkDoneButton", hud, -200);
		HudButton<XMarkCancelButton>("XMarkCancelButton", hud, -110);

		var offset = Obj("offset", Obj("Container", Obj("ToolButton Anchor", hud)));
		Button<ToolboxButton>("ToolButton", offset);
		var toolbox = Obj("ToolboxMenu", offset);
		toolbox.AddComponent<ToolboxMenu>();
		Events(toolbox, "showToolboxMenu", "hideToolboxMenu");
		Counted<MarkerButton>("MarkerButton", toolbox).particleEffectPrefab = Fx("MarkerGiftParticle");
		Counted<XMarkButton>("XMarkButton", toolbox).particleEffectPrefab = Fx("XMarkGiftParticle");
		Counted<ExtraLifeButton>("XtraLifeButton", toolbox).particleEffectPrefab = Fx("ExtraLifeGiftParticle");

		var close = Obj("CloseCallGraphic", hud);
		close.AddComponent<CloseCallGraphic>().gasp = Clip("gasp");
		Events(close, "ShowCloseCall", "HideCloseCall");

		// Pause, its dimmed background, and the shop it can open.
		var pause = Panel("Panel-Pause", ui, out GameObject pauseOffset);
		// HudButton returns the GameObject, so the PauseButton component is fetched to set its
		// panel.
		var pauseButton = HudButton<PauseButton>("PauseButton", hud, 0);
		pauseButton.GetComponent<PauseButton>().pausePanel = pause;
		var resume = Button<ResumeButton>("ResumeButton", pauseOffset);
		(resume.gamePanel, resume.panelToHide) = (hud, pause);
		var back = Button<BackButton>("BackButton", pauseOffset);
		(back.unpause, back.currentPanel, back.previousPanel) = (true, pause, hud);
		Label("LevelText", pauseOffset).gameObject.AddComponent<PauseMenuLevelText>();
		var loading = Obj("Panel-Loading", ui);
		Label("LoadingLabel", loading, "Loading...");
		// The loading panel starts hidden and is shared by every LoadingButton below.
		loading.SetActive(false);
		LoadingButton<LevelSelectButton>("LevelSelectButton", pauseOffset, loading);
		var dim = Obj("PauseBackground", ui);
		var pb = dim.AddComponent<PauseBackground>();
		(pb.widget, pb.button) = (dim.AddComponent<UIWidget>(), dim);
		// The dim background starts fully transparent with its collider off, so at first it
		// neither shows nor catches taps.
		pb.widget.alpha = 0;
		dim.AddComponent<BoxCollider>().enabled = false;
		var shop = Panel("Panel-Shop", ui, out GameObject shopOffset);
		// One purchase button per in-game pack id.
		foreach (string id in new[] { "xmarks_pack", "markers_pack", "extra_lives_pack" })
			Button<PurchaseButton>("PurchaseButton " + id, shopOffset).productID = id;
		// Leaving the shop returns to the pause panel.
		var shopBack = Button<BackButton>("ShopBackButton", shopOffset);
		(shopBack.currentPanel, shopBack.previousPanel) = (shop, pause);
		var shopButton = Button<ShopButtonGame>("ShopButtonGame", hud);
		(shopButton.pause, shopButton.pauseButton, shopButton.shopPanel, shopButton.panelToHide) = (true, pauseButton, shop, pause);

		// The end-of-level panels.
		var video = Panel("Panel-VideoAd", ui, out GameObject videoOffset);
		var finalStory = FinalScorePanel("Final Score Panel Story", ui, loading);
		var gameOver = FinalScorePanel("Final Score Panel Game Over", ui, loading);
		// Only the demo builds the full-game panel, and only the arcade level-complete panel gets
		// a button for it.
		GameObject fullGame = null;
		if (demo)
		{
			fullGame = Panel("Full Game Panel", ui, out GameObject fullOffset);
			Label("FullGameLabel", fullOffset, "Get the full game for more worlds!");
			LoadingButton<LevelSelectButton>("LevelSelectButton", fullOffset, loading);
		}
		game.levelCompletePanelArcade = LevelCompletePanel("Level Complete Panel Arcade", ui, loading, finalStory, video, flash, fullGame);
		game.levelCompletePanelStory = LevelCompletePanel("Level Complete Panel Story", ui, loading, finalStory, video, flash, null);
		game.retryLevelPanelArcade = Panel("Level Failed Panel Arcade", ui, out GameObject failedOffset);
		game.retryLevelPanelArcade.AddComponent<PlayMakerFSM>();
		LoadingButton<RestartButton>("RestartButton", failedOffset, loading);
		LoadingButton<LevelSelectButton>("LevelSelectButton", failedOffset, loading);
		// Story mode uses one panel both as the extra-life offer and as the retry panel.
		game.extraLifePanelStory = game.retryLevelPanelStory = Panel("Panel-ExtraLife", ui, out GameObject lifeOffset);
		game.extraLifePanelStory.AddComponent<PlayMakerFSM>();
		var holder = Obj("Holder", lifeOffset);
		var lifeBack = Button<ExtraLifeBackButton>("CloseButton", holder);
		(lifeBack.currentPanel, lifeBack.failedPanel) = (game.extraLifePanelStory, gameOver);
		// forGameOverScreen sets this copy apart from the toolbox's extra-life button.
		var life = Counted<ExtraLifeButton>("ExtraLifeButton", holder);
		(life.forGameOverScreen, life.particleEffectPrefab) = (true, Fx("ExtraLifeParticle"));
		var done = Button<VideoAdDoneButton>("VideoAdDoneButton", videoOffset);
		(done.videoAdPanel, done.pickupMarkerPrefab, done.pickupXMarkPrefab, done.pickupExtraLifePrefab, done.giftboxClip) =
			(video, markerPickup, xMarkPickup, lifePickup, Clip("giftbox"));
		Button<VideoAdCancelButton>("VideoAdCancelButton", videoOffset).videoAdPanel = video;

		// Help pop-ups, shown once each, and the popup for redeemed offers.
		var help = Obj("_PopUpHelp", ui).AddComponent<PopUpHelpScreen>();
		(help.basicsPanel, help.checkpointPanel, help.xMarkPanel, help.markerPanel) = (HelpPanel(help, "Help Basics",
			"Tap Draw, drag from the dragon to the finish, then Go."), HelpPanel(help, "Help Checkpoint", "Pass the flags in order."),
			HelpPanel(help, "Help XMark", "Drag the X to a spot, then Done."), HelpPanel(help, "Help Marker", "Draw a marker path from the dragon, then Done."));
		Label("Message", Obj("Panel-Bonus IAP Menu", ui));
	}

	// A level prefab from its line in Levels.
	static GameObject Level(int world, int level, string spec, bool final)
	{
		// Prefab names run Level, world, dash, level, e.g. Level1-2.
		var root = Host.NewPrefab("Level" + world + "-" + level);
		var lm = root.AddComponent<LevelManager>();
		(lm.cameraOrthoSize, lm.groundTextureScale, lm.isFinalLevelInWorld) = (8, true, final);
		// Counts pies, GenConsumables, TrapPies and checkpoints, since each checkpoint spawns a
		// checkpoint pie; gifts and traps don't count.
		int consumables = 0;
		// Items are separated by single spaces and fields by colons: Checkpoint:-6,4:1 gives kind
		// Checkpoint, point -6,4 and arg 1.
		foreach (string[] p in spec.Split(' ').Select(item => item.Split(':')))
		{
			if (p[0] == "Labels") { lm.showStartFinishLabels = true; continue; }
			if (p[0] == "Size") { lm.cameraOrthoSize = int.Parse(p[1]); continue; }
			// Coordinates must be integers. The first is X and the second Z, with y fixed at 0.
			int[] xz = p[1].Split(',').Select(int.Parse).ToArray();
			string arg = p.Length > 2 ? p[2] : "";
			var go = Obj(p[0], root);
			go.transform.localPosition = new Vector3(xz[0], 0, xz[1]);
			switch (p[0])
			{
				// Start and Finish are renamed StartPoint and FinishPoint and recorded on the
				// LevelManager.
				case "Start": (go.name, lm.startAndFollowerTransform) = ("StartPoint", go.transform); break;
				case "Finish": (go.name, lm.finishTransform) = ("FinishPoint", go.transform); break;
				case "Pie": Pie(go); consumables++; break;
				case "GenConsumable":
				case "TrapPie":
					var gen = go.AddComponent<GenConsumable>();
					(gen.consumables, gen.isSpikeTrapConsumable) = (pies, p[0] == "TrapPie");
					consumables++;
					break;
				case "Gift":
					Box(go, 1);
					var gift = go.AddComponent<ConsumableGift>();
					(gift.appearParticle, gift.glowParticle, gift.giftboxClip) = (fx, glow, Clip("giftbox"));
					(gift.pickupMarkerPrefab, gift.pickupXMarkPrefab, gift.pickupExtraLifePrefab) = (markerPickup, xMarkPickup, lifePickup);
					(gift.isFirstGift, gift.isSecondGift) = (arg == "first", arg == "second");
					// first gives XMark, second gives Marker, and anything else, such as random,
					// gives RandomPrize.
					gift.prize = arg == "first" ? ConsumableGift.prizeEnum.XMark : arg == "second" ? ConsumableGift.prizeEnum.Marker : ConsumableGift.prizeEnum.RandomPrize;
					break;
				case "Checkpoint":
					(go.name, go.tag) = ("Checkpoint" + arg, "Checkpoint");
					// Named Checkpoint1, Checkpoint2 and so on and tagged Checkpoint. Each has a
					// flag and a pie spawner whose only consumable is the checkpoint pie.
					Box(go, 1.5f);
					var cp = go.AddComponent<Checkpoint>();
					(cp.checkpointNumber, cp.appearParticle, cp.passCheckpointSound, cp.failCheckpointSound) = (int.Parse(arg), fx, Clip("pass"), Clip("fail"));
					var flag = Obj("Flag", go);
					flag.AddComponent<FlagShake>();
					flag.AddComponent<FlagColorChange>();
					Events(flag, "flagShake", "colorWhite", "colorRed", "colorGreen");
					var cpGen = Obj("PieSpawner", go).AddComponent<GenConsumable>();
					(cpGen.isCheckpoint, cpGen.consumables) = (true, new[] { checkpointPie });
					consumables++;
					break;
				case "Spikes":
					Box(go, 1.5f);
					go.AddComponent<Spikes>().appearParticle = fx;
					Obj("Mesh", go).AddComponent<MeshRenderer>();
					break;
				case "CloseCallZone": Zone(go, 6); break;
				case "Hole":
					Sphere(go, 1, true);
					go.AddComponent<Hole>().appearParticle = fx;
					break;
				case "SpikeTrap":
				case "TimedSpikeTrap":
				case "TimedSwitchSpikeTrap":
					Box(go, 2);
					Anim(go, spikeClips);
					// The kind sets the flags: SpikeTrap is switch-only, TimedSpikeTrap is timed
					// only, and TimedSwitchSpikeTrap is both. offTimeDelay is 3 with a switch,
					// else 2.
					var trap = go.AddComponent<SpikeTrap>();
					(trap.appearParticle, trap.spikeTransitionSound, trap.closeCallZone) = (fx, spikeSound, Zone(Obj("CloseCallZone", go), 4));
					// With no arg the colour is None; otherwise the arg must be an exact colorEnum
					// name such as Red.
					trap.color = arg == "" ? SpikeTrap.colorEnum.None : (SpikeTrap.colorEnum)System.Enum.Parse(typeof(SpikeTrap.colorEnum), arg);
					(trap.timed, trap.toggleWithSwitch) = (p[0] != "SpikeTrap", p[0] != "TimedSpikeTrap");
					(trap.startTimeDelay, trap.onTimeDelay, trap.offTimeDelay) = (1, 2, trap.toggleWithSwitch ? 3 : 2);
					break;
				case "SpikeTrapSwitch":
					Box(go, 1);
					// A switch's colour must name a colorEnum member; there is no default.
					go.AddComponent<SpikeTrapSwitch>().color = (SpikeTrap.colorEnum)System.Enum.Parse(typeof(SpikeTrap.colorEnum), arg);
					break;
				case "FinishSpikeTrap":
					// A wider trigger than other traps, with two animated spikes and a close-call
					// zone of size 6.
					Box(go, 3.5f);
					var fst = go.AddComponent<FinishSpikeTrap>();
					(fst.spikeTransitionSound, fst.appearParticle, fst.closeCallZone) = (spikeSound, fx, Zone(Obj("CloseCallZone", go), 6));
					fst.spike1 = Anim(Obj("Spike1", go), spikeClips).gameObject;
					fst.spike2 = Anim(Obj("Spike2", go), spikeClips).gameObject;
					break;
			}
		}
		// As GameLogic's own (unused) formula: the start score plus a star's worth per pie.
		lm.maxScore = 100 + 20 * consumables;
		return root;
	}

	static GameObject Pie(GameObject go)
	{
		// Used for both the pie prefabs and the Pie items of levels: Consumable tag, a 1-unit
		// trigger box, and the shared particles, arrow and eat clips.
		go.tag = "Consumable";
		Box(go, 1);
		var pie = go.AddComponent<Consumable>();
		(pie.eatParticle, pie.appearParticle, pie.arrow) = (fx, fx, arrow);
		(pie.eatClip1, pie.eatClip2, pie.eatClip3, pie.eatClip4) = (eat[0], eat[1], eat[2], eat[3]);
		return go;
	}

	static GameObject Zone(GameObject go, float size)
	{
		// Close-call zones are square triggers of the given size: 6 alone, 4 inside spike traps, 6
		// in finish traps.
		Box(go, size);
		go.AddComponent<CloseCallZone>();
		return go;
	}

	// The X mark that XMarkButton places: dragged over the floor; "Marker" is its handle, hidden when placed.
	static GameObject XMark()
	{
		var mark = Host.NewPrefab("XMark");
		// floorLayer gets the Floor mask, 1 << 14 = 16384.
		mark.AddComponent<XMarkMovement>().floorLayer = 1 << Scenes.Floor;
		Obj("Marker", mark);
		return mark;
	}

	// A path's destination object; its child collider is what a press on it hits.
	static GameObject Dest(string tag, int layer, int inputLayer)
	{
		// The prefab name doubles as its tag.
		var dest = Host.NewPrefab(tag);
		(dest.tag, dest.layer) = (tag, layer);
		dest.AddComponent<DestinationObject>();
		InputCollider(dest, inputLayer);
		return dest;
	}

	/// <summary>
	/// A solid, non-trigger sphere of radius 1 on a child named PathInputObject, placed on the
	/// given input layer.
	/// </summary>
	static void InputCollider(GameObject owner, int layer) => Sphere(Obj("PathInputObject", owner), 1, false).gameObject.layer = layer;

	static GameObject LevelCompletePanel(string name, GameObject ui, GameObject loading, GameObject finalScore, GameObject video, ScoreFlashFollow3D flash, GameObject fullGame)
	{
		var panel = Panel(name, ui, out GameObject offset);
		panel.AddComponent<PlayMakerFSM>();
		var next = LoadingButton<NextLevelButton>("NextLevelButton", offset, loading);
		next.finalScorePanel = finalScore;
		LoadingButton<RestartButton>("RestartButton", offset, loading);
		LoadingButton<LevelSelectButton>("LevelSelectButton", offset, loading);
		var free = Button<FreeItemsButton>("FreeItemsButton", offset);
		(free.videoAdPanel, free.panelToHide, free.levelCompletePanel) = (video, panel, true);
		var stars = Label("NumStarsLabel", offset, "0").gameObject.AddComponent<NumStarsLabel>();
		(stars.scoreFlash3D, stars.bonusPointSound) = (flash, Clip("bonusPoint"));
		Label("ScoreLabelFinal", offset, "0").gameObject.AddComponent<ScoreLabelFinal>().scoreFlash3D = flash;
		Label("LevelScoreLabel", offset, "0").gameObject.AddComponent<ScoreLableFinalLevelScore>();
		// Only the arcade panel, and only in the demo, gets a full-game button.
		if (fullGame) Button<DemoShowFullGameMenu>("FullGameButton", offset).FullGamePanel = fullGame;
		return panel;
	}

	static GameObject FinalScorePanel(string name, GameObject ui, GameObject loading)
	{
		var panel = Panel(name, ui, out GameObject offset);
		// The new-high-score tween sits on Holder/HighScoreOffset.
		Events(Obj("HighScoreOffset", Obj("Holder", offset)), "showNewHighScorePanel");
		Label("WorldScoreLabel", offset, "0 pts.").gameObject.AddComponent<ScoreLabelFinalWorld>();
		LoadingButton<LevelSelectButton>("LevelSelectButton", offset, loading);
		return panel;
	}

	static GameObject HelpPanel(PopUpHelpScreen help, string name, string text)
	{
		var panel = Obj(name, help.gameObject);
		Label("Text", panel, text);
		Button<CloseButton>("CloseButton", panel).thisPanel = panel;
		// Help panels start hidden under the PopUpHelpScreen object.
		panel.SetActive(false);
		return panel;
	}

	// An inactive panel root with its "Anchor/Offset", moved off screen until a tween shows it.
	static GameObject Panel(string name, GameObject parent, out GameObject offset)
	{
		var panel = Obj(name, parent);
		// Content goes under Anchor/Offset, and the Offset is handed back through offset.
		offset = Obj("Offset", Obj("Anchor", panel));
		offset.transform.localPosition = new Vector3(0, -1000, 0);
		panel.SetActive(false);
		return panel;
	}

	// A HUD button under its own anchor (the button tweens the anchor); hidden ones start below the screen, disabled.
	static GameObject HudButton<T>(string name, GameObject hud, float y) where T : Component
	{
		var button = Button<T>(name, Obj(name + " Anchor", hud)).gameObject;
		button.transform.localPosition = new Vector3(0, y, 0);
		// Any nonzero y marks a button that starts hidden, so it is disabled too, and Tap refuses
		// it until it is enabled.
		if (y != 0) button.GetComponent<UIButton>().isEnabled = false;
		return button;
	}

	static T LoadingButton<T>(string name, GameObject parent, GameObject loading) where T : Component
	{
		var button = Button<T>(name, parent);
		// T must have a public instance field named loadingPanel; otherwise GetField returns null
		// and SetValue throws.
		typeof(T).GetField("loadingPanel").SetValue(button, loading);
		return button;
	}

	static T Counted<T>(string name, GameObject parent) where T : Component
	{
		var button = Button<T>(name, parent);
		// Each counted button gets a Count label starting at 0.
		Label("Count", button.gameObject, "0");
		return button;
	}

	static GameObject Tappable<T>(string name, GameObject parent) where T : Component
	{
		var go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<T>();
		return go;
	}

	static GameObject Fx(string name)
	{
		var prefab = Host.NewPrefab(name);
		// Effect prefabs hold nothing but a ParticleSystem.
		prefab.AddComponent<ParticleSystem>();
		return prefab;
	}

	/// <summary>
	/// A 1 x 1 texture carrying only its name.
	/// </summary>
	static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };

	static Animation Anim(GameObject go, params string[] clips)
	{
		var a = go.AddComponent<Animation>();
		// Every clip is 0.5 long.
		foreach (string c in clips) a.AddClip(c, 0.5f);
		return a;
	}

	static BoxCollider Box(GameObject go, float size)
	{
		// Always a trigger cube with equal sides.
		var c = go.AddComponent<BoxCollider>();
		(c.size, c.isTrigger) = (Vector3.one * size, true);
		return c;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		var c = go.AddComponent<SphereCollider>();
		(c.radius, c.isTrigger) = (radius, trigger);
		return c;
	}
}
