/*
 * Level objective: catch four different fish types with exactly four shots in time, so every shot
 * has to hit a type not yet caught. types flags the Fish.Type values already caught.
 */
using System;
public class Task16 : Task
{
	private int count = 0;
	private int need = 4;
	private int shots = 4;
	private bool[] types = new bool[Fish.TYPES];

	private static readonly float TASK_TIME = 150;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			des += "Fish types: " + (need - count) + "\n";
			des += "Shots : " + shots + "\n";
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
		if(--shots < (need - count))
			fail();
		else
			update();
	}

	private void onPlayerCaughtFish(Fish fish)
	{
		Prey prey = fish as Prey;
		if(prey != null)
		{
			int index = (int)prey.type;
			// The flag makes each type count only once.
			if(!types[index])
			{
				types[index] = true;
				if(++count >= need)
					complete();
			}
			update();
		}

		// After one new type, 3 shots cover the 3 types left. A repeat type or a miss then leaves
		// 2 shots against 3 types and fails the task.
		if(--shots < (need - count))
			fail();
		else
			update();
	}

	public override string packing()
	{
		string data = string.Empty;
		data += timer + separator;
		data += count + separator;
		data += shots + separator;
		// Packed type flags go last, after timer, count and shots.
		data += packingTypes(types);
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 4)
		{
			int index = 0;
			timer = float.Parse(items[index++]);
			count = int.Parse(items[index++]);
			shots = int.Parse(items[index++]);
			unpackingTypes(types, items[index++]);
		}
	}
}
