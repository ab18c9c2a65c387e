/*
 * Drives the main menu, the level list, options, tilt calibration, highscores and help through a
 * Play harness, which sends text commands to the host shell and gets back the rendered screen as
 * text. Each test owns a Play whose prefs file lives only for its using block. Play.restart quits
 * and starts a new run on that same file, which is how the tests check what persists between runs.
 * Game.isFree, Game.param, Task.current and other static state is shared between tests, so Play
 * resets part of it and the assembly turns off parallel test runs.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuOffersItsButtonsAndTheAdAndBackQuits()
	{
		using (Play play = new Play())
		{
			// The screen text lists quoted captions for text buttons and "texture" lines for icon
			// buttons. Resume Game is absent because Play.start leaves Game.param at Level, not
			// Resume.
			string screen = play.run("screen");
			Assert.Contains("\"New Game\"", screen);
			Assert.Contains("\"Highscores\"", screen);
			Assert.Contains("\"Upgrade\"", screen);
			Assert.DoesNotContain("Resume Game", screen);
			Assert.Contains("texture Help", screen);
			Assert.Contains("texture Options", screen);
			Assert.Contains("texture More Games", screen);
			Assert.Contains("ad banner", screen);
			// Escape on the main menu quits the application, and the shell records that in
			// finished.
			Assert.Contains("quit", play.run("key escape"));
			Assert.True(play.shell.finished);
		}
	}

	[Fact]
	public void MoreGamesAndUpgradeOpenTheirAddresses()
	{
		using (Play play = new Play())
		{
			// Each address tap only emits a url line. The screen checked afterwards is still the
			// main menu.
			Assert.Contains("url " + Game.MoreGameURL, play.run("tap More Games"));
			Assert.Contains("url " + Game.ProVersionURL, play.run("tap Upgrade"));
			Assert.Contains("\"New Game\"", play.run("screen"));
		}
	}

	[Fact]
	public void LevelsListTwentyWithLockedOnesDisabledAndStartEntersTheSeaWithTheTask()
	{
		using (Play play = new Play())
		{
			// Levels sit in a grid five wide, 80 apart across and 50 apart down. Level 20, for
			// example, is in row 4, column 5, at 44+4*80=364 and 70+3*50=220. Only level 1 is a
			// tappable button on a new prefs file, and the locked levels render as labels.
			string levels = play.run("tap New Game", "tap Levels", "screen");
			Assert.Contains("button 44,70 72x44 \"1\"", levels);
			Assert.Contains("label 124,70 72x44 \"2\"", levels);
			Assert.Contains("label 364,220 72x44 \"20\"", levels);
			Assert.DoesNotContain("\"21\"", levels);
			// Tapping a locked label opens nothing, so level 2's objective text must not appear.
			play.run("tap 2");
			Assert.DoesNotContain(Objectives.texts[1], play.run("screen"));
			// Objectives.texts is zero-based, so level n shows texts[n-1].
			string objective = play.run("tap 1", "screen");
			Assert.Contains(Objectives.texts[0], objective);
			Assert.Contains("text Start \"Start\"", objective);
			Assert.Contains("\"1\"", play.run("tap Back", "screen"));
			// Start loads scene 1 after a short wait and sets Task.current to the task for level
			// 1, Task0, whose HUD goal is three fish.
			string sea = play.run("tap 1", "tap Start", "wait 5");
			Assert.Contains("scene 1 Sea", sea);
			Assert.IsType<Task0>(Task.current);
			Assert.Contains("Fish count : 3", play.run("screen"));
		}
	}

	[Fact]
	public void FreeEditionOffersTheUpgradeFromTheEleventhLevelAndReturnsToTheList()
	{
		using (Play play = new Play())
		{
			// Completing the zero-based index 9 (level 10) unlocks index 10, which is level 11.
			// The new run then rebuilds the list from the saved progress.
			Game.levelComplete(9);
			play.restart();
			// In the free edition, level 11 and later show the upgrade offer in place of their
			// objective text.
			string offer = play.run("tap New Game", "tap Levels", "tap 11", "screen");
			Assert.Contains("Click 'Upgrade' to purchase the Pro version", offer);
			Assert.DoesNotContain(Objectives.texts[10], offer);
			// After Upgrade opens the address, the screen falls back to the level list with 11
			// still a button.
			Assert.Contains("url " + Game.ProVersionURL, play.run("tap Upgrade"));
			string list = play.run("screen");
			Assert.Contains("button 44,170 72x44 \"11\"", list);
			Assert.DoesNotContain("Upgrade", list);
			play.run("tap 11");
			// A tap near the top-left corner leaves the offer a second time without opening the
			// address. The screen stays on the list, and the loaded scene stays 0, the main menu.
			string back = play.run("tap 26 26", "wait 2", "screen");
			Assert.DoesNotContain("url", back);
			Assert.Contains("button 44,170 72x44 \"11\"", back);
			Assert.DoesNotContain("Upgrade", back);
			Assert.Equal(0, Application.loadedLevel);
		}
	}

	[Fact]
	public void FreestyleInTheFreeEditionOffersTheUpgrade()
	{
		using (Play play = new Play())
		{
			// The free edition answers Freestyle with a purchase message instead of starting the
			// sea.
			string offer = play.run("tap New Game", "tap Freestyle", "screen");
			Assert.Contains("You must purchase the pro version to play this mode.", offer);
			Assert.Contains("url " + Game.ProVersionURL, play.run("tap Upgrade"));
			Assert.Contains("\"Freestyle\"", play.run("screen"));
			// The corner tap closes the message and leaves the New Game choices showing, without
			// loading the sea.
			string back = play.run("tap Freestyle", "tap 26 26", "wait 2", "screen");
			Assert.Contains("\"Freestyle\"", back);
			Assert.DoesNotContain("purchase", back);
			Assert.Equal(0, Application.loadedLevel);
		}
	}

	[Fact]
	public void FreestyleInTheProEditionEntersTheSeaWithNoTask()
	{
		// free: false sets Game.isFree off for this Play, so the menu has neither Upgrade nor the
		// ad.
		using (Play play = new Play(free: false))
		{
			string menu = play.run("screen");
			Assert.DoesNotContain("Upgrade", menu);
			Assert.DoesNotContain("ad banner", menu);
			// Freestyle sets Game.param to Freestyle and runs with no task, so the HUD message
			// shows no clock and the pause menu has no Objective entry.
			Assert.Contains("scene 1 Sea", play.run("tap New Game", "tap Freestyle", "wait 40"));
			Assert.Equal(Game.Param.Freestyle, Game.param);
			Assert.True(Task.current == null);
			Assert.DoesNotContain("Time :", play.run("screen"));
			Assert.DoesNotContain("\"Objective\"", play.run("tap Back", "screen"));
		}
	}

	[Fact]
	public void OptionsAreKeptBetweenRunsAndUsedInTheSea()
	{
		using (Play play = new Play())
		{
			// The choices are 90 s and Hard on the game page, Off, then Tilt and the left-handed
			// layout on the Control page. The brackets around them after the restart show that
			// they were saved to the prefs file.
			play.run("tap Options", "tap 90 s", "tap Hard", "tap Off", "tap Control", "tap Tilt", "tap Left", "tap Back");
			Assert.Contains("\"New Game\"", play.run("screen"));
			play.restart();
			string game = play.run("tap Options", "screen");
			Assert.Contains("30 s | 60 s | [90 s]", game);
			Assert.Contains("Easy | Normal | [Hard]", game);
			Assert.Contains("On | [Off]", game);
			string control = play.run("tap Control", "screen");
			Assert.Contains("Joystick | [Tilt]", control);
			Assert.Contains("Right | [Left]", control);
			play.run("tap Back");
			// With Tilt chosen there is no joystick, and the left-handed layout puts Fire on the
			// left. The clock text shows that the saved length and difficulty change the 59 that
			// level 1 shows at the defaults.
			string sea = play.enterLevel(1) + play.run("wait 20", "screen");
			Assert.Contains("texture Fire fire 20,210 90x90", sea);
			Assert.DoesNotContain("texture Joystick", sea);
			Assert.Contains("Time : 4", sea);
		}
	}

	[Fact]
	public void CalibrationCursorFollowsTiltAndSetKeepsTheRestPositionForSteering()
	{
		using (Play play = new Play())
		{
			// Play.start zeroes the rest position, so the cursor starts at 224,144. The tilt then
			// moves it 20 right and 30 up, to 244,114.
			play.run("tap Options", "tap Control", "tap Tilt", "tap Calibrate");
			Assert.Contains("image 224,144 32x32 cursor", play.run("screen"));
			string tilted = play.run("tilt 0.3 -0.2 -0.9", "wait 20", "screen");
			Assert.Contains("image 244,114 32x32 cursor", tilted);
			// Set keeps the current tilt as the rest position and returns to the Control page.
			Assert.Contains("Joystick | [Tilt]", play.run("tap Set", "screen"));
			// Play.start zeroes the rest position again here, yet the same tilt does not steer
			// after the restart. Set must therefore have saved it to the prefs file. Only changing
			// the second axis from -0.2 to 0.2 starts the steering.
			play.restart();
			play.run("tilt 0.3 -0.2 -0.9");
			play.enterLevel(1);
			play.run("wait 30");
			Assert.False(Player.current.steering);
			play.run("tilt 0.3 0.2 -0.9", "wait 10");
			Assert.True(Player.current.steering);
		}
	}

	[Fact]
	public void HighscoresKeepTheTopFiveAndABetterGameEntersItsName()
	{
		using (Play play = new Play())
		{
			// An empty table shows None in its rows and, unlike the main menu, no ad.
			string table = play.run("tap Highscores", "screen");
			Assert.Contains("label 60,228 180x30 \"None\"", table);
			Assert.DoesNotContain("ad banner", table);
			play.run("tap Back");
			// A result that makes the table is followed, after a short wait, by the on-screen
			// keyboard, prefilled with Player. The typed name fills the top row.
			Game.highscores(new Statistic.Result(3, 50));
			string asked = play.run("wait 5", "screen");
			Assert.Contains("keyboard \"Player\"", asked);
			Assert.Contains("\"Weight\"", asked);
			string named = play.run("type Ann", "screen");
			Assert.Contains("label 60,108 180x30 \"Ann\"", named);
			Assert.Contains("label 320,108 100x30 \"50\"", named);
			// The weaker result, 20 against 50, goes to the second row, 30 lower. The third row
			// stays None, and both rows survive the restart without asking for a name again.
			Game.highscores(new Statistic.Result(1, 20));
			play.run("wait 5", "type Bob");
			play.restart();
			string kept = play.run("tap Highscores", "screen");
			Assert.Contains("label 60,108 180x30 \"Ann\"", kept);
			Assert.Contains("label 240,108 80x30 \"3\"", kept);
			Assert.Contains("label 60,138 180x30 \"Bob\"", kept);
			Assert.Contains("label 60,168 180x30 \"None\"", kept);
			Assert.DoesNotContain("keyboard", kept);
		}
	}

	[Fact]
	public void HelpStartsTheTutorialGame()
	{
		using (Play play = new Play())
		{
			// Help starts the sea in tutorial mode with no task. Its pause menu shows Objective as
			// a label, not a button.
			string sea = play.run("tap Help", "wait 5", "screen");
			Assert.Contains("scene 1 Sea", sea);
			Assert.Contains("Hold the joystick to swim and turn.", sea);
			Assert.Equal(Game.Param.Tutorial, Game.param);
			Assert.True(Task.current == null);
			Assert.Contains("label 144,190 192x44 \"Objective\"", play.run("tap Back", "screen"));
		}
	}
}

/// <summary>
/// Covers level unlocking and the mode each start sets, checked through the static Game state.
/// </summary>
public class GameRuleTests
{
	[Fact]
	public void LevelCompleteUnlocksOnlyTheNextLevelAndTheListFollows()
	{
		using (Play play = new Play())
		{
			// Completing index 0 makes 1 accessible. Completing 2 and then 1 leaves the index at
			// 3, and completing 19 far ahead changes nothing. The restart shows that the index is
			// saved.
			Game.levelComplete(0);
			Assert.Equal(1, Game.accessibleLevel);
			Game.levelComplete(2);
			Game.levelComplete(1);
			Assert.Equal(3, Game.accessibleLevel);
			Game.levelComplete(19);
			Assert.Equal(3, Game.accessibleLevel);
			play.restart();
			Assert.Equal(3, Game.accessibleLevel);
			// Accessible index 3 is level 4, so its button sits at 44+3*80=284, level 5 stays a
			// label, and starting level 4 sets Task3.
			string levels = play.run("tap New Game", "tap Levels", "screen");
			Assert.Contains("button 284,70 72x44 \"4\"", levels);
			Assert.Contains("label 364,70 72x44 \"5\"", levels);
			play.run("tap 4", "tap Start", "wait 5");
			Assert.IsType<Task3>(Task.current);
		}
	}

	[Fact]
	public void EachStartSetsItsModeAndRunsTheSeaAfterAPause()
	{
		using (Play play = new Play(free: false))
		{
			Game.levelComplete(0);
			play.enterLevel(1);
			// Back pauses the sea by setting the time scale to 0.
			play.run("tap Back");
			Assert.Equal(0f, Time.timeScale);
			// Main Menu from the pause sets Game.param to Resume, which brings back Resume Game on
			// the menu.
			Assert.Contains("scene 0 MainMenu", play.run("tap Main Menu", "wait 5"));
			Assert.Equal(Game.Param.Resume, Game.param);
			Assert.Contains("\"Resume Game\"", play.run("screen"));
			// Each way into the sea sets its own mode: a level start (Level, index 1, Task1),
			// Freestyle, and Help (Tutorial). Each one restores the time scale to 1 after the
			// paused exit.
			play.run("tap New Game", "tap Levels", "tap 2", "tap Start", "wait 5");
			Assert.Equal(Game.Param.Level, Game.param);
			Assert.Equal(1, Game.levelIndex);
			Assert.IsType<Task1>(Task.current);
			Assert.Equal(1f, Time.timeScale);
			play.run("tap Back", "tap Main Menu", "wait 5", "tap New Game", "tap Freestyle", "wait 5");
			Assert.Equal(Game.Param.Freestyle, Game.param);
			Assert.Equal(1f, Time.timeScale);
			play.run("tap Back", "tap Main Menu", "wait 5", "tap Help", "wait 5");
			Assert.Equal(Game.Param.Tutorial, Game.param);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
