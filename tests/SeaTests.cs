// The sea: the diver and the HUD, catching fish, level tasks, fish life, med kits, the surface, the
// game menu and game over, played through the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Plays the sea through Play, steering the diver by writing Player.current directly and counting
/// catches through static events.
/// </summary>
public class SeaTests
{
	// the number a HUD label shows
	static float number(string screen, string label)
	{
		// read takes the text between the quotes that follow the label's prefix. The HUD text is
		// then parsed as a float.
		return float.Parse(read(screen, label));
	}

	static float distance(Fish fish)
	{
		return Vector3.Distance(fish.position, Player.current.position);
	}

	static Fish nearest(Fish[] fish)
	{
		// Ordering by distance picks the closest fish. An empty array would make First throw.
		return fish.OrderBy(f => distance(f)).First();
	}

	// turns the diver toward the fish and presses Fire
	static string shoot(Play play, Fish fish)
	{
		// The aim is written straight into the diver's rotation, so the shot goes along the line
		// to the fish.
		Player.current.rotation = Quaternion.LookRotation(fish.position - Player.current.position);
		return play.run("tap Fire");
	}

	static string shootNothing(Play play)
	{
		// A pitch of -80 degrees about x points the aim steeply upward, away from every fish.
		Player.current.rotation = Quaternion.Euler(-80, 0, 0);
		return play.run("tap Fire");
	}

	[Fact]
	public void DiverSwimsWithTheJoystickBoostsFiresAndTheHudShowsItsReadings()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			string screen = play.run("screen");
			// These are the HUD readings on entry: full air, three lives, depth 45, full health,
			// and level 1's clock and goal.
			Assert.Contains("texture AirBar air100", screen);
			Assert.Contains("texture Joystick joystick 20,200", screen);
			Assert.Contains(count + "\"0\"", screen);
			Assert.Contains(weight + "\"0\"", screen);
			Assert.Contains(lives + "\"3\"", screen);
			Assert.Contains(depth + "\"45\"", screen);
			Assert.Contains(health + "\"100\"", screen);
			Assert.Contains(message + "\"Time : 59 / Fish count : 3\"", screen);

			Vector3 start = Player.current.position;
			// The first hold swims forward, and its distance becomes the baseline for the boost
			// check.
			play.run("hold 70 250 10");
			float swum = Vector3.Distance(start, Player.current.position);
			Assert.InRange(swum, 8, 14);
			// The press is shifted up and then right. The asserts read this as a rise, with the
			// depth dropping below 45, and a right turn of 10 to 90 degrees of yaw.
			play.run("hold 70 205 10", "hold 110 250 10");
			Assert.InRange(Player.current.rotation.eulerAngles.y, 10, 90);
			Assert.InRange(number(play.run("screen"), depth), 30, 44);
			// After the release the diver coasts to a stop within the first 20 waits. After that
			// the position is exactly equal.
			play.run("wait 20");
			Vector3 still = Player.current.position;
			play.run("wait 20");
			Assert.Equal(still, Player.current.position);

			// Boost plays its sound, and the same hold then covers two to three times the
			// unboosted distance.
			Assert.Contains("sound boost", play.run("tap Boost"));
			start = Player.current.position;
			play.run("hold 70 250 10");
			Assert.InRange(Vector3.Distance(start, Player.current.position), swum * 2, swum * 3);
			Assert.Contains("sound shot", play.run("tap Fire"));
			// a press on Fire that slides off it is let go and shoots nothing
			ButtonState fire = ButtonState.Up;
			// The handler keeps the last state Fire reported, so the drag's final state can be
			// checked.
			HUD.buttonFire.onButtonStateChanged += delegate(ButtonState state) { fire = state; };
			Assert.DoesNotContain("sound shot", play.run("drag 415 255 300 100"));
			Assert.Equal(ButtonState.Up, fire);

