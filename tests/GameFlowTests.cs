// The end of a game, saving and resuming, the tutorial, the sounds, and the developer's fish test scene
// with its overlays and touch pad, played through the host's commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test builds its own Play inside a using block, so the host is disposed when the test ends.
/// Steps are text commands, and the assertions search the output each run returns. Reads of static
/// state such as Player.current, Map, Task.current, HUD.statistic and Game reflect the game as the
/// last command left it.
/// </summary>
public class GameFlowTests
{
	// the nearest live prey of the kinds asked for
	static Prey nearestOf(System.Func<Fish.Type, bool> kind)
	{
		// First throws InvalidOperationException when no enabled prey of those kinds is left, so a
		// test fails at this point rather than aiming at nothing.
		return Map.preys.Where(p => p.enabled && kind(p.type)).OrderBy(p => Vector3.Distance(p.position, Player.current.position)).First();
	}

	// turns the diver toward the prey (the nearest live one if none is given) and presses Fire
	static string catchFish(Play play, Prey prey = null)
	{
		// A prey that is passed in is used as it is, even if it is no longer enabled. Only a null
		// argument falls back to the nearest prey.
		prey = prey ?? nearestOf(t => true);
		// The world rotation is set directly so that the prey lies straight ahead when Fire is
		// tapped. The returned text covers both the tap and the wait 40 that follows.
		Player.current.rotation = Quaternion.LookRotation(prey.position - Player.current.position);
		return play.run("tap Fire", "wait 40");
	}

	// with 30 s of breath the diver drowns before the first task's minute is up; Exit ends the game
	static string drownAndExit(Play play)
	{
		return play.run("wait 850", "tap Exit");
	}

	[Fact]
	public void EndOfGameOffersTheBonusWhosePostUnlocksTheBonusFishThenShowsTheHighscores()
	{
		using (Play play = new Play())
		{
			// Choosing 30 s under Options before entering the level is what lets drownAndExit end
			// the game with its wait 850.
			play.run("tap Options", "tap 30 s", "tap Back");
			play.enterLevel(1);
			catchFish(play);
			drownAndExit(play);
			string screen = play.run("screen");
			// The end-of-game dialog must offer the post together with both decline buttons, each
			// matched with its exact rectangle and label.
			Assert.Contains("\"Post your score to Facebook and unlock a new fish for free!\"", screen);
			Assert.Contains("button 20,234 200x32 \"Not now\"", screen);
			Assert.Contains("button 140,274 200x32 \"No thanks\"", screen);

			// The posted message is compared with HUD.statistic.weightText rather than a fixed
			// number, because the weight depends on which fish was caught.
			string posted = play.run("tap Post", "wait 20");
			Assert.Contains("post appID=", posted);
			Assert.Contains("Caught 1 fish and total weight of " + HUD.statistic.weightText + "Lbs.", posted);
			Assert.Contains("\"You have unlocked a bonus fish successfully.\"", play.run("screen"));
			// After Ok the highscore list counts the one caught fish and no longer offers the
			// post.
			screen = play.run("tap Ok", "screen");
			Assert.Contains("text TotalNumber \"Total Number : 1\"", screen);
			Assert.DoesNotContain("Post your score", screen);

			// Back from the highscores loads scene 0, MainMenu. That screen then asks for a name,
			// with a keyboard line holding Player, and typed text replaces the label under Name.
			Assert.Contains("scene 0 MainMenu", play.run("tap Back", "wait 5"));
			screen = play.run("screen");
			Assert.Contains("label 60,70 180x38 \"Name\"", screen);
			Assert.Contains("keyboard \"Player\"", screen);
			Assert.Contains("label 60,108 180x30 \"Bob\"", play.run("type Bob", "screen"));
			// The game ended rather than being left, so there is nothing to resume.
			Assert.DoesNotContain("Resume Game", play.run("tap Back", "screen"));

			play.enterLevel(1);
			// The bonus fish unlocked by the post must now be listed in the Gallery.
			Assert.Contains("\"Jimbo Perch\"", play.run("tap Back", "tap Gallery", "screen"));
		}
	}

