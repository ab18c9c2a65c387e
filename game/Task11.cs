/*
 * Level objective: catch three blue marlins with six shots before time runs out. Misses and
 * catches both spend a shot, and the task fails once the shots left are fewer than the marlins
 * still needed.
 */
using System;
public class Task11 : Task
{
	private int shots = 6;
	private int blueMarlins = 0;

	private int needBlueMarlins = 3;

	private static readonly float TASK_TIME = 150;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			if(blueMarlins < needBlueMarlins) des += "Blue Marlins : " + (needBlueMarlins - blueMarlins) + "\n";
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
		// With no marlin caught, three misses leave 3 shots, which still suffice; the fourth miss
		// leaves 2 and fails.
		if(--shots < (needBlueMarlins - blueMarlins))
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
				// Other prey types count for nothing and only cost a shot.
				case Fish.Type.BlueMarlin: if(blueMarlins < needBlueMarlins) ++blueMarlins; break;
			}
			if(blueMarlins == needBlueMarlins) complete();
			update();
		}

		if(--shots < (needBlueMarlins - blueMarlins))
			fail();
		else
			update();
	}

	public override string packing()
	{
		string data = string.Empty;
		// Saved as timer, marlins, shots, and unpacking needs all three fields.
		data += timer + separator;
		data += blueMarlins + separator;
		data += shots;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 3)
		{
			int index = 0;
			timer = float.Parse(items[index++]);
			blueMarlins = int.Parse(items[index++]);
			shots = int.Parse(items[index++]);
		}
	}
}
