/*
 * Raises onBackClicked on each release of the Escape key, which Unity also reports for the Android
 * back button. Every call to init adds a new listener object.
 */
using UnityEngine;

public class HardwareButtons : MonoBehaviour
{
	public static HardwareButtons init()
	{
		GameObject go = new GameObject(typeof(HardwareButtons).ToString());
		
		return go.AddComponent(typeof(HardwareButtons)) as HardwareButtons;
	}
	
	public delegate void BackClicked();
	
	public event BackClicked onBackClicked;
	
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(onBackClicked != null)
			{
				onBackClicked();
			}
		}
	}
}
