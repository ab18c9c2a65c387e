/*
 * Base for timed level tasks: FixedUpdate raises timer by one every DELAY fixed steps and fires
 * fail once it passes time, otherwise update. Subclasses call complete and override description,
 * onClose and packing/unpacking for save data.
 */
using UnityEngine;

public class Task : MonoBehaviour {
	public static Task current;
	protected float time;
	protected float timer;
	private static int DELAY = 20;
	private int tick = 0;
	protected string separator = ":";

	public virtual string description { get {return string.Empty;} }
	public string timeLimit {get{return ((int)(time-timer)).ToString();}}

	public delegate void Failed(Task task);
	public delegate void Completed(Task task);
	public delegate void Updated(Task task);

	public event Failed onFailed;
	public event Completed onCompleted;
	public event Updated onUpdated;

	private void Awake()
	{
		current = this;
	}

	private void FixedUpdate()
	{
		// With time 3, timer reaches 1, 2 and 3 with updates and fails at 4; a time of 0 or less
		// disables the countdown.
		if(time > 0)
			if(tick++ % DELAY == 0)
				if(++timer > time)
					fail();
				else
					update();
	}

	protected void complete()
	{
		if(onCompleted != null) onCompleted(this);
	}

	protected void fail()
	{
		if(onFailed != null) onFailed(this);
	}

	protected void update()
	{
		if(onUpdated != null) onUpdated(this);
	}

	protected float round(float value)
	{
		// Truncates toward zero to one decimal: 2.37 becomes 2.3.
		return (int)(value*10)/10f;
	}

	protected float difficultyRatio()
	{
		switch(Options.difficulty)
		{
			case Options.Difficulty.Easy: return 1.3f;
			case Options.Difficulty.Normal: return 1;
			case Options.Difficulty.Hard: return 0.7f;
		}
		return 1;
	}

	protected virtual void onClose()
	{}

	public void close()
	{
		onClose();
		current = null;
		Destroy(this.gameObject);
	}

	public virtual string packing()
	{
		return string.Empty;
	}

	public virtual void unpacking(string data)
	{}

	protected string packingTypes(bool[] types)
	{
		string data = string.Empty;
		foreach(bool type in types)
			data += type ? "1" : "0";
		return data;
	}

	protected void unpackingTypes(bool[] types, string data)
	{
		// data needs at least one character per flag, as produced by packingTypes, e.g. "101".
		for(int i = 0; i < types.Length; i++)
			types[i] = data[i] == '1';
	}
}
