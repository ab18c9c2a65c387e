/*
 * Objective panel that shows a text and a Start button whose label and companions depend on type.
 * The show setter reads type every time it runs, so type must be set before show or showWithText.
 * The Start button hides the panel and reports the current type through onConfirm. Fail and
 * Complete also draw a centred 132 px badge.
 */
using UnityEngine;

public class Objective : MenuElement
{
	public enum Type
	{
		Default,
		BackOnly,
		StartOnly,
		Fail,
		Complete
	}
	
	public delegate void Confirm(Type arg);
	
	public Type
		type;
	
	public GUITextButton
		buttonStart;

	public GUIStyle
		textStyle;
	
	public Texture
		failTexture,
		completeTexture;
	
	public GUITexture
		guiTextLayer;
	
	string
		text;

	Rect
		rect,
		labelRect;
	
	public override bool show
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively(value);
			
			switch(type)
			{
				case Type.Default: buttonStart.text = "Start"; break;
				// Only BackOnly hides the Start button; the Start-only, Fail and Complete types
				// hide the back button instead.
				case Type.BackOnly: buttonStart.show = false; break;
				case Type.StartOnly: buttonBack.show = false; buttonStart.text = "Start"; break;
				case Type.Fail: buttonBack.show = false; buttonStart.text = "Try again"; break;
				case Type.Complete: buttonBack.show = false; buttonStart.text = "Continue"; break;
			}
		}
	}
	
	public event Confirm onConfirm;
	
	void Awake()
	{
		useGUILayout = false;
		// The GUITexture is used only to size and place the text; it is never drawn itself.
		guiTextLayer.enabled = false;
		
		rect = createRect();
		
		// Centred square badge: on a 480x320 screen it starts at (174, 94).
		labelRect = new Rect(Screen.width / 2 - 66, Screen.height / 2 - 66, 132, 132);
	}

	protected override void onStart()
	{
		registerButtons();
	}
	
	void OnGUI()
	{
		GUI.Label(rect, text, textStyle);
		
		switch(type)
		{
			case Type.Fail:
				GUI.DrawTexture(labelRect, failTexture);
				break;
				
			case Type.Complete:
				GUI.DrawTexture(labelRect, completeTexture);
				break;
		}
	}
	
	Rect createRect()
	{
		// A GUITexture's position is its transform position as a fraction of the screen plus its
		// pixel inset, measured from the bottom.
		Rect temp = new Rect(guiTextLayer.pixelInset.x + Screen.width * guiTextLayer.gameObject.transform.position.x, guiTextLayer.pixelInset.y + Screen.height * guiTextLayer.gameObject.transform.position.y, guiTextLayer.pixelInset.width, guiTextLayer.pixelInset.height);
	
		// Flips y to GUI coordinates, which start at the top. On a 480x320 screen, position (0.5,
		// 0.5) with inset (-100, -50, 200, 100) gives (140, 110), and the flip gives y = 320 - 100
		// - 110 = 110.
		temp.y = Screen.height - temp.height - temp.y;
		
		return temp;
	}
	
	void registerButtons()
	{
		buttonStart.onClicked += delegate {
			show = false;
			
			if(onConfirm != null)
			{
				onConfirm(type);
			}
		};
	}
	
	public void showWithText(string arg)
	{
		text = arg;
		show = true;
	}
}
