/*
 * Opens the on-screen text keyboard and reports the finished text once through onDone, after which
 * the object destroys itself. The keyboard opens in Start, so defaultText must be set in the same
 * frame as create, as create(string) does.
 */
using UnityEngine;

public class Keyboard : MonoBehaviour
{
	public delegate void Done(string text);
	
	public event Done onDone;
	
	private iPhoneKeyboard
		keyboard;
	
	private string
		inputText = string.Empty;
	
	public string defaultText
	{
		set
		{
			inputText = value;	
		}
	}
	
	public static void fix()
	{
		// Allows the keyboard to rotate only to landscape left.
		iPhoneKeyboard.autorotateToPortrait           = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeRight     = false;
        iPhoneKeyboard.autorotateToLandscapeLeft      = true;
	}
		
	public static Keyboard create()
	{
		GameObject go = new GameObject(typeof(Keyboard).ToString());
		
		return go.AddComponent(typeof(Keyboard)) as Keyboard;
	}
	
	public static Keyboard create(string arg)
	{
		Keyboard keyboard = create();
		
		keyboard.defaultText = arg;
		
		return keyboard;
	}
	
	private void Start()
	{
		keyboard = iPhoneKeyboard.Open(inputText, iPhoneKeyboardType.Default);
	}
	
	private void Update()
	{
		// Polled each frame; the object is destroyed right after reporting, so onDone fires at
		// most once.
		if(keyboard != null && keyboard.done)
		{
			if(onDone != null)
			{
				onDone(keyboard.text);
			}
			
			Destroy(gameObject);
		}
	}
}
