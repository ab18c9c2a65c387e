/*
 * Reads and stores the player's settings in PlayerPrefs. Static getters let any scene read a
 * choice, and onStart binds each selection grid to its key, so the grid opens on the stored value
 * and writes back every change. The menu hides itself while the calibration panel is open and
 * saves the accelerometer rest position that panel sets. Awake loads that position back on the
 * next run.
 */
using UnityEngine;

public class Options : MenuElement
{
	public enum Swipe
	{
		Right,
		Left
	}
	
	public enum Difficulty
	{
		Easy,
		Normal,
		Hard
	}
	
	public enum ControlType
	{
		Joystick,
		Tilt
	}
	
	public GUISelectionGrid
		guiTabs;
	
	public GameTab
		gameTab;
	
	public ControlTab
		controlTab;
	
	public Calibration
		calibration;
	
	/// <summary>
	/// Breath duration choices in seconds. The stored value is an index into this array, so it must
	/// stay between 0 and 2; the default of 1 gives 60.
	/// </summary>
	static readonly float[]
		breathDurations = { 30, 60, 90 };
	
	const string
		BREATH_DURATION = "BreathDuration",
		DIFFICULTY = "Difficulty",
		VIBRATION = "Vibration",
		CONTROL_TYPE = "ControlType",
		SWIPE = "Swipe",
		DEFAULT_POSITION_X = "DefaultPositionX",
		DEFAULT_POSITION_Y = "DefaultPositionY",
		DEFAULT_POSITION_Z = "DefaultPositionZ";
	
	public static Swipe swipe
	{
		get { return (Swipe)PlayerPrefs.GetInt(SWIPE, (int)Swipe.Right); }
	}
	
	public static Difficulty difficulty
	{
		get { return (Difficulty)PlayerPrefs.GetInt(DIFFICULTY, (int)Difficulty.Normal); }
	}
	
	public static float breathDuration
	{
		get { return breathDurations[PlayerPrefs.GetInt(BREATH_DURATION, 1)]; }
	}
	
	public static bool vibration
	{
		// A stored 0, which is also the default, reads as true.
		get { return PlayerPrefs.GetInt(VIBRATION, 0) == 0; }
	}
	
	public static ControlType controlType
	{
		get { return (ControlType)PlayerPrefs.GetInt(CONTROL_TYPE, (int)ControlType.Joystick); }
	}
	
	public override bool show
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			// Only the tab matching the selected grid index stays visible, and hiding the menu
			// hides both tabs.
			gameObject.SetActiveRecursively(value);
			
			gameTab.show = value && guiTabs.index == 0;
			controlTab.show = value && guiTabs.index == 1;
		}
	}
	
	void Awake()
	{
		// Only the X key is checked, because onSet always writes the three keys together.
		if(PlayerPrefs.HasKey(DEFAULT_POSITION_X))
		{
			Accelerometer.defaultPosition = new Vector3(PlayerPrefs.GetFloat(DEFAULT_POSITION_X),
			                                            PlayerPrefs.GetFloat(DEFAULT_POSITION_Y),
			                                            PlayerPrefs.GetFloat(DEFAULT_POSITION_Z));
		}
	}
	
	protected override void onStart()
	{
		keepChoice(gameTab.guiBreathDuration, BREATH_DURATION, 1);
		keepChoice(gameTab.guiDifficulty, DIFFICULTY, (int)Difficulty.Normal);
		keepChoice(gameTab.guiVibration, VIBRATION, 0);
		keepChoice(controlTab.guiControlType, CONTROL_TYPE, (int)ControlType.Joystick);
		keepChoice(controlTab.guiSwipe, SWIPE, (int)Swipe.Right);
		
		guiTabs.onSelected += delegate(int index) {
			show = true;
		};
		
		controlTab.guiButtonCalibrate.onClicked += delegate {
			show = false;
			calibration.show = true;
		};
		
		// Takes the new rest position from the accelerometer and stores its three parts so that
		// Awake can restore them.
		calibration.onSet += delegate {
			Vector3 position = Accelerometer.updateDefaultPosition();
			
			PlayerPrefs.SetFloat(DEFAULT_POSITION_X, position.x);
			PlayerPrefs.SetFloat(DEFAULT_POSITION_Y, position.y);
			PlayerPrefs.SetFloat(DEFAULT_POSITION_Z, position.z);
			
			calibration.show = false;
			show = true;
		};
		
		calibration.onClosed += delegate {
			show = true;
		};
	}
	
	void keepChoice(GUISelectionGrid grid, string key, int defaultIndex)
	{
		grid.index = PlayerPrefs.GetInt(key, defaultIndex);
		
		grid.onSelected += delegate(int index) {
			PlayerPrefs.SetInt(key, index);
		};
	}
}
