/*
 * Draws a cursor that follows the current tilt at half scale around the screen centre, and raises
 * onSet when the Set button is pressed so the owner can store the calibration.
 */
using UnityEngine;

public class Calibration : MenuElement
{
	public Texture
		cursorTexture;
	
	public GUITextButton
		buttonSet;
	
	public GUIStyle
		textStyle;
	
	private Rect
		cursorRect;
	
	private Vector2
		center;
	
	private float
		offset;
	
	private Vector2
		size;
	
	private float
		ratio = 0.5f;
	
	public Vector2 cursorPosition
	{
		set
		{
			// Converts the tilt offset into a GUI rect centred on the texture. On a 480x320 screen
			// with a 32 px cursor, a value of (10, -5) gives x = 240 + 10 - 16 = 234 and y = 160 -
			// 5 - 16 = 139.
			cursorRect = new Rect(center.x + value.x - offset, Screen.height - center.y + value.y - offset, size.x, size.y);    
		}
	}

	void Awake()
	{
		useGUILayout = false;
	}
	
	protected override void onStart()
	{	
		// Size and centre are captured once here, so the cursor's texture and the screen size are
		// fixed after start.
		size = new Vector2(cursorTexture.width, cursorTexture.height);
		center = new Vector2(Screen.width / 2, Screen.height / 2);
		offset = size.x / 2;
		
		cursorPosition = Accelerometer.value;
		
		buttonSet.onClicked += delegate {
			if(onSet != null)
			{
				onSet();
			}
		};
	}
	
	void Update()
	{
		cursorPosition = Accelerometer.value * ratio;
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(64, 0, Screen.width - 128, 64), "Press the \"Set\" button to calibrate the tilt sensor", textStyle);
		GUI.DrawTexture(cursorRect, cursorTexture);
	}
	
	public delegate void Set();
	
	public event Set onSet;
}
