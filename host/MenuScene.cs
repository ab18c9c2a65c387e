// Scene 0, the main menu. The menu elements come before MainMenu, so that their own Start (which hides
// them) runs before MainMenu's; elements shown one at a time are siblings.
using UnityEngine;

/// <summary>
/// Builds the main menu scene in code: a camera at the origin, sounds, the background and logo,
/// four hidden sub-menus and lastly the MainMenu that links to them. Each sub-menu has its own
/// helper, which returns the component that MainMenu or Options stores. Calibration is not handed
/// to MainMenu; it is reached through Options. Every rect passed to Prefabs is top-left based on
/// the 480 by 320 screen.
/// </summary>
public class MenuScene
{
	public static void build()
	{
		new GameObject("GUIEventParser").AddComponent(typeof(GUIEventParser));
		Prefabs.camera(null, Vector3.zero);
		Prefabs.sounds();

		GameObject images = new GameObject("MenuImages");
		MenuImages menuImages = (MenuImages)images.AddComponent(typeof(MenuImages));
		menuImages.menuBG = Prefabs.image("Background", images, "menuBG", 0, 0, Prefabs.W, Prefabs.H);
		menuImages.logoSF = Prefabs.image("Logo", images, "logoSF", 140, 6, 200, 60);

		// Calibration must exist before Options, which keeps a reference to it.
		Calibration calibration = makeCalibration();
		Options options = makeOptions(calibration);
		GameMode gameMode = makeGameMode();
		Highscores highscores = makeHighscores();

		GameObject go = new GameObject("MainMenu");
		MainMenu mainMenu = (MainMenu)go.AddComponent(typeof(MainMenu));
		mainMenu.btHelp = Prefabs.button("Help", go, 8, 264, 48, 48);
		mainMenu.btOptions = Prefabs.button("Options", go, 424, 264, 48, 48);
		mainMenu.btMoreGame = Prefabs.button("More Games", go, 176, 270, 128, 42);
		// One column, so the four captions stack in the 200 by 176 rect that starts 76 pixels from
		// the top.
		mainMenu.menuButtons = Prefabs.buttonsGrid("MenuGrid", go, new string[] { "Resume Game", "New Game", "Highscores", "Upgrade" }, 1, 140, 76, 200, 176);
		mainMenu.options = options;
		mainMenu.gameMode = gameMode;
		mainMenu.highscores = highscores;
	}

	static Calibration makeCalibration()
	{
		GameObject go = new GameObject("Calibration");
		Calibration c = (Calibration)go.AddComponent(typeof(Calibration));
		c.hideOnStart = true;
		c.buttonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		c.buttonSet = Prefabs.textButton("Set", go, "Set", 180, 262, 120, 40);
		c.cursorTexture = Prefabs.texture("cursor", 32, 32);
		c.textStyle = Prefabs.style();
		return c;
	}

