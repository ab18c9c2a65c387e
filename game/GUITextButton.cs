/*
 * Adds a GUIText label to GUIButton whose text and colour can be set; onStart applies btTextColor
 * to the label's material.
 */
using UnityEngine;

public class GUITextButton : GUIButton{
	
	public GUIText btText;
	public Color btTextColor;
	
	public string text {
		set {
			btText.text = value;
		}
	}
	
	public Color textColor {
		set {
			btText.material.color = value;
		}
	}
	
	protected override void onStart(){
		btText.material.color = btTextColor;
	}
	
	/// <summary>
	/// Disabling puts the label 2 below the button texture's local z and shows noActiveTexture if
	/// one is set. Enabling puts it 2 above and shows the highlight or default texture.
	/// </summary>
	protected override void setDisable (bool value){
		if(value){
			btText.transform.position = new Vector3(
				btText.transform.position.x, 
				btText.transform.position.y, 
				btTexture.transform.localPosition.z - 2);
			if(noActiveTexture != null)
				btTexture.texture = noActiveTexture;
		}else{
			btText.transform.position = new Vector3(
				btText.transform.position.x, 
				btText.transform.position.y, 
				btTexture.transform.localPosition.z + 2);
			btTexture.texture = (isHighlighting && highlightingTexture != null) ? highlightingTexture : defaultTexture;
		}
	}
}