			// After 300 waits underwater the air bar steps down from air100 to air75.
			Assert.Contains("texture AirBar air75", play.run("wait 300", "screen"));
		}
	}

	[Fact]
	public void TiltSteersAndTheLeftHandedLayoutMirrorsTheControlsWhenChosen()
	{
		using (Play play = new Play())
		{
			Accelerometer.defaultPosition = Vector3.zero; // not calibrated, as on a fresh install
			play.run("tap Options", "tap Control", "tap Tilt", "tap Left", "tap Back");
			play.enterLevel(1);
			string screen = play.run("screen");
			Assert.DoesNotContain("texture Joystick", screen);
			// The left-handed layout moves Fire to 20,210 with size 90x90. The tap at 65,255 lies
			// inside that area (20 to 110 across, 210 to 300 down), so it shoots.
			Assert.Contains("texture Fire fire 20,210 90x90", screen);
			Assert.Contains("texture Boost boost 20,130 70x60", screen);
			Assert.Contains("sound shot", play.run("tap 65 255"));

			Vector3 start = Player.current.position;
			// With a zero rest position and no tilt, the diver stays still.
			play.run("wait 10");
			Assert.Equal(start, Player.current.position);
			// Tilting -0.3 on the second axis turns the diver right and swims it more than 10
			// units.
			play.run("tilt 0 -0.3 -1", "wait 10");
			Assert.InRange(Player.current.rotation.eulerAngles.y, 20, 90);
			Assert.True(Vector3.Distance(start, Player.current.position) > 10);
		}
	}

	[Fact]
	public void FireCatchesThePreyInAimAPredatorOnItsThirdHitAndEachShotIsACatchOrAMiss()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			int caught = 0, missed = 0;
			Player.onCaughtFish += delegate { caught++; };
			Player.onMissed += delegate { missed++; };

			// The HUD weight is truncated to one decimal. A fish of 12.37, for example, gives
			// (int)123.7 = 123, so the label shows 12.3.
			Fish prey = nearest(Map.preys);
			float fishWeight = prey.weight;
			shoot(play, prey);
			Assert.Equal(new int[] { 1, 0 }, new int[] { caught, missed });
			string screen = play.run("screen");
			Assert.Contains(count + "\"1\"", screen);
			Assert.Equal((int)(fishWeight * 10) / 10f, number(screen, weight));

			shootNothing(play);
			Assert.Equal(new int[] { 1, 1 }, new int[] { caught, missed });

			// The shark is placed 40 ahead. Its first two hits count as misses with the scary
			// sound. The third catches it, and a fourth shot at the dying shark counts as a miss.
			Fish shark = Map.predators[0];
			shark.position = Player.current.position + Player.current.forward * 40;
			string output = shoot(play, shark) + shoot(play, shark);
			Assert.Contains("sound scary", output);
			Assert.Equal(new int[] { 1, 3 }, new int[] { caught, missed });
			shoot(play, shark);
			Assert.Equal(new int[] { 2, 3 }, new int[] { caught, missed });
			shoot(play, shark); // the dying predator is caught once
			Assert.Equal(new int[] { 2, 4 }, new int[] { caught, missed });
			Assert.Contains(count + "\"2\"", play.run("screen"));

			// The gallery spreads the shark's name and count over lines, so the newlines are
			// replaced before matching.
			screen = play.run("tap Back", "tap Gallery", "screen");
			Assert.Contains("\"Total Number : 2\"", screen);
			Assert.Contains("\"White Shark\" label 306,216 40x44 \"1\"", screen.Replace("\n", " "));
		}
	}

	[Fact]
	public void CompletingATaskShowsCompleteAndContinueUnlocksAndStartsTheNextLevel()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			for (int i = 0; i < 3; i++)
			{
				shoot(play, nearest(Map.preys));
			}
			// Three catches end Task0 at once. The complete image and Continue appear only after a
			// wait.
			Assert.Null(Task.current);
			string screen = play.run("wait 60", "screen");
			Assert.Contains("image 174,94 132x132 complete", screen);
			Assert.Contains("text Start \"Continue\"", screen);
			// Continue unlocks index 1 and shows level 2's objective. Starting it sets Task1, with
			// an 89 clock and a 70 weight goal.
			screen = play.run("tap Continue", "screen");
			Assert.Equal(1, Game.accessibleLevel);
			Assert.Contains("\"You need to catch fish which their total weight is over 70 lbs.\"", screen);
			screen = play.run("tap Start", "wait 5", "screen");
			Assert.IsType<Task1>(Task.current);
			Assert.Contains(message + "\"Time : 89 / Weight : 70\"", screen);
		}
	}

	[Fact]
	public void FreeEditionOffersTheUpgradeAfterTheTenthLevel()
	{
		using (Play play = new Play())
		{
			// Completing index 8 unlocks index 9, level 10 (Task9).
			Game.levelComplete(8);
			play.restart();
			play.enterLevel(10);
			Assert.IsType<Task9>(Task.current);
			// Up to 30 shots are fired, stopping as soon as the task ends. The weight check
			// confirms that the goal was passed.
			for (int i = 0; i < 30 && Task.current != null; i++)
			{
				shoot(play, nearest(Map.preys));
			}
			Assert.True(HUD.statistic.result.weight > 300);
			// In the free edition, Continue after level 10 offers the upgrade. Upgrade opens the
			// address and leaves the Facebook prompt on screen.
			string screen = play.run("wait 60", "tap Continue", "screen");
			Assert.Contains("Click 'Upgrade' to purchase the Pro version", screen);
			screen = play.run("tap Upgrade", "screen");
			Assert.Contains("url " + Game.ProVersionURL, screen);
			Assert.Contains("\"Post your score to Facebook and unlock a new fish for free!\"", screen);
		}
	}

	[Fact]
	public void ATaskFailsWhenItsTimeScaledByDifficultyRunsOutAndTryAgainRestartsIt()
	{
		using (Play play = new Play())
		{
			play.run("tap Options", "tap Hard", "tap Back");
			play.enterLevel(1);
			// Hard shortens level 1's clock from the 59 shown at the defaults to 41.
			Assert.Contains(message + "\"Time : 41 / Fish count : 3\"", play.run("screen"));
			// The task is still running after 800 waits and has ended 40 waits later, which is
			// when its scaled time runs out.
			play.run("wait 800");
			Task task = Task.current;
			Assert.NotNull(task);
			play.run("wait 40");
			Assert.Null(Task.current);
			string screen = play.run("wait 60", "screen");
			Assert.Contains("image 174,94 132x132 fail", screen);
			Assert.Contains("text Start \"Try again\"", screen);

			// Try again makes a new Task0 instance, resets the clock to 41 and unpauses.
			screen = play.run("tap Try again", "screen");
			Assert.IsType<Task0>(Task.current);
			Assert.NotSame(task, Task.current);
			Assert.Contains(message + "\"Time : 41 / Fish count : 3\"", screen);
			Assert.False(Game.pause);
		}
	}

	[Fact]
	public void AShotsLimitedTaskFailsWhenItsShotsRunOut()
	{
		using (Play play = new Play(free: false))
		{
			// Completing index 17 unlocks index 18, which is level 19, a task limited to four
			// shots.
			Game.levelComplete(17);
			play.restart();
			play.enterLevel(19);
			// The shot count is read straight from HUD.msgText. Each miss lowers it by one, and
			// the fourth miss ends the task.
			Assert.Contains("Shots : 4", HUD.msgText);
			shootNothing(play);
			shootNothing(play);
			shootNothing(play);
			Assert.Contains("Shots : 1", HUD.msgText);
			shootNothing(play);
			Assert.Null(Task.current);
			string screen = play.run("wait 60", "screen");
			Assert.Contains("image 174,94 132x132 fail", screen);
			Assert.Contains("\"Kill 1 Shark in 4 shots.\"", screen);
		}
	}

	[Fact]
	public void FishRoamTheZonesThroughTheGatesFleeAndADeadFishIsReplacedByItsType()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			// Level 1 stocks 15 prey, five of each of three kinds, and two predators.
			Assert.Equal(15, Map.preys.Length);
			Assert.Equal(new[] { "Grouper 5", "RedSnapper 5", "YellowFinTuna 5" }, kinds(Map.preys));
			Assert.Equal(new[] { "MantaRay 1", "WhiteShark 1" }, kinds(Map.predators));

			Prey[] preys = Map.preys;
			Vector3[] gates = GameObject.FindGameObjectsWithTag(Tags.Gate).Select(g => g.transform.position).ToArray();
			bool[] passed = new bool[preys.Length];
			Fish near = nearest(preys);
			play.run("wait 20");
			Vector3 from = near.position;
			play.run("wait 10");
			// Between waits 20 and 30 the nearest prey swims 25 to 35 units.
			Assert.InRange(Vector3.Distance(from, near.position), 25, 35);
			// Over 300 frames in steps of 5, each prey is marked once it comes within 20 of any
			// gate. Every prey must be marked by the end.
			for (int frame = 0; frame < 300; frame += 5)
			{
				play.run("wait 5");
				for (int i = 0; i < preys.Length; i++)
				{
					passed[i] |= gates.Any(g => Vector3.Distance(g, preys[i].position) < 20);
				}
			}
			Assert.All(passed, Assert.True);

			Prey[] before = Map.preys;
			// A caught prey is swapped for exactly one new prey of the same type, so the count
			// stays at 15.
			shoot(play, nearest(before));
			Prey[] gone = before.Except(Map.preys).ToArray(), added = Map.preys.Except(before).ToArray();
			Assert.Single(gone);
			Assert.Single(added);
			Assert.Equal(gone[0].type, added[0].type);
			Assert.Equal(15, Map.preys.Length);

			// a prey sent to the next zone swims through the gate to the end of its path, with
			// nothing to flee from: the diver far above, the predators far off and still
			Player.current.position = new Vector3(0, 300, 0);
			foreach (Predator predator in Map.predators)
			{
				predator.position = new Vector3(0, -55, 1000);
				predator.enabled = false;
			}
			Prey prey = Map.preys[0];
			Vector3 end = GameObject.FindGameObjectsWithTag(Tags.Zone).Select(z => z.transform.position)
				.OrderBy(z => Vector3.Distance(z, prey.position)).ElementAt(1);
			prey.moveTo(end);
			float closest = float.PositiveInfinity;
			for (int frame = 0; frame < 400; frame += 5)
			{
				play.run("wait 5");
				// Only the closest approach over 400 frames matters, since the prey may swim past
				// its end point.
				closest = Mathf.Min(closest, Vector3.Distance(end, prey.position));
			}
			Assert.InRange(closest, 0, 16);

			// The activated bonus changes level 1's stock to 4, 3, 4 and 4, still 15 prey, and
			// adds JimboPerch.
			Game.bonus = Game.Bonus.Activated;
			play.restart();
			play.enterLevel(1);
			Assert.Equal(new[] { "Grouper 4", "JimboPerch 3", "RedSnapper 4", "YellowFinTuna 4" }, kinds(Map.preys));
		}
	}

	[Fact]
	public void PredatorsHuntPreysAndAShotPredatorBitesTheDiverInTheProSea()
	{
		using (Play play = new Play(free: false))
		{
			play.run("tap New Game", "tap Freestyle", "wait 5");
			// The pro Freestyle sea stocks three each of five kinds.
			Assert.Equal(new[] { "Barracuda 3", "BlueMarlin 3", "Grouper 3", "RedSnapper 3", "YellowFinTuna 3" }, kinds(Map.preys));

			Predator shark = Map.predators.First(p => p.type == Fish.Type.WhiteShark);
			// a still bait held at the shark's jaws
			Prey bait = Map.preys[0];
			// Disabling the bait stops its own swimming. It is then placed half a unit back from
			// the jaw along the shark's heading each frame, for up to 500 frames or until eaten.
			bait.enabled = false;
			for (int frame = 0; frame < 500 && Map.preys.Contains(bait); frame++)
			{
				bait.position = shark.jaw.position - shark.forward * 0.5f;
				play.run("wait 1");
			}
			Assert.DoesNotContain(bait, Map.preys);
			// The eaten prey is replaced by one of its type at the end of the array. The diver's
			// count stays at 0, because the shark caught it.
			Assert.Equal(bait.type, Map.preys.Last().type);
			Assert.Equal("0", HUD.statistic.countText);

			shark.position = Player.current.position + Player.current.forward * 40;
			// The shark is turned to face the diver, so the hit makes it bite back. That bite
			// halves the health from 100 to 50.
			shark.rotation = Quaternion.LookRotation(-Player.current.forward);
			string output = shoot(play, shark) + play.run("wait 40");
			Assert.Contains("sound bite", output);
			Assert.Contains("vibrate", output);
			Assert.Contains(health + "\"50\"", play.run("screen"));
		}
	}

	[Fact]
	public void AMedKitTurnsRestoresHealthWhenReachedAndANewOneAppearsElsewhere()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			MedKit kit = medKits().OrderBy(k => Vector3.Distance(k.position, Player.current.position)).First();
			Quaternion turn = kit.rotation;
			play.run("wait 40"); // 30 degrees a second
			// Over 40 waits the kit turns 50 to 70 degrees.
			Assert.InRange(Quaternion.Angle(turn, kit.rotation), 50, 70);

			// A hit of 40 leaves 60 health, which shows after one wait.
			Player.current.hit(40);
			Assert.Contains(health + "\"60\"", play.run("wait 1", "screen"));
			// the diver turns to the kit and swims straight to it until it heals him; only that one kit does
			Player.current.rotation = Quaternion.LookRotation(kit.position - Player.current.position);
			string swum = "";
			// The diver swims in bursts of 5 for up to 20 bursts, stopping at the heal sound. The
			// kit adds 30, taking health from 60 to 90.
			for (int i = 0; i < 20 && !swum.Contains("sound health"); i++)
			{
				swum = play.run("hold 70 250 5");
			}
			Assert.Contains("sound health", swum);
			Assert.Contains(health + "\"90\"", play.run("screen"));
			Assert.DoesNotContain(kit, medKits());
			// The kit that was used disappears, two kits remain, and each lies more than 20 units
			// from where it stood.
			Assert.Equal(2, medKits().Length);
			Assert.All(medKits(), k => Assert.True(Vector3.Distance(k.position, kit.position) > 20));
		}
	}

	static MedKit[] medKits()
	{
		// FindObjectsOfType returns plain Objects, so they are cast back to MedKit.
		return Object.FindObjectsOfType(typeof(MedKit)).Cast<MedKit>().ToArray();
	}

	// how far the point of the water plane ahead of the camera is from its near clip plane, in clip space
	static float nearClipGap()
	{
		Camera camera = Camera.main;
		Vector3 p = camera.transform.position + camera.transform.forward * 30;
		Vector4 clip = camera.projectionMatrix * (camera.worldToCameraMatrix * new Vector4(p.x, Map.water, p.z, 1));
		// For a point on the near plane, clip z equals -w, so the value is 0 there. The tests
		// expect it near 0 both below and above the surface.
		return Mathf.Abs((clip.z + clip.w) / clip.w);
	}

	[Fact]
	public void CrossingTheWaterBandSwitchesTheViewTheSoundAndTheAir()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			Assert.Contains("texture AirBar air75", play.run("wait 300", "screen"));
			Assert.InRange(nearClipGap(), 0, 0.001f);
			SkyBox sky = ((Map)Object.FindObjectOfType(typeof(Map))).skyBox;
			Material water = sky.plane.renderer.material;
			// The water plane's texture offset changes after a single wait, so the texture scrolls
			// every frame.
			Vector2 offset = water.mainTextureOffset;
			play.run("wait 1");
			Assert.NotEqual(offset, water.mainTextureOffset);

			string output = "";
			// The diver rises in bursts of up to 10 until its height is no longer below 0.
			for (int i = 0; i < 10 && Player.current.position.y < 0; i++)
			{
				output += play.run("hold 70 205 5");
			}
			Assert.Contains("sound Surface", output);
			string screen = play.run("screen");
			// At the surface, the sea-surface scenery replaces the terrain. Fish and med kits are
			// hidden and the depth reads 0.
			Assert.Contains("scenery SeaSurface", screen);
			Assert.DoesNotContain("scenery Terrain", screen);
			Assert.DoesNotContain("fish ", screen);
			Assert.DoesNotContain("medkit", screen);
			Assert.Contains(depth + "\"0\"", screen);
			Assert.InRange(nearClipGap(), 0, 0.001f);

			Player.current.rotation = Quaternion.identity;
			// One mesh vertex's height is sampled to check that the waves move. On the surface, 40
			// waits also refill the air to 100.
			Mesh mesh = ((MeshFilter)sky.seaSurface.GetComponent(typeof(MeshFilter))).mesh;
			float wave = mesh.vertices[10].y;
			Assert.Contains("texture AirBar air100", play.run("wait 40", "screen"));
			Assert.NotEqual(wave, mesh.vertices[10].y);

			output = "";
			for (int i = 0; i < 10 && Player.current.position.y > 0; i++)
			{
				// The press is shifted down, so the diver dives until its height is no longer
				// above 0. That restores the underwater sound and the terrain.
				output += play.run("hold 70 295 5");
			}
			Assert.Contains("sound Underwater", output);
			screen = play.run("screen");
			Assert.Contains("scenery Terrain", screen);
			Assert.DoesNotContain("scenery SeaSurface", screen);
		}
	}

	[Fact]
	public void BackPausesIntoTheGameMenuWithObjectiveGalleryAndMainMenu()
	{
		using (Play play = new Play())
		{
			play.enterLevel(1);
			shoot(play, nearest(Map.preys));
			// After 40 waits in the pause menu the clock still starts at 59, so the time does not
			// run while paused. The HUD buttons are hidden and the ad is shown.
			string screen = play.run("tap Back", "wait 40", "screen");
			Assert.True(Game.pause);
			Assert.Contains("button 144,90 192x44 \"Main Menu\"", screen);
			Assert.Contains("button 144,140 192x44 \"Gallery\"", screen);
			Assert.Contains("button 144,190 192x44 \"Objective\"", screen);
			Assert.Contains("ad banner", screen);
			Assert.DoesNotContain("texture Fire", screen);
			Assert.StartsWith("Time : 59", HUD.msgText);

			Assert.Contains("\"You need to catch 3 fish.\"", play.run("tap Objective", "screen"));
			screen = play.run("tap Back", "tap Gallery", "screen");
			Assert.Contains("text TotalNumber \"Total Number : 1\"", screen);
			// The gallery totals and the Facebook text both use HUD.statistic.weightText. Ok
			// returns to the gallery, and Back returns to the pause menu.
			Assert.Contains("text TotalWeight \"Total Weight : " + HUD.statistic.weightText + "\"", screen);
			Assert.Contains("Caught 1 fish and total weight of " + HUD.statistic.weightText + "Lbs.", play.run("tap Facebook"));
			screen = play.run("tap Ok", "tap Back", "screen");
			Assert.Contains("\"Objective\"", screen);

			// Back from the pause menu resumes the game, bringing the HUD back and removing the
			// ad.
			screen = play.run("tap Back", "screen");
			Assert.False(Game.pause);
			Assert.Contains("texture Fire", screen);
			Assert.DoesNotContain("ad banner", screen);
			Assert.DoesNotContain("\"Main Menu\"", screen);

			screen = play.run("tap Back", "tap Main Menu", "screen");
			Assert.Contains("scene 0 MainMenu", screen);
			Assert.Contains("\"Resume Game\"", screen);
		}
	}

	[Fact]
	public void TheObjectiveIsAbsentInFreestyleAndDisabledInTheTutorialAndTheBackKeySavesAndLeaves()
	{
		using (Play play = new Play(free: false))
		{
			// Freestyle's pause menu has Gallery but no Objective.
			string screen = play.run("tap New Game", "tap Freestyle", "tap Back", "screen");
			Assert.Contains("\"Gallery\"", screen);
			Assert.DoesNotContain("Objective", screen);
			// Escape in the sea returns to the main menu, which then offers Resume Game, larger
			// than the other buttons.
			screen = play.run("tap Back", "key escape", "screen");
			Assert.Contains("scene 0 MainMenu", screen);
			Assert.Contains("button 144,76 192x53 \"Resume Game\"", screen);
		}
		using (Play play = new Play())
		{
			// In the tutorial, Objective is a label, and tapping it shows no objective text.
			string screen = play.run("tap Help", "tap Back", "screen");
			Assert.Contains("label 144,190 192x44 \"Objective\"", screen);
			Assert.DoesNotContain("You need to catch", play.run("tap Objective", "screen"));
		}
	}

	[Fact]
	public void TheDiverOutOfHealthLosesALifeAndContinuesWhileLivesRemain()
	{
		using (Play play = new Play())
		{
			// The 30 s option is chosen. The Continue dialog is still absent after 780 waits and
			// appears within the next 40.
			play.run("tap Options", "tap 30 s", "tap Back");
			play.enterLevel(1);
			Assert.DoesNotContain("Continue", play.run("wait 780", "screen"));
			string screen = play.run("wait 40", "screen");
			Assert.Contains("button 121,200 238x32 \"Continue\"", screen);
			Assert.Contains("button 121,240 238x32 \"Exit\"", screen);
			Assert.True(Game.pause);
			// the dead diver's Fire, Boost and Back, under the dialog, do nothing
			string output = play.run("tap 415 255", "tap 425 160", "tap 28 28", "screen");
			Assert.DoesNotContain("sound shot", output);
			Assert.DoesNotContain("sound boost", output);
			Assert.DoesNotContain("Main Menu", output);

			// Continue unpauses the game, takes one of the three lives and refills health and air.
			screen = play.run("tap Continue", "wait 20", "screen");
			Assert.False(Game.pause);
			Assert.Contains(lives + "\"2\"", screen);
			Assert.Contains(health + "\"100\"", screen);
			Assert.Contains("texture AirBar air100", screen);

			// With one life left, the lethal hit shows GameOver with no Continue. Exit then clears
			// the task and shows the Facebook prompt.
			HUD.statistic.lives = 1;
			Player.current.hit(100);
			screen = play.run("wait 30", "screen");
			Assert.Contains("label 0,0 480x240 \"GameOver\"", screen);
			Assert.DoesNotContain("Continue", screen);
			screen = play.run("tap Exit", "screen");
			Assert.Null(Task.current);
			Assert.Contains("\"Post your score to Facebook and unlock a new fish for free!\"", screen);
		}
	}

	static string[] kinds(Fish[] fish)
	{
		// Fish are grouped by type name and the groups are sorted by name, so the arrays compare
		// the same whatever order the fish were spawned in.
		return fish.GroupBy(f => f.type.ToString()).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count()).ToArray();
	}
}
