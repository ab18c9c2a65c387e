/*
 * Draws a titled column of labels over the area of its hidden GUITexture, with rows appended by
 * addText and each row's rect fixed when it is added.
 */
using UnityEngine;
using System.Collections;

public class GUITextList : MonoBehaviour {

	public string title;
	public GUIStyle titleStyle;
	public GUIStyle textStyle;
	public float height;
	public float titleOffset;

	private string[] texts;
	
	private Rect titleRect;
	private Rect[] textsRect;
	private Rect rect;
	
	private int rowsCount {
		get {
			return (texts != null) ? texts.Length : 0;
		}
	}
	
	void Awake(){
		useGUILayout = false;
		
		guiTexture.enabled = false;
		
		rect = createRect();
		// The title occupies height + titleOffset, so the rows start directly beneath it.
		titleRect = new Rect(rect.x, rect.y, rect.width, height + titleOffset);
	}
	
	void OnGUI (){
		GUI.Label(titleRect, title, titleStyle);
		
		for(int i = 0; i < rowsCount; i++)
		{
			GUI.Label(textsRect[i], texts[i], textStyle);
		}
	}
	
	public void addText(string arg){
		// Both arrays are rebuilt through ArrayList copies, so each call copies every existing
		// row.
		ArrayList list = ((texts != null) ? new ArrayList(texts) : new ArrayList());
		list.Add(arg);
		texts = (string[])list.ToArray(typeof(string));
		
		list = ((textsRect != null) ? new ArrayList(textsRect) : new ArrayList());
		// rowsCount already includes the new text, so row n starts at y + n*height + titleOffset.
		// With height 20 and offset 10, the first row sits at y + 30.
		list.Add(new Rect(rect.x, rect.y + rowsCount * height + titleOffset, rect.width, height));
		
		textsRect = (Rect[])list.ToArray(typeof(Rect));
	}
	
	/// <summary>
	/// Empty arrays keep rowsCount at zero and leave OnGUI drawing just the title.
	/// </summary>
	public void clear(){
		texts = new string[0];
		textsRect= new Rect[0];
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
