/*
 * Holds control-option widgets; show reads the object's active flag and sets it recursively on all
 * children.
 */
using UnityEngine;

public class ControlTab : MonoBehaviour
{
	public GUISelectionGrid guiControlType;
	public GUISelectionGrid guiSwipe;
	public GUITextButton guiButtonCalibrate;
	
	public virtual bool show
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
}
