/*
 * Level objective: within the time limit, catch two blue marlins and four barracudas while the
 * total prey weight passes 350. All three conditions are checked together after each prey catch.
 * There is no shot limit, and the counts stop at their targets.
 */
using System;
public class Task13 : Task
{
	private int blueMarlins = 0;
	private int barracudas = 0;
	private float weight = 0;

	private int needBlueMarlins = 2;
	private int needBarracudas = 4;
	private float needWeight = 350;

	private static readonly float TASK_TIME = 160;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			if(blueMarlins < needBlueMarlins) des += "Blue Marlins : " + (needBlueMarlins - blueMarlins) + "\n";
			if(barracudas < needBarracudas) des += "Barracudas : " + (needBarracudas - barracudas) + "\n";
			// Each line disappears once its target is met.
			if(weight < needWeight) des += "Weight : " + round(needWeight - weight) + "\n";
			return des;
		}
	}

	private void Start()
	{
		time = TASK_TIME * difficultyRatio();
		Player.onCaughtFish += onPlayerCaughtFish;
	}

	protected override void onClose()
	{
		Player.onCaughtFish -= onPlayerCaughtFish;
	}

	private void onPlayerCaughtFish(Fish fish)
	{
		Prey prey = fish as Prey;
		if(prey != null)
		{
			switch(prey.type)
			{
				case Fish.Type.Barracuda: if(barracudas < needBarracudas) ++barracudas; break;
				case Fish.Type.BlueMarlin: if(blueMarlins < needBlueMarlins) ++blueMarlins; break;
			}
			// The running total is rounded after each catch, so it is the rounded value that must
			// exceed 350.
			weight = round(weight + prey.weight);
			if(weight > needWeight && blueMarlins == needBlueMarlins && barracudas == needBarracudas) complete();
			update();
		}
	}

	public override string packing()
	{
		string data = string.Empty;
		// Saved as timer, marlins, barracudas, weight, the four fields that unpacking reads.
		data += timer + separator;
		data += blueMarlins + separator;
		data += barracudas + separator;
		data += weight;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 4)
		{
			int index = 0;
			timer = float.Parse(items[index++]);
			blueMarlins = int.Parse(items[index++]);
			barracudas = int.Parse(items[index++]);
			weight = float.Parse(items[index++]);
		}
	}
}
