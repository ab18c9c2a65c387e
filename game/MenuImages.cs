/*
 * Holds the menu logo and background textures behind static setters that reach the instance
 * registered in Awake. When no instance exists, the setters do nothing.
 */
using UnityEngine;

public class MenuImages : MonoBehaviour
{
	public GUITexture
		logoSF,
		menuBG;
	
	static MenuImages
		menuImages;
	
	public static bool logo
	{
		set
		{
			if(menuImages != null)
			{
				menuImages.logoSF.enabled = value;
			}
		}
	}
	
	public static bool bg
	{
		set
		{
			if(menuImages != null)
			{
				menuImages.menuBG.enabled = value;
			}
		}
	}
	
	void Awake()
	{
		menuImages = this;
	}
}
