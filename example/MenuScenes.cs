/*
 * Builds the intro and main-menu scenes as object trees whose names, parents and fields match what
 * the menu scripts look up, and moves the paged level panels by hand. MainMenu wires every panel
 * to the buttons that show or hide it. Back and Restore configure back buttons, WorldButton and
 * WorldPanel build world selection, and LevelPanel builds each world's pages. Scroll is shared
 * with the drag command: it moves a level grid and keeps its draggable bounds in step. LevelPanel
 * calls it once so the bounds exist before any drag. In the demo only world 1's level panel is
 * built.
 */
using System.Linq;
using UnityEngine;

// The menu scenes, built from the names, paths and fields the menu scripts look up.
public static class MenuScenes
{
	/// <summary>
	/// Level counts of worlds 1 to 4, indexed by world minus one. LevelPanel uses them for the
	/// number of level buttons and WorldButton for worldNumLevels. World 5 has no entry and is
	/// never looked up.
	/// </summary>
	public static readonly int[] LevelsPerWorld = { 4, 2, 2, 2 };

	static void Camera()
	{
		// Tagged MainCamera so Camera.main finds it, which the drag command needs. It sits 10
		// units up, looking straight down.
		var cam = Build.Obj("Main Camera", null, "MainCamera");
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>().orthographicSize = 5;
	}

	static GameObject Panel(string name, GameObject parent, bool active = false)
	{
		var p = Build.Obj(name, parent);
		// Panels start inactive unless asked; buttons elsewhere switch them on.
		p.SetActive(active);
		return p;
	}

	// A sprite the scripts switch on and off; a label here, so that `show` lists it while it is on.
	static void Sign(string name, GameObject parent, string text, bool on = false)
	{
		Build.Label(name, parent, text).gameObject.SetActive(on);
	}

	static BackButton Back(GameObject panel, GameObject previous = null, string name = "BackButton")
	{
		var back = Build.Button<BackButton>(name, panel);
		back.currentPanel = panel;
		back.previousPanel = previous;
		// A back button with no previous panel goes back through the PanelQueue instead, so
		// usePanelQueue is set exactly when previous is null.
		back.usePanelQueue = previous == null;
		return back;
	}

	public static void Intro()
	{
		Camera();
		Build.Obj("Ground").AddComponent<GroundScale>().updateSizeOnly = true;
		Build.Obj("Clouds Plane").AddComponent<ScreenFit>();
		var clouds = Build.Obj("Clouds");
		clouds.AddComponent<CloudMovement>().resetPos = new Vector3(-20, 1, 0);
		Build.Events(clouds, "CloudsFullMovement");
		Build.Obj("_MessengerHelper").AddComponent<MessengerHelper>();
		// The skip button has no parent, so it sits at the scene root.
		Build.Button<SkipIntro>("SkipIntroButton", null);
	}

