/*
 * Wraps a GUIText so its text, material colour and whole-hierarchy visibility can be set; Awake
 * applies the inspector colour. getRect returns an empty area and setEvent handles nothing.
 */
using UnityEngine;

public class GUITextExt : MonoBehaviour{
	
	public Color color;
	
	private GUIText guiTextExt;
	
	public bool show {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public Color textColor {
		set {
			guiTextExt.material.color = value;
		}
	}
	
	public string text {
		set {
			guiTextExt.text = value;
		}
	}
	
	void Awake () {
		guiTextExt = guiText;
		guiTextExt.material.color = color;
	}
	
	public Rect getRect(){
		return new Rect();
	}

	public bool setEvent (int fingerId, TouchPhase phase, Vector2 position, Vector2 delta){
		return false;
	}
}
