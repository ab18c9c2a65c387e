/*
 * Draws a table of fish types, one 52 px row each, showing an icon, a name, a caught count and a
 * weight. The row order comes from Fish.types and is fixed in Awake. update copies the per-type
 * texts from a Statistic into cached strings that onDraw paints each GUI pass, and also refreshes
 * the two total labels when they are assigned.
 */
using UnityEngine;

public class FishList : MonoBehaviour, GUIContent
{
	public Texture[]
		fishIcons;
	
	public string[]
		fishNames;
	
	public GUIStyle
		textStyle;
	
	public GUIText
		totalNumber,
		totalWeight;
	
	Rect
		rect;
	
	string[]
		counts,
		weights;
	
	int[]
		fishList;
	
	readonly string TOTAL_NUMBER = "Total Number : ";
	readonly string TOTAL_WEIGHT = "Total Weight : ";
	
	void Awake()
	{
		fishList = getFishList();
		
		// Height grows with the number of types: four types give a 208 px tall area.
		rect = new Rect(0, 0, 360, 52 * fishList.Length);
		
		counts = new string[fishList.Length];
		weights = new string[fishList.Length];
		
		for(int i = 0; i < fishList.Length; i ++)
		{
			// Placeholder texts until update is first called.
			counts[i] = "0";
			weights[i] = "0.0";
		}
	}
	
	public void onDraw()
	{
		for(int i = 0; i < fishList.Length; i ++)
		{
			float y = i * 52;
			
			int index = fishList[i];
		
			// A type id past the end of the icon or name arrays just leaves that cell empty
			// instead of throwing.
			if(fishIcons.Length > index)
			{
				GUI.DrawTexture(new Rect(0, y, 86, 52), fishIcons[index]);
			}
			if(fishNames.Length > index)
			{
				GUI.Label(new Rect(86, y, 160, 52), fishNames[index]);
			}
			
			GUI.Label(new Rect(246, y, 40, 52), counts[i]);
			GUI.Label(new Rect(280, y, 80, 52), weights[i]);
		}
	}
	
	public Rect getRect()
	{
		return rect;
	}
	
	public void update(Statistic statistic)
	{
		for(int i = 0; i < fishList.Length; i ++)
		{
			counts[i] = statistic.fishCount(fishList[i]);
			weights[i] = statistic.fishWeight(fishList[i]);
		}
		
		if(totalNumber != null)
		{
			totalNumber.text = TOTAL_NUMBER + statistic.countText;
		}
		
		if(totalWeight != null)
		{
			totalWeight.text = TOTAL_WEIGHT + statistic.weightText;
		}
	}
	
	int[] getFishList()
	{
		// Copies the type ids into an int array; ArrayList.ToArray throws if any element cannot be
		// stored as an int.
		System.Collections.ArrayList list = new System.Collections.ArrayList(Fish.types);
				
		return (int[])list.ToArray(typeof(int));
	}
}