	public static void MainMenu(bool demo)
	{
		Camera();
		var ui = Build.Obj("UI Root");
		// In the demo the main, settings and shop-button panels start inactive, and
		// MainMenuStartupDemo receives them at the end. Every other panel starts inactive in both
		// modes.
		GameObject main = Panel("Panel-MainMenu", ui, !demo), settings = Panel("Panel-Settings", ui, !demo),
			shopButtons = Panel("Panel-ShopButton", ui, !demo), shop = Panel("Panel-Shop", ui), credits = Panel("Panel-Credits", ui),
			help = Panel("Panel-Help", ui), help2 = Panel("Panel-Help2", ui), warning = Panel("Panel-NewGameWarning", ui),
			loading = Panel("Panel-Loading", ui), popup = Panel("Panel-Offer", ui), worlds = Panel("Panel-WorldSelect", ui);
		Build.Label("Loading", loading, "Loading...");
		Build.Label("Message", popup);
		// The offer pop-up's OK button has no previous panel, so it closes through the panel
		// queue.
		Back(popup, null, "OfferOkButton");
		Build.Obj("_PanelQueue").AddComponent<PanelQueue>();
		// The offer pop-up becomes BatchManager.mainMenuPopUp; the in-game scene calls Keepers
		// with none.
		Build.Keepers(popup);
		Build.Obj("_AndroidBackButton").AddComponent<AndroidBackButton>().mainMenu = true;

		// Four slots, one per world. In the demo only slot 0 is filled and the rest stay null. The
		// demo returns before any world panel or arcade button could read them.
		var levelPanels = new GameObject[4];
		for (int w = 1; w <= (demo ? 1 : 4); w++) levelPanels[w - 1] = LevelPanel(ui, w, demo, loading, settings);

		var play = Build.Button<PlayButton>("PlayButton", main);
		// In the demo Play opens world 1's levels directly, skipping world selection.
		play.worldSelectPanel = demo ? levelPanels[0] : worlds;
		play.settingsPanelAndroid = settings;
		play.panelToHide = main;
		var cred = Build.Button<CreditsButton>("CreditsButton", main);
		cred.creditsPanel = credits; cred.mainMenuPanel = main; cred.shopButtonPanel = shopButtons; cred.settingsMenuPanel = settings;
		var helpButton = Build.Button<HelpButton>("HelpButton", main);
		helpButton.helpPanel = help; helpButton.panelToHide = main;
		Build.Button<MarsMinerButton>("MarsMinerButton", main);

		Build.Button<SettingsButton>("SettingsButton", settings);
		var menu = Build.Obj("SettingsMenu", settings);
		menu.AddComponent<SettingsMenu>();
		Build.Events(menu, "showSettingsMenu", "hideSettingsMenu");
		// The Mute sign is a child of the sound button and starts off.
		Sign("Mute", Build.Button<SoundButton>("SoundButton", menu).gameObject, "muted");
		Build.Button<GameCenterButton>("GameCenterButton", menu);
		Build.Button<RateButton>("RateButton", menu);

		var shopButton = Build.Button<ShopButton>("ShopButton", shopButtons);
		shopButton.shopMenuPanel = shop; shopButton.settingsPanelAndroid = settings; shopButton.shopButtonPanel = shopButtons; shopButton.panelToHide = main;
		var spinner = Panel("Progress", shop);
		// One purchase button per product id, all sharing the shop's Progress object as their
		// indicator.
		foreach (var product in new[] { "bonus_power_up_pack", "extra_lives" })
		{
			var buy = Build.Button<PurchaseButton>("Buy " + product, shop);
			buy.productID = product; buy.progressIndicator = spinner; buy.cannotBuySound = Build.Clip("CannotBuy");
		}
		// Restore sets these back buttons to reactivate both the settings and shop-button panels;
		// help's back button gets no Restore.
		Restore(Back(shop), settings, shopButtons);
		Restore(Back(credits, main), settings, shopButtons);
		Back(help, main);
		var next = Build.Button<ShowPanel>("NextButton", help);
		next.panelToShow = help2; next.panelToHide = help;
		var close = Build.Button<CloseButton>("CloseButton", help2);
		close.thisPanel = help2;
		// Tap sends OnClick to every component on the object, so both CloseButton and this
		// ShowPanel receive the same click.
		close.gameObject.AddComponent<ShowPanel>().panelToShow = main;

		Build.Button<NewGameWarningOkButton>("OkButton", warning).loadingPanel = loading;
		var cancel = Build.Button<NewGameWarningCancelButton>("CancelButton", warning);
		cancel.thisPanel = warning;
		// The cancel button also carries a queue-driven BackButton; settings is passed as null, so
		// only the shop-button panel is restored.
		var cancelBack = cancel.gameObject.AddComponent<BackButton>();
		cancelBack.usePanelQueue = true; cancelBack.currentPanel = warning;
		Restore(cancelBack, null, shopButtons);

		if (demo)
		{
			var startup = Build.Obj("_MainMenuStartup").AddComponent<MainMenuStartupDemo>();
			startup.mainMenuPanel = main; startup.settingsMenuAndroidPanel = settings;
			startup.world1LevelPanel = levelPanels[0]; startup.shopMenuButtonPanel = shopButtons;
			return;
		}
		// World 5 gets no panel, which makes its button coming soon. Worlds 1 to 4 each get a
		// world panel linked to all four level panels.
		for (int w = 1; w <= 5; w++) WorldButton(worlds, w, w == 5 ? null : WorldPanel(ui, w, levelPanels, warning, loading, shopButtons));
		// The world-select back button restores settings but not the shop buttons.
		Restore(Back(worlds), settings, null);
	}

	/// <summary>
	/// Width of one level page and of the clip area, in UI units. Page 2 sits one width to the
	/// right of page 1.
	/// </summary>
	const float PageWidth = 600;

	// The host's part of NGUI's paging: move the pages by dx (UI units), keep the content bounds in step, and on
	// release snap the page nearest the middle there (UICenterOnChild then reports it).
	public static void Scroll(UICenterOnChild center, float dx, bool release)
	{
		var grid = center.transform;
		float x = grid.localPosition.x + dx;
		if (release)
		{
			// Picks the child whose centre lies nearest the middle after the move. With pages at 0
			// and 600 and x = -400, the distances are 400 and 200, so page 2 wins and x snaps to
			// -600.
			var page = Enumerable.Range(0, grid.childCount).Select(grid.GetChild).OrderBy(p => Mathf.Abs(x + p.localPosition.x)).First();
			x = -page.localPosition.x;
		}
		grid.localPosition = new Vector3(x, 0, 0);
		// The bounds are centred at x + 300 and span every page, e.g. 1200 by 600 for two pages.
		// The grid's parent must carry a UIDraggablePanel.
		grid.parent.GetComponent<UIDraggablePanel>().bounds = new Bounds(new Vector3(x + PageWidth / 2, 0), new Vector3(PageWidth * grid.childCount, PageWidth));
	}

