/*
 * Base for HUD items: alpha only stores into guiColor, and show toggles the object recursively.
 */
using UnityEngine;

public class HUDElement : MonoBehaviour
{
	protected Color guiColor;
	
	public virtual float alpha
	{
		get { return guiColor.a; }
		set { guiColor.a = value; }
	}
	
	public virtual bool show
	{
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}
}
