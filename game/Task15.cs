/*
 * Level objective: catch two groupers, one red snapper and one blue marlin with only four shots
 * within the time limit. Four fish are needed and four shots given, so every shot must land on a
 * fish still needed. A miss or any other catch leaves fewer shots than fish needed and fails the
 * task.
 */
using System;
public class Task15 : Task
{
	private int shots = 4;
	private int groupers = 0;
	private int redSnappers = 0;
	private int blueMarlins = 0;

	private int needGroupers = 2;
	private int needRedSnappers = 1;
	private int needBlueMarlins = 1;

	private static readonly float TASK_TIME = 150;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			if(groupers < needGroupers) des += "Groupers : " + (needGroupers - groupers) + "\n";
			if(redSnappers < needRedSnappers) des += "Red Snapper : " + (needRedSnappers - redSnappers) + "\n";
			if(blueMarlins < needBlueMarlins) des += "Blue Marlin : " + (needBlueMarlins - blueMarlins) + "\n";
			if(shots > 0) des += "Shots : " + shots + "\n";
			return des;
		}
	}

	private void Start()
	{
		time = TASK_TIME * difficultyRatio();
		Player.onCaughtFish += onPlayerCaughtFish;
		Player.onMissed += onPlayerMissed;
	}

	protected override void onClose()
	{
		Player.onCaughtFish -= onPlayerCaughtFish;
		Player.onMissed -= onPlayerMissed;
	}

	private void onPlayerMissed()
	{
		// Example: at the start 4 fish are needed, so one miss drops shots to 3, which is below 4,
		// and the task fails.
		if(--shots < (needGroupers - groupers) + (needRedSnappers - redSnappers) + (needBlueMarlins - blueMarlins))
			fail();
		else
			update();
	}

	private void onPlayerCaughtFish(Fish fish)
	{
		Prey prey = fish as Prey;
		if(prey != null)
		{
			switch(prey.type)
			{
				// Counts stop at their targets, so a third grouper spends a shot without progress
				// and fails the task.
				case Fish.Type.Grouper: if(groupers < needGroupers) ++groupers; break;
				case Fish.Type.RedSnapper: if(redSnappers < needRedSnappers) ++redSnappers; break;
				case Fish.Type.BlueMarlin: if(blueMarlins < needBlueMarlins) ++blueMarlins; break;
			}
			if(groupers == needGroupers && redSnappers == needRedSnappers && blueMarlins == needBlueMarlins) complete();
			update();
		}

		if(--shots < (needGroupers - groupers) + (needRedSnappers - redSnappers) + (needBlueMarlins - blueMarlins))
			fail();
		else
			update();
	}

	public override string packing()
	{
		string data = string.Empty;
		// The saved order is timer, red snappers, groupers, blue marlins, shots, which differs
		// from the order of the fields. unpacking reads the same five values in this order.
		data += timer + separator;
		data += redSnappers + separator;
		data += groupers + separator;
		data += blueMarlins + separator;
		data += shots;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 5)
		{
			int index = 0;
			timer = float.Parse(items[index++]);
			redSnappers = int.Parse(items[index++]);
			groupers = int.Parse(items[index++]);
			blueMarlins = int.Parse(items[index++]);
			shots = int.Parse(items[index++]);
		}
	}
}
