/*
 * Level objective: within the time limit, catch five barracudas, one blue marlin and two yellowfin
 * tunas. There is no shot limit and no weight goal, and only prey catches count. Each count stops
 * at its target, and the task completes when all three targets are met on the same check.
 */
using System;
public class Task17 : Task
{
	private int barracudas = 0;
	private int blueMarlins = 0;
	private int tunas = 0;

	private int needBarracudas = 5;
	private int needBlueMarlins = 1;
	private int needTunas = 2;

	private static readonly float TASK_TIME = 150;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			// Each line is dropped once its target is reached.
			if(barracudas < needBarracudas) des += "Barracudas : " + (needBarracudas - barracudas) + "\n";
			if(blueMarlins < needBlueMarlins) des += "Blue Marlin : " + (needBlueMarlins -blueMarlins) + "\n";
			if(tunas < needTunas) des += "Yellowfin tunas : " + (needTunas - tunas) + "\n";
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
				case Fish.Type.YellowFinTuna: if(tunas < needTunas) tunas++; break;
			}
			// Checked after every prey catch, so completion happens on whichever catch fills the
			// last target.
			if(barracudas == needBarracudas && blueMarlins == needBlueMarlins && tunas == needTunas) complete();
			update();
		}
	}

	public override string packing()
	{
		string data = string.Empty;
		// Timer, barracudas, marlins, tunas: the four fields that unpacking reads.
		data += timer + separator;
		data += barracudas + separator;
		data += blueMarlins + separator;
		data += tunas;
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
			blueMarlins = int.Parse(items[index++]);
			tunas = int.Parse(items[index++]);
		}
	}
}
