/*
 * A single HUD instance, reached through static members. Awake registers it and creates a fresh
 * Statistic. Other code sets depth, health, msgText and air, reads the joystick and buttons, and
 * adds HUDElement items. fadeIn or fadeOut moves alpha one step per fixed update until it reaches
 * its bound, and OnGUI draws the labels while alpha is above zero.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour
{
	private enum Effect
	{
		None,
		FadeOut,
		FadeIn,
	}
	
	private static bool isShowJoystick = true;
	
	public GUIJoystick guiJoystick;
	public GUIButton guiButtonFire;
	public GUIButton guiButtonBoost;
	public GUIButton guiButtonBack;
	public AirBar guiAirBar;
	public GUITexture mask;
	public GUITexture clock;
	public GUIStyle statisticStyle;
	public GUIStyle depthStyle;
	public GUIStyle healthStyle;
	public GUIStyle msgStyle;
	
	public static bool show
	{
		// Uses hud without a null check, so the HUD must have woken before show is touched.
		get { return hud.gameObject.active; }
		set
		{
			hud.gameObject.SetActiveRecursively(value);
			// Set after the recursive activation, which would otherwise turn the joystick on even
			// when showJoystick is false.
			hud.guiJoystick.show = value && isShowJoystick;
			if (hud.hudElements != null)
			{
				foreach(HUDElement element in hud.hudElements)
				{
					element.show = value;
				}
			}
		}
	}
	
	public static bool showJoystick
	{
		get { return isShowJoystick; }
		set { isShowJoystick = hud.guiJoystick.show = value; }
	}
	
	public static float air
	{
		set { if (hud != null) hud.guiAirBar.ratio = value; }
	}
	
	public static Statistic statistic;
	
	public static int depth;
	public static int health;
	public static string msgText;
	
	public static GUIJoystick joystick
	{
		get { return hud != null ? hud.guiJoystick : null; }
	}

	public static GUIButton buttonFire
	{
		get { return hud != null ? hud.guiButtonFire : null; }
	}

	public static GUIButton buttonBoost
	{
		get { return hud != null ? hud.guiButtonBoost : null; }
	}
	
	public static GUIButton buttonBack
	{
		get { return hud != null ? hud.guiButtonBack : null; }
	}
	
	public float alpha
	{
		// Kept at half the label alpha, so an alpha of 0.5 gives the labels and HUD elements full
		// opacity of 1.0.
		get { return guiColor.a/2; }
		set
		{
			guiJoystick.alpha = value;
			guiButtonBoost.alpha = value;
			guiButtonFire.alpha = value;
			guiAirBar.alpha = value;
			guiButtonBack.alpha = value;
			maskAlpha = value;
			clockAlpha = value;
			guiColor.a = value*2;
			if (hudElements != null)
			{
				foreach(HUDElement element in hudElements)
				{
					element.alpha = value*2;
				}
			}
		}
	}
	
	private static Effect effect;
	private static float fadeRate;
	
	private HUDElement[] hudElements;
	
	private static HUD hud;
	
	private static int fishCount;
	private static float fishWeight;
	private static int playerLives;
	
	private Rect countRect;
	private Rect weightRect;
	private Rect livesRect;
	private Rect depthRect;
	private Rect healthRect;
	private Rect msgRect;
	
	private float maskAlpha
	{
		set
		{
			Color color = mask.color;
			color.a = value;
			mask.color = color;
		}
	}
	
	private float clockAlpha
	{
		set
		{
			Color color = clock.color;
			color.a = value;
			clock.color = color;
		}
	}
	
	private string depthText
	{
		get { return depth.ToString(); }
	}
	
	private string healthText
	{
		get { return health.ToString(); }
	}
	
	private Color guiColor;

	private void Awake()
	{
		// Turns off the GUILayout pass, since OnGUI only uses fixed Rects.
		useGUILayout = false;
		hud = this;
		statistic = new Statistic();
		guiColor = GUI.color;
		effect = Effect.None;
	}

	private void Start()
	{
		initRects();
		swipeControl(Options.swipe);
	}
	
	private void FixedUpdate()
	{
		switch(effect)
		{
			case Effect.FadeOut:
				if (alpha > 0.0f)
				{
					// Fades by Time.deltaTime*fadeRate per step, clamped at 0; the effect clears
					// on the next step once alpha is 0.
					float result = alpha - Time.deltaTime*fadeRate;
					if (result < 0.0f)
						result = 0.0f;
					alpha = result;
				}
				else
				{
					effect = Effect.None;
				}
				break;
			case Effect.FadeIn:
				if (alpha < 0.5f)
				{
					// Fading in stops at 0.5, which is full opacity for the labels.
					float result = alpha + Time.deltaTime*fadeRate;
					if (result > 0.5f)
						result = 0.5f;
					alpha = result;
				}
				else
				{
					effect = Effect.None;
				}
				break;
		}
	}
	
	private void OnGUI()
	{
		// Skipped entirely while faded out; GUI.color carries guiColor, so the labels follow the
		// fade.
		if (alpha > 0.0f)
		{
			GUI.color = guiColor;
			GUI.Label(countRect, statistic.countText, statisticStyle);
			GUI.Label(weightRect, statistic.weightText, statisticStyle);
			GUI.Label(livesRect, statistic.livesText, statisticStyle);
			GUI.Label(depthRect, depthText, depthStyle);
			GUI.Label(healthRect, healthText, healthStyle);
			if (msgText != null && msgText.Length > 0)
			{
				GUI.Label(msgRect, msgText, msgStyle);
			}
		}
	}
	
	public static void addElement(HUDElement arg)
	{
		if (hud != null)
		{
			hud.add(arg);
		}
	}
	
	public static void removeElement(HUDElement arg)
	{
		if (hud != null)
		{
			hud.remove(arg);
		}
	}
	
	public static void fadeOut(float arg)
	{
		// The rate is 1/arg per second, so arg 2 takes 1 s to go from 0.5 to 0; arg 0 gives an
		// infinite rate and a fade in a single step.
		fadeRate = 1.0f/arg;
		effect = Effect.FadeOut;
	}
	
	public static void fadeIn(float arg)
	{
		fadeRate = 1.0f/arg;
		effect = Effect.FadeIn;
	}
	
	public void add(HUDElement arg)
	{
		// Rebuilds the array with the new item appended; the same element may be added twice.
		ArrayList elements = (hudElements != null) ? new ArrayList(hudElements) : new ArrayList();
		elements.Add(arg);
		hudElements = (HUDElement[])elements.ToArray(typeof(HUDElement));
	}
	
	public void remove(HUDElement arg)
	{
		ArrayList elements = (hudElements != null) ? new ArrayList(hudElements) : new ArrayList();
		// Removes only the first match; an element that is not present leaves the array unchanged.
		elements.Remove(arg);
		hudElements = (HUDElement[])elements.ToArray(typeof(HUDElement));
	}
	
	private void initRects()
	{
		// Three statistic labels sit in a row along the top, scaled to the screen: on a 960-wide
		// screen, count starts at 312 and each label is 128 wide. Depth and health use fixed pixel
		// boxes near the bottom centre.
		countRect = new Rect(Screen.width / 2 - Screen.width * 0.175f, 0.0f,
	                          Screen.width*0.1333f, Screen.height*0.075f);
		weightRect = new Rect(Screen.width / 2 + Screen.width * 0.0125f, 0.0f,
	                          Screen.width*0.1333f, Screen.height*0.075f);
		livesRect = new Rect(Screen.width / 2 + Screen.width * 0.145f, 0.0f,
	                          Screen.width*0.1333f, Screen.height*0.075f);
		depthRect = new Rect(Screen.width / 2 - 44, Screen.height - 90,
	                         48, 32);
		healthRect = new Rect(Screen.width / 2 - 44, Screen.height - 56,
	                         48, 32);
		msgRect = new Rect(Screen.width/2 + Screen.width*0.1666f, Screen.height*0.1875f,
	                       140, 80);
	}
	
	private void swipeControl(Options.Swipe arg)
	{
		// Right keeps the layout as built; Left calls swipeByHorizontal on the fire and boost
		// buttons and the joystick.
		switch(arg)
		{
			case Options.Swipe.Right:
				break;
			case Options.Swipe.Left:
				guiButtonFire.swipeByHorizontal();
				guiButtonBoost.swipeByHorizontal();
				guiJoystick.swipeByHorizontal();
				break;
		}
	}
}
