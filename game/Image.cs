/*
 * Resizes the attached GUITexture once at Start according to the chosen scale mode. Modes without
 * a case here leave the inset unchanged.
 */
using UnityEngine;

public class Image : MonoBehaviour
{
	public enum Scale
	{
		None,
		Fullscreen,
		FillWidth,
		FillHeight
	}
	
	public Scale scale = Scale.None;
	
	void Start()
	{
		switch(scale)
		{
			case Scale.Fullscreen:
				guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
				break;

			case Scale.FillWidth:
				// Spans the full screen width with x at minus half the width, so the texture is
				// centred on the transform's position.
				guiTexture.pixelInset = new Rect(-Screen.width / 2, guiTexture.pixelInset.y, Screen.width, guiTexture.pixelInset.height);
				break;
		}
	}
}
