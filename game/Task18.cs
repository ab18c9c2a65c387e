/*
 * Level objective: bring down one white shark with four shots within 100 seconds scaled by
 * difficultyRatio(). A catch counts only for a Predator of type WhiteShark that isInjured. Every
 * miss or catch event spends a shot.
 */
using System;
public class Task18 : Task
{
	private int shots = 4;
	private int shark = 0;

	private int needShark = 1;

	private static readonly float TASK_TIME = 100;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			if(shark < needShark) des += "Shark : " + (needShark - shark) + "\n";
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
		// With the shark still needed, three misses leave 1 shot; the fourth miss leaves 0 and
		// fails the task.
		if(--shots < (needShark - shark))
			fail();
		else
			update();
	}

	private void onPlayerCaughtFish(Fish fish)
	{
		Predator predator = fish as Predator;
		// A catch of prey or of an uninjured predator gives no progress but still spends a shot
		// below.
		if(predator != null && predator.isInjured)
		{
			switch(predator.type)
			{
				case Fish.Type.WhiteShark: if(shark < needShark) ++shark; break;
			}
			if(shark == needShark) complete();
			update();
		}

		if(--shots < (needShark - shark))
			fail();
		else
			update();
	}

	public override string packing()
	{
		string data = string.Empty;
		data += timer + separator;
		data += shark + separator;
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
			shark = int.Parse(items[index++]);
			shots = int.Parse(items[index++]);
		}
	}
}
