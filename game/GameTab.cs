/*
 * Holds game-option widgets and shows or hides its object and every child together through show.
 */
using UnityEngine;

public class GameTab : MonoBehaviour
{
	public GUISelectionGrid guiBreathDuration;
	public GUISelectionGrid guiDifficulty;
	public GUISelectionGrid guiVibration;
	
	public virtual bool show
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
}
