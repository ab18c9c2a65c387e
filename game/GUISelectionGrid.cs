/*
 * Draws a single-row GUI.SelectionGrid over its hidden GUITexture's area, with one column per
 * value, and tracks the chosen index. A click that changes the selection stores the new index, and
 * when a listener exists it plays a click sound and raises onSelected. Setting index only moves
 * the highlight.
 */
using UnityEngine;

public class GUISelectionGrid : MonoBehaviour {

	public delegate void Selected (int index);
	
	public event Selected onSelected = null;
	
	public string[] values;
	public GUIStyle controlStyle;
	
	private int selectedIndex;
	private Rect rect;
	
	public int index {
		get {
			return selectedIndex;
		}
		set {
			selectedIndex = value;
		}
	}
	
	void Awake(){
		useGUILayout = false;
		rect = createRect();
		
		guiTexture.enabled = false;
	}
	
	void OnGUI (){
		int index = GUI.SelectionGrid(rect, selectedIndex, values, values.Length, controlStyle);  
		if(index != selectedIndex){
			selectedIndex = index;
			if(onSelected != null){
				SoundManager.playOnce(SoundManager.Clip.Click);
				onSelected(selectedIndex);
			}
		}
	}
	
	private Rect createRect(){
		Rect r = new Rect(
			guiTexture.pixelInset.x + Screen.width * gameObject.transform.position.x, 
			guiTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
			guiTexture.pixelInset.width, 
			guiTexture.pixelInset.height);
		
		r.y = Screen.height - r.height - r.y;
		return r;
	}
}