	[Fact]
	public void BonusNotNowAsksAgainNextTimeAndNoThanksNeverAgain()
	{
		using (Play play = new Play())
		{
			play.run("tap Options", "tap 30 s", "tap Back");
			play.enterLevel(1);
			drownAndExit(play);
			// Not now closes the offer without any post line, and the highscores count 0 fish
			// because nothing was caught.
			string notNow = play.run("tap Not now", "screen");
			Assert.DoesNotContain("post ", notNow);
			Assert.Contains("text TotalNumber \"Total Number : 0\"", notNow);
			play.run("tap Back", "wait 5", "tap Back");

			play.enterLevel(1);
			drownAndExit(play);
			// Not now only postpones the offer, so the second ending asks again.
			Assert.Contains("\"No thanks\"", play.run("screen"));
			play.run("tap No thanks", "tap Back", "wait 5", "tap Back");

			// The No thanks choice must hold after a restart: the third ending shows no offer at
			// all.
			play.restart();
			play.enterLevel(1);
			drownAndExit(play);
			string screen = play.run("screen");
			Assert.DoesNotContain("Post your score", screen);
			Assert.Contains("text TotalNumber \"Total Number : 0\"", screen);
		}
	}

	[Fact]
	public void LeavingByMainMenuBackKeyOrClosingKeepsTheGameAndResumeRestoresIt()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			// 70,250 is the point the tutorial test holds to swim, so the diver moves before any
			// fish is caught.
			play.run("hold 70 250 10");
			catchFish(play);
			// Two catches leave Fish count : 1, meaning 3 − 2 fish remain, so the first task is
			// still under way when the game is left.
			catchFish(play);
			string before = play.run("screen");
			Assert.Contains("Fish count : 1", before);
			Vector3 position = Player.current.position;
			Quaternion rotation = Player.current.rotation;
			// Three ways out: the pause menu's Main Menu, the escape key, and quit. Quit finishes
			// the shell, so it has to be started again.
			string[][] ways = {
				new string[] { "tap Back", "tap Main Menu", "wait 5" },
				new string[] { "key escape", "wait 5" },
				new string[] { "quit" }
			};
			foreach (string[] way in ways)
			{
				play.run(way);
				if (play.shell.finished)
				{
					play.start();
				}
				// Each way out must leave a Resume Game button, and resuming must restore the same
				// game.
				Assert.Contains("\"Resume Game\"", play.run("screen"));
				string after = play.run("tap Resume Game", "wait 5", "screen");
				// Position must match within 0.01 and rotation within 0.1 degrees. The weight only
				// has to lie within 0.15 of the saved value, so a weight of 2.40 before accepts
				// 2.25 to 2.55 after.
				Assert.True(Vector3.Distance(position, Player.current.position) < 0.01f, "the diver moved to " + Player.current.position);
				Assert.True(Quaternion.Angle(rotation, Player.current.rotation) < 0.1f);
				Assert.Equal(read(before, count), read(after, count));
				Assert.InRange(float.Parse(read(after, weight)), float.Parse(read(before, weight)) - 0.15f, float.Parse(read(before, weight)) + 0.15f);
				Assert.Contains("Fish count : 1", read(after, message));
				// The resumed game is still on the first task, not on a fresh one.
				Assert.IsType<Task0>(Task.current);
			}
			// The third catch completes the three-fish task. After wait 60 the element named Start
			// reads Continue.
			catchFish(play);
			Assert.Contains("text Start \"Continue\"", play.run("wait 60", "screen"));
		}
	}

	[Fact]
	public void AResumedTaskKeepsTheKindsItHasCounted()
	{
		using (Play play = new Play())
		{
			// Level 1 is recorded as complete before the restart, so the fresh host begins with
			// that progress when level 3 is entered.
			Game.levelComplete(1);
			play.restart();
			play.enterLevel(3);
			Prey first = nearestOf(t => true);
			// The first kind is remembered. After resuming, a second fish of that kind must not
			// finish Task2, which still counts 1 type, while a fish of another kind finishes it
			// and leaves no current task.
			Fish.Type kind = first.type;
			catchFish(play, first);
			play.run("tap Back", "tap Main Menu", "wait 5", "tap Resume Game", "wait 5");
			catchFish(play, nearestOf(t => t == kind));
			Assert.IsType<Task2>(Task.current);
			Assert.Contains("Fish types: 1", Task.current.description);
			catchFish(play, nearestOf(t => t != kind));
			Assert.Null(Task.current);
		}
	}

	[Fact]
	public void ADiverLeftDeadResumesAtTheGameOverDialogAndAnEndedGameIsNotKept()
	{
		using (Play play = new Play())
		{
			play.run("tap Options", "tap 30 s", "tap Back");
			play.enterLevel(1);
			// With 30 s of breath, wait 850 drowns the diver. Escape then leaves the game while
			// the diver is dead, and resuming must bring back the game-over dialog with its
			// Continue.
			play.run("wait 850", "key escape", "wait 5", "tap Resume Game", "wait 40");
			string screen = play.run("screen");
			Assert.Contains("\"Continue\"", screen);
			// The lives text already reads 2 at the dialog. After Continue, lives stay at 2 and
			// health is back at 100.
			Assert.Equal("2", HUD.statistic.livesText);
			screen = play.run("tap Continue", "wait 20", "screen");
			Assert.Contains(lives + "\"2\"", screen);
			Assert.Contains(health + "\"100\"", screen);

			// hit(100) kills the diver directly. Once Exit ends the game, escape keeps nothing to
			// resume, either right away or after a restart.
			Player.current.hit(100);
			play.run("wait 30", "tap Exit", "key escape", "wait 5");
			Assert.DoesNotContain("Resume Game", play.run("screen"));
			play.restart();
			Assert.DoesNotContain("Resume Game", play.run("screen"));
		}
	}

	// three looks a blink apart: a blinking button shows both of its textures
	static string hints(Play play)
	{
		return play.run("screen", "wait 8", "screen", "wait 8", "screen");
	}

	[Fact]
	public void HelpTeachesSteeringFireAndBoostOneHintAtATimeThenStartsTheFirstTask()
	{
		using (Play play = new Play(tutorialDone: false))
		{
			// The first hint shows no blinking button. Each later hint blinks only its own button,
			// which is why hints takes three looks.
			play.run("tap Help", "wait 5");
			string screen = hints(play);
			Assert.Contains(message + "\"Hold the joystick to swim and turn.\"", screen);
			Assert.DoesNotContain("Blink", screen);

			play.run("hold 70 250 5");
			screen = hints(play);
			Assert.Contains(message + "\"Press Fire to shoot the fish in front of you.\"", screen);
			Assert.Contains("texture Fire fireBlink", screen);
			Assert.DoesNotContain("boostBlink", screen);

			// Each hint is cleared by its own action: Fire leads to the Boost hint, and Boost
			// removes the message and marks the tutorial complete.
			play.run("tap Fire");
			screen = hints(play);
			Assert.Contains(message + "\"Press Boost to swim faster for a while.\"", screen);
			Assert.Contains("texture Boost boostBlink", screen);
			Assert.DoesNotContain("fireBlink", screen);

			screen = play.run("tap Boost", "screen");
			Assert.DoesNotContain(message, screen);
			Assert.True(Game.tutorialComplete);
			// After wait 60 the first task is introduced. Tapping Start shows its message with
			// Time : 59 and all three fish still to catch.
			screen = play.run("wait 60", "screen");
			Assert.Contains("\"You need to catch 3 fish.\"", screen);
			Assert.Contains("text Start \"Start\"", screen);
			Assert.Contains(message + "\"Time : 59 / Fish count : 3\"", play.run("tap Start", "screen"));
			Assert.IsType<Task0>(Task.current);
		}
	}

	[Fact]
	public void FirstLevelAndFreestyleShowTheTutorialUntilItIsDone()
	{
		using (Play play = new Play(tutorialDone: false))
		{
			// Before the tutorial is done, level 1 shows the first hint and no task timer.
			play.enterLevel(1);
			string screen = play.run("screen");
			Assert.Contains("Hold the joystick", screen);
			Assert.DoesNotContain("Time :", screen);
			play.run("hold 70 250 5", "tap Fire", "tap Boost", "wait 60");
			Assert.Contains("\"You need to catch 3 fish.\"", play.run("screen"));
			play.run("tap Start");
			Assert.IsType<Task0>(Task.current);
			// After escape, entering level 1 again goes straight to the task message, because the
			// tutorial is now complete.
			play.run("key escape");
			play.enterLevel(1);
			Assert.Contains(message + "\"Time : 59 / Fish count : 3\"", play.run("screen"));
		}
		using (Play play = new Play(free: false, tutorialDone: false))
		{
			// In this second host, Freestyle also opens with the tutorial. Finishing it leaves no
			// Start button and no message, since no task follows.
			play.run("tap New Game", "tap Freestyle", "wait 5");
			Assert.Contains("Hold the joystick", play.run("screen"));
			play.run("hold 70 250 5", "tap Fire", "tap Boost", "wait 60");
			string screen = play.run("screen");
			Assert.DoesNotContain("Start", screen);
			Assert.DoesNotContain(message, screen);
			Assert.True(Game.tutorialComplete);
		}
	}

	[Fact]
	public void ClicksShotsBoostBitesMedKitsAndScaresSoundAndTheAmbientLoopFollowsTheSurface()
	{
		using (Play play = new Play())
		{
			// A menu tap alone already produces some sound line.
			Assert.Contains("sound ", play.run("tap New Game"));
			Assert.Contains("sound Underwater", play.run("tap Levels", "tap 1", "tap Start", "wait 5"));
			MedKit medKit = Map.getNearestMedKit(Player.current.position);
			Player.current.rotation = Quaternion.LookRotation(medKit.position - Player.current.position);
			// The hold length is the distance to the med kit cut down by the int cast, so a
			// distance of 12.7 gives hold 70 250 12.
			Assert.Contains("sound health", play.run("hold 70 250 " + (int)Vector3.Distance(medKit.position, Player.current.position)));
			Assert.Contains("sound boost", play.run("tap Boost"));

			Predator shark = Map.predators.OrderBy(f => Vector3.Distance(f.position, Player.current.position)).First();
			Player.current.rotation = Quaternion.LookRotation(shark.position - Player.current.position);
			// A shot at the nearest predator must play both the shot and the scary sound in the
			// same run.
			string shot = play.run("tap Fire");
			Assert.Contains("sound shot", shot);
			Assert.Contains("sound scary", shot);
			// the wounded shark goes for the diver: put the diver at its jaws
			Player.current.position = shark.position + shark.forward * 6;
			// The bite sound must come within wait 5 after the diver is placed 6 units ahead of
			// the shark along its forward.
			Assert.Contains("sound bite", play.run("wait 5"));

			// Reaching the surface switches the ambient loop to Surface. Assert.Single checks that
			// exactly one output line is sound oxygen.
			string surfacing = play.run("hold 70 205 30", "hold 70 250 60");
			Assert.Contains("sound Surface", surfacing);
			Assert.Single(surfacing.Split('\n'), line => line == "sound oxygen");
			// Going back under restores Underwater, and the oxygen sound does not play again.
			string diving = play.run("hold 70 295 40", "hold 70 250 20");
			Assert.Contains("sound Underwater", diving);
			Assert.DoesNotContain("sound oxygen", diving);
		}
	}

	[Fact]
	public void FishTestFishSwimToRandomPointsInTheBoxAndKeepPickingNewOnes()
	{
		using (Play play = new Play())
		{
			Assert.Contains("scene 2 FishTest", play.run("load FishTest"));
			// Loading FishTest gives scene 2, and its screen lists exactly five test fish.
			Assert.Equal(5, play.run("screen").Split('\n').Count(line => line.StartsWith("fish FishTest (test)")));
			// Stops are checked against cubeSize grown by 25 on every axis, as ± limits on each
			// coordinate. For example, a cubeSize.x of 50 allows x between −75 and 75.
			Vector3 box = ((SpawnerTest)Object.FindObjectOfType(typeof(SpawnerTest))).cubeSize + Vector3.one * 25;
			Dictionary<FishTest, List<Vector3>> stops = new Dictionary<FishTest, List<Vector3>>();
			foreach (FishTest fish in Object.FindObjectsOfType(typeof(FishTest)))
			{
				stops[fish] = new List<Vector3>();
				// The handler records each point a fish reports, keyed by that fish instance.
				fish.onStoped += delegate(FishTest f, Vector3 point) { stops[f].Add(point); };
			}
			// a fish that reached a point swims on to a new one
			play.run("wait 500");
			// The total number of stops must reach the number of fish. One fish could supply all
			// of them, so this does not require every fish to stop.
			Assert.True(stops.Values.Sum(points => points.Count) >= stops.Count);
			foreach (List<Vector3> points in stops.Values)
			{
				Assert.All(points, p => Assert.True(Mathf.Abs(p.x) < box.x && Mathf.Abs(p.y) < box.y && Mathf.Abs(p.z) < box.z, p + " is out of the box"));
			}
		}
	}

	[Fact]
	public void OverlaysShowTheFrameRateAndTheTiltAndSetTakesTheRestPosition()
	{
		using (Play play = new Play())
		{
			string screen = play.run("load FishTest", "wait 30", "tilt 0.1 -0.2 -0.9", "screen");
			// Assert.Matches takes a regular expression, so the frame-rate box may read 19 or 20.
			Assert.Matches("box 414,2 64x24 \"FPS : (19|20)\"", play.run("wait 20", "screen"));
			// The tilt shows as the raw acceleration and as a non-zero Value, while the rest
			// position is still zero.
			Assert.Contains("\"Acceleration : (0.1, -0.2, -0.9)\"", screen);
			Assert.Contains("\"Value : (", screen);
			Assert.DoesNotContain("\"Value : (0.0, 0.0)\"", screen);
			Assert.Contains("\"Default : (0.0, 0.0, 0.0)\"", screen);
			// Set takes the current tilt as the rest position, so Default becomes the tilt and
			// Value drops to zero.
			screen = play.run("tap Set", "wait 20", "screen");
			Assert.Contains("\"Default : (0.1, -0.2, -0.9)\"", screen);
			Assert.Contains("\"Value : (0.0, 0.0)\"", screen);
		}
	}

	[Fact]
	public void TouchPadReportsTapsTouchesLongTouchesSwipesAndZoomInAColouredText()
	{
		using (Play play = new Play())
		{
			play.run("load FishTest");
			// A tap on the Target at 240,252 reports both a touch and a tap. A tap at 100,100
			// reports nothing under it.
			string tap = play.run("tap 240 252");
			Assert.Contains("touchpad touch Target", tap);
			Assert.Contains("touchpad tap Target", tap);
			Assert.Contains("touchpad tap nothing", play.run("tap 100 100"));
			Assert.Contains("touchpad long touch Target", play.run("hold 240 252 8"));
			string swipe = play.run("drag 240 252 300 200");
			Assert.Contains("touchpad swipe to ", swipe);
			// A drag that starts on the Target and ends off it is reported as a swipe from Target
			// to nothing.
			Assert.Contains("touchpad swipe Target to nothing", swipe);
			// The drag reports moves as a position and a step, and this line must be among them.
			Assert.Contains("touchpad moved (120.0, 220.0, 0.0) by (20.0, 0.0, 0.0)", play.run("drag 100 100 200 100"));
			// Pinch endpoints going from 50 to 150 give zoom 20, and 150 to 50 gives -20. The text
			// shows the last gesture in Unity's Color.yellow values.
			Assert.Contains("touchpad zoom 20", play.run("pinch 240 160 50 150"));
			Assert.Contains("touchpad zoom -20", play.run("pinch 240 160 150 50"));
			Assert.Contains("text TouchPadText \"zoom -20\" RGBA(1.000, 0.920, 0.016, 1.000)", play.run("screen"));
		}
	}
}
