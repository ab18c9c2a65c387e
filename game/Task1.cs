/*
 * Level objective: catch prey until their summed weight passes 70, within 90 seconds scaled by
 * difficultyRatio().
 */
using System;
public class Task1 : Task
{
	private float weight = 0;
	private float need = 70;

	private static readonly float TASK_TIME = 90;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			des += "Weight : " + round(need - weight) + "\n";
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
			// The weight must exceed 70, not just reach it: prey of 40 and 30 total 70 and do not
			// complete the task.
			if((weight += prey.weight) > need) complete();
			update();
		}
	}

	public override string packing()
	{
		string data = string.Empty;
		// Saved as timer then weight, the two fields that unpacking needs.
		data += timer + separator;
		data += weight;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 2)
		{
			timer = float.Parse(items[0]);
			weight = float.Parse(items[1]);
		}
	}
}