	static Options makeOptions(Calibration calibration)
	{
		GameObject go = new GameObject("Options");
		Options o = (Options)go.AddComponent(typeof(Options));
		o.hideOnStart = true;
		o.buttonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		// The two tab objects below are root objects, not children of Options; Options holds them
		// only through gameTab and controlTab.
		o.guiTabs = Prefabs.selectionGrid("Tabs", go, new string[] { "Game", "Control" }, 120, 70, 240, 32);
		o.calibration = calibration;

		GameObject game = new GameObject("GameTab");
		GameTab gameTab = (GameTab)game.AddComponent(typeof(GameTab));
		Prefabs.text("BreathLabel", game, "Breath", 40, 128);
		// Labels and grids of a tab are its children, each label 8 pixels below its grid's top;
		// three-choice grids are 270 wide against 180 for two choices.
		gameTab.guiBreathDuration = Prefabs.selectionGrid("BreathDuration", game, new string[] { "30 s", "60 s", "90 s" }, 150, 120, 270, 32);
		Prefabs.text("DifficultyLabel", game, "Difficulty", 40, 178);
		gameTab.guiDifficulty = Prefabs.selectionGrid("Difficulty", game, new string[] { "Easy", "Normal", "Hard" }, 150, 170, 270, 32);
		Prefabs.text("VibrationLabel", game, "Vibration", 40, 228);
		gameTab.guiVibration = Prefabs.selectionGrid("Vibration", game, new string[] { "On", "Off" }, 150, 220, 180, 32);
		o.gameTab = gameTab;

		GameObject control = new GameObject("ControlTab");
		ControlTab controlTab = (ControlTab)control.AddComponent(typeof(ControlTab));
		Prefabs.text("ControlLabel", control, "Control", 40, 128);
		controlTab.guiControlType = Prefabs.selectionGrid("ControlType", control, new string[] { "Joystick", "Tilt" }, 150, 120, 180, 32);
		Prefabs.text("SwipeLabel", control, "Controls on", 40, 178);
		controlTab.guiSwipe = Prefabs.selectionGrid("Swipe", control, new string[] { "Right", "Left" }, 150, 170, 180, 32);
		controlTab.guiButtonCalibrate = Prefabs.textButton("Calibrate", control, "Calibrate", 150, 230, 180, 40);
		o.controlTab = controlTab;
		return o;
	}

	static GameMode makeGameMode()
	{
		GameObject go = new GameObject("Objectives");
		Objectives objectives = (Objectives)go.AddComponent(typeof(Objectives));
		objectives.hideOnStart = true;
		objectives.buttonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		// Captions "1" to "20"; the 5-column grid below lays them out as four rows of five.
		string[] levels = new string[20];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = (i + 1).ToString();
		}
		objectives.objButtons = Prefabs.buttonsGrid("LevelGrid", go, levels, 5, 40, 70, 400, 200);
		// Made with no parent, so this Objective screen is a root object, not a child of
		// Objectives.
		objectives.objective = Prefabs.objective(null);

		// go now names the GameMode object; Objectives stays reachable through
		// gameMode.objectives.
		go = new GameObject("GameMode");
		GameMode gameMode = (GameMode)go.AddComponent(typeof(GameMode));
		gameMode.hideOnStart = true;
		gameMode.buttonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		gameMode.menuButtons = Prefabs.buttonsGrid("ModeGrid", go, new string[] { "Levels", "Freestyle" }, 1, 140, 100, 200, 100);
		gameMode.objectives = objectives;
		return gameMode;
	}

	static Highscores makeHighscores()
	{
		GameObject go = new GameObject("Highscores");
		Highscores h = (Highscores)go.AddComponent(typeof(Highscores));
		h.hideOnStart = true;
		h.buttonBack = Prefabs.button("Back", go, 4, 4, 48, 48);
		GameObject table = Prefabs.obj("Table", go);
		GUITextGrid grid = (GUITextGrid)table.AddComponent(typeof(GUITextGrid));
		// The columns sit edge to edge: 60 + 180 = 240, 240 + 80 = 320, ending at 420.
		grid.cols = new GUITextList[] {
			column("NameColumn", table, "Name", 60, 180),
			column("FishColumn", table, "Fish", 240, 80),
			column("WeightColumn", table, "Weight", 320, 100)
		};
		h.table = grid;
		return h;
	}

	static GUITextList column(string name, GameObject parent, string title, float x, float w)
	{
		// Each column is an untextured image 70 from the top and 220 high, so its inset y is 320 -
		// 70 - 220 = 30; rows are 30 high under a title offset by 8.
		GUITextList list = (GUITextList)Prefabs.image(name, parent, null, x, 70, w, 220).gameObject.AddComponent(typeof(GUITextList));
		list.title = title;
		list.titleStyle = Prefabs.style();
		list.textStyle = Prefabs.style();
		list.height = 30;
		list.titleOffset = 8;
		return list;
	}
}