	static void Restore(BackButton back, GameObject settings, GameObject shopButtons)
	{
		back.activateSettingsMenu = settings != null; back.settingsPanelAndroid = settings;
		back.activateShopMenu = shopButtons != null; back.shopPanel = shopButtons;
	}

	static void WorldButton(GameObject worlds, int w, GameObject worldPanel)
	{
		var b = Build.Button<WorldButton>("World" + w + "Button", worlds);
		var go = b.gameObject;
		// LevelsPerWorld is read only when there is a panel, so world 5 never indexes past the
		// four entries.
		b.world = w; b.worldNumLevels = worldPanel ? LevelsPerWorld[w - 1] : 1; b.comingSoon = !worldPanel;
		b.worldMenuPanel = worldPanel; b.currentPanel = worlds; b.lockedAudioClip = Build.Clip("Locked");
		// Both signs start off.
		Sign("lock", go, "locked"); Sign("Coming Soon", go, "Coming Soon");
		Build.Label("Star_progress", go);
	}

	static GameObject WorldPanel(GameObject ui, int w, GameObject[] levelPanels, GameObject warning, GameObject loading, GameObject shopButtons)
	{
		var panel = Panel("Panel-World" + w, ui);
		var ng = Build.Button<NewGameButton>("NewGameButton", panel);
		ng.thisPanel = panel; ng.loadingPanel = loading; ng.warningPanel = warning; ng.shopButtonPanel = shopButtons;
		var cont = Build.Button<ContinueGameButton>("ContinueGameButton", panel);
		cont.loadingPanel = loading;
		cont.buttonSprite = Build.Obj("Sprite", cont.gameObject);
		var arcade = Build.Button<ArcadeButton>("ArcadeButton", panel);
		arcade.currentPanel = panel;
		// The arcade button receives every world's level panel, not just this world's.
		arcade.world1LevelPanel = levelPanels[0]; arcade.world2LevelPanel = levelPanels[1];
		arcade.world3LevelPanel = levelPanels[2]; arcade.world4LevelPanel = levelPanels[3];
		Build.Label("WorldNumber", panel).gameObject.AddComponent<NewContPanelLabel>();
		Build.Label("HighScore", panel).gameObject.AddComponent<WorldHighScoreLabel>().world = w;
		Back(panel);
		return panel;
	}

	// A world's level pages: page dots, a draggable panel centring on Page1Holder / Page2Holder, and the level buttons.
	static GameObject LevelPanel(GameObject ui, int w, bool demo, GameObject loading, GameObject settings)
	{
		var panel = Panel("Panel-Levels" + w, ui);
		var offset = Build.Obj("offset", panel);
		// Two page dots under offset; only the first starts lit.
		for (int d = 1; d <= 2; d++) Sign("Dot_Filled", Build.Obj("PageDot" + d, offset), "page " + d, d == 1);
		var drag = Build.Obj("Draggable", panel);
		drag.AddComponent<UIPanel>();
		drag.AddComponent<UIDraggablePanel>();
		drag.AddComponent<UIDraggablePanelDamper>();
		// The clip area is one page wide and high, matching PageWidth.
		drag.GetComponent<UIPanel>().clipArea = new Bounds(Vector3.zero, new Vector3(PageWidth, PageWidth));
		var grid = Build.Obj("Grid", drag);
		var center = grid.AddComponent<UICenterOnChild>();
		panel.AddComponent<UpdatePageID>().center = center;
		// Levels are split with any extra on page 1. With 4 levels perPage is 2 (levels 1-2, then
		// 3-4); with 2 levels it is 1, one level per page.
		int n = LevelsPerWorld[w - 1], perPage = (n + 1) / 2;
		GameObject[] pages = { Build.Obj("Page1Holder", grid), Build.Obj("Page2Holder", grid) };
		pages[1].transform.localPosition = new Vector3(PageWidth, 0, 0);
		// Runs once with no movement so the grid snaps to page 1 and the draggable panel gets its
		// first bounds. It must come after the Draggable's UIDraggablePanel and both pages exist.
		Scroll(center, 0, true);
		for (int l = 1; l <= n; l++)
		{
			// (l - 1) / perPage picks the page: level 3 of 4 gives 2 / 2 = 1, the second page.
			var b = Build.Button<LevelButton>("Level" + l, pages[(l - 1) / perPage]);
			var go = b.gameObject;
			b.level = l; b.demo = demo; b.loadingPanel = loading;
			b.unlockedAudioClip = Build.Clip("LevelUnlocked"); b.lockedAudioClip = Build.Clip("Locked");
			Sign("Lock", go, "locked");
			// Three star signs per level, all starting off.
			for (int s = 1; s <= 3; s++) Sign("Star " + s, go, "star");
		}
		// Only in the demo, where Play opens this panel directly, does its back button also
		// restore settings.
		Restore(Back(panel), demo ? settings : null, null);
		return panel;
	}
}
