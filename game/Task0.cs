/*
 * Level objective: catch three prey fish before time runs out. The time limit is TASK_TIME scaled
 * by difficultyRatio(). Catches arrive through Player.onCaughtFish, and onClose unsubscribes from
 * it.
 */
using System;
public class Task0 : Task
{
	private int count = 0;
	private int need = 3;

	private static readonly float TASK_TIME = 60;

	public override string description
	{
		get
		{
			string des = string.Empty;
			des += "Time : " + timeLimit + "\n";
			des += "Fish count : " + (need - count) + "\n";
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
			// Completion fires only on the exact third prey, and catches that are not prey are
			// ignored.
			if(++count == need) complete();
			update();
		}
	}

	public override string packing()
	{
		string data = string.Empty;
		// Saved as timer then count, and unpacking expects exactly these two fields.
		data += timer + separator;
		data += count;
		return data;
	}

	public override void unpacking(string data)
	{
		string[] items = data.Split(separator[0]);
		if(items.Length == 2)
		{
			timer = float.Parse(items[0]);
			count = int.Parse(items[1]);
		}
	}
}
