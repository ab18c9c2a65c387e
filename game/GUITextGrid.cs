/*
 * Spreads each row of strings across the GUITextList columns, one string per column; a row whose
 * length differs from the column count is dropped.
 */
using UnityEngine;

public class GUITextGrid : MonoBehaviour {

	public GUITextList[] cols;
	
	public bool show {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public void addRow(string[] args){
		if(args.Length == cols.Length){
			for(int i = 0; i < cols.Length; i++){
				cols[i].addText(args[i]);
			}
		}
	}
	
	public void clearRows(){
		for(int i = 0; i < cols.Length; i++){			
			cols[i].clear();
		}
	}
}
