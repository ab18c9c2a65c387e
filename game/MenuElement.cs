/*
 * Base class for menu panels with a back button and an onClosed event. Start sets the initial
 * visibility from hideOnStart, wires the back button to hide the panel and raise onClosed, and
 * then calls the onStart hook. Subclasses override onStart rather than Start, and buttonBack must
 * be assigned.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour
{
	public delegate void Closed();
	
	public GUIButton
		buttonBack;
	
	public bool
		hideOnStart;
	
	public event Closed onClosed;
	
	public virtual bool show
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively(value);
		}
	}	

	void Start()
	{
		show = !hideOnStart;
		
		registerButtonBack();
		
		onStart();
	}

	protected virtual void onStart()
	{
		
	}
	
	protected virtual void registerButtonBack()
	{
		buttonBack.onClicked += delegate {
			show = false;
			
			if(onClosed != null)
			{
				onClosed();
			}
		};
	}
}
