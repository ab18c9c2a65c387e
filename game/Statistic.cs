/*
 * Tallies caught fish as totals and as per-type pools indexed by the Fish.Type value, and converts
 * the pools to and from text for saving. The total weight is kept to one decimal.
 */
using UnityEngine;

public class Statistic
{
	public class Result
	{
		public int count;
		public float weight;
		
		public Result(int count, float weight)
		{
			this.count = count;
			this.weight = weight;
		}
	}
	
	public int lives;
	
	private int count;
	private float weight;
	
	private int[]   countPool;
	private float[] weightPool;
	
	private string separator = "|";
	private string valueSeparator = ":";
	
	private int poolSize
	{
		get { return Fish.TYPES; }
	}
	
	public string countText
	{
	    get { return count.ToString(); }
	}
	
	public string weightText
	{
	    get { return weight.ToString(); }
	}

	public string livesText
	{
		get { return lives.ToString(); }
	}
	
	public Result result
	{
		get { return new Result(count,weight); }
	}

	public Statistic()
	{
		countPool = new int[poolSize];
		weightPool = new float[poolSize];
	}
	
	public void addFish(Fish fish)
	{
		int index = (int)fish.type;
		float fishWeight = fish.weight;
		
		count++;
		countPool[index]++;
		
		weight = round(weight + fishWeight);
		// The pool keeps the unrounded sum; fishWeight rounds it only for display.
		weightPool[index] += fishWeight;
	}
	
	public string fishCount(int index)
	{
		return (index < countPool.Length) ? countPool[index].ToString() : "0";
	}
	
	public string fishWeight(int index)
	{
		return (index < weightPool.Length) ? round(weightPool[index]).ToString() : "0.0";
	}
	
	private float round(float value)
	{
		// Truncates to one decimal toward zero: 12.37 becomes 123.7, then 123, then 12.3.
		return (int)(value*10)/10.0f;
	}
	
	public string packing()
	{
		string data = string.Empty;
		for (int i = 0; i < poolSize; i++)
		{
			// Produces count:weight pairs joined by |, such as "2:3.5|0:0|..." with eight pairs
			// and no trailing separator.
			data += countPool[i]+valueSeparator+weightPool[i]+((i < poolSize-1) ? separator : string.Empty);
		}
		return data;
	}
	
	public void unpacking(string data)
	{
		string[] values = data.Split(separator[0]);
		// Ignores input without exactly poolSize groups, skips groups that do not split in two,
		// and adds the parsed values onto the existing totals.
		if (values.Length == poolSize)
		{
			for (int i = 0; i < poolSize; i++)
			{
				string[] fishData = values[i].Split(valueSeparator[0]);
				if (fishData.Length == 2)
				{
					countPool[i] = int.Parse(fishData[0]);
					count += countPool[i];
					weightPool[i] = float.Parse(fishData[1]);
					weight = round(weight + weightPool[i]);
				}
			}
		}
	}
}
