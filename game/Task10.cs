/*
 * Level objective: catch three groupers and two barracudas with ten shots within the time limit.
 * Every miss and every catch event costs a shot. The task fails as soon as the shots left are
 * fewer than the fish still needed.
 */
using System;
public class Task10 : Task
{
	private int shots = 10;
	private int barracudas = 0;
	private int groupers = 0;

	private int needBarracudas = 2;
	private int needGroupers = 3;

	private static readonly float TASK_TIME = 150;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			if(groupers < needGroupers) des += "Groupers : " + (needGroupers - groupers) + "\n";
			if(barracudas < needBarracudas) des += "Barracudas : " + (needBarracudas - barracudas) + "\n";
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
		// Example: with all five fish still needed, shots may fall to 5. The sixth miss leaves 4
		// and fails the task.
		if(--shots < (needBarracudas - barracudas) + (needGroupers - groupers))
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
				// Counts stop at their targets, so extra groupers or barracudas still spend a shot
				// but add nothing.
				case Fish.Type.Grouper: if(groupers < needGroupers) ++groupers; break;
				case Fish.Type.Barracuda: if(barracudas < needBarracudas) ++barracudas; break;
			}
			if(groupers == needGroupers && barracudas == needBarracudas) complete();
			update();
		}

		if(--shots < (needBarracudas - barracudas) + (needGroupers - groupers))
			fail();
		else
			update();
	}

	public override string packing()
	{
		string data = string.Empty;
		// The order is timer, barracudas, groupers, shots, and unpacking reads the same four
		// fields.
		data += timer + separator;
		data += barracudas + separator;
		data += groupers + separator;
		data += shots;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 4)
		{
			int index = 0;
			timer = float.Parse(items[index++]);
			barracudas = int.Parse(items[index++]);
			groupers = int.Parse(items[index++]);
			shots = int.Parse(items[index++]);
		}
	}
}
