/*
 * Walks a new player through steering, firing and boosting, in that order. Each step sets a hint
 * and makes the next HUD button blink, and only the expected action advances it. Steering is
 * polled on each physics step from Player.current, while fire and boost come from button events.
 * finish removes those button handlers before it marks the tutorial complete, raises onFinished
 * and destroys its own object.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	enum Step
	{
		Steer,
		Fire,
		Boost,
		Done
	}
	
	public delegate void Finished();
	
	public event Finished onFinished;
	
	readonly static string
		JOYSTICK_HINT = "Hold the joystick to swim and turn.",
		TILT_HINT = "Tilt the phone to swim and turn.",
		FIRE_HINT = "Press Fire to shoot the fish in front of you.",
		BOOST_HINT = "Press Boost to swim faster for a while.";
	
	Step step;
	
	public static Tutorial create()
	{
		// The tutorial lives on its own GameObject, so destroying that object in finish removes
		// the whole tutorial.
		GameObject go = new GameObject(typeof(Tutorial).ToString());
		
		return go.AddComponent(typeof(Tutorial)) as Tutorial;
	}
	
	void Start()
	{
		HUD.buttonFire.onClicked += onFire;
		HUD.buttonBoost.onClicked += onBoost;
		
		showStep(Step.Steer);
	}
	
	void FixedUpdate()
	{
		if(step == Step.Steer && Player.current.steering)
		{
			showStep(Step.Fire);
		}
	}
	
	void onFire()
	{
		if(step == Step.Fire)
		{
			showStep(Step.Boost);
		}
	}
	
	void onBoost()
	{
		if(step == Step.Boost)
		{
			showStep(Step.Done);
		}
	}
	
	void showStep(Step arg)
	{
		step = arg;
		
		HUD.buttonFire.blinking = step == Step.Fire;
		HUD.buttonBoost.blinking = step == Step.Boost;
		
		switch(step)
		{
			case Step.Steer:
				HUD.msgText = Options.controlType == Options.ControlType.Tilt ? TILT_HINT : JOYSTICK_HINT;
				break;
			case Step.Fire:
				HUD.msgText = FIRE_HINT;
				break;
			case Step.Boost:
				HUD.msgText = BOOST_HINT;
				break;
			case Step.Done:
				finish();
				break;
		}
	}
	
	void finish()
	{
		HUD.buttonFire.onClicked -= onFire;
		HUD.buttonBoost.onClicked -= onBoost;
		
		Game.tutorialComplete = true;
		HUD.msgText = string.Empty;
		
		if(onFinished != null)
		{
			onFinished();
		}
		
		Destroy(gameObject);
	}
}
