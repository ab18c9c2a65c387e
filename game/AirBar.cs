/*
 * Swaps the GUITexture's image by ratio thresholds and lets callers set its alpha.
 */
using UnityEngine;

public class AirBar : MonoBehaviour
{
	public Texture[] textures;
	
	public float alpha
	{
		set
		{
			Color oldColor = barTexture.color;
			oldColor.a = value;
			barTexture.color = oldColor;
		}
	}
	
	public float ratio
	{
		set
		{
			// For example, 60 gives index 1, 10 gives 3 and anything below 5 gives 4, so textures
			// needs five entries.
			int index = 0;
			if (value < 75.0f)
				index++;
			if (value < 50.0f)
				index++;
			if (value < 25.0f)
				index++;
			if (value < 5.0f)
				index++;
			barTexture.texture = textures[index];
		}
	}

	private GUITexture barTexture;

	private void Awake()
	{
		barTexture = gameObject.guiTexture;
	}
}
