/*
 * Holds the game's global state and scene switching. Each start method records a mode in the
 * static param, plus a level index or a result where needed, and then loads a scene. Static fields
 * outlive Application.LoadLevel, so the new scene can read them. Level progress, tutorial
 * completion and the bonus state persist in PlayerPrefs, and pause drives the global time scale.
 */
using UnityEngine;

public class Game
{
	public enum Scene
	{
		MainMenu,
		Sea
	}
	
	public enum Param
	{
		Level,
		Freestyle,
		Resume,
		Tutorial,
		Highscores
	}
	
	public enum Bonus
	{
		Unavailable,
		Activated,
		Declined
	}
	
	public static bool isFree = true;
	
	public static readonly string
		ProVersionURL = "http://www.drasanixapps.example/p/pro.html",
		MoreGameURL = "http://www.drasanixapps.example/p/applications.html";
	
	/// <summary>
	/// maxLevel is the number of objective texts, so valid level indices run from 0 to maxLevel -
	/// 1.
	/// </summary>
	public static readonly int
		maxLevel = Objectives.texts.Length,
		maxFreeLevel = 10;
	
	public static Param param;
	public static int levelIndex;
	public static Statistic.Result playerResult;
	
	const string
		ACCESSIBLE_LEVEL = "AccessibleLevel",
		TUTORIAL_COMPLETE = "TutorialComplete",
		BONUS = "Bonus";
	
	public static int scene
	{
		get { return Application.loadedLevel; }
	}
	
	public static int accessibleLevel
	{
		get { return PlayerPrefs.GetInt(ACCESSIBLE_LEVEL, 0); }
	}
	
	public static bool tutorialComplete
	{
		get { return PlayerPrefs.GetInt(TUTORIAL_COMPLETE, 0) == 1; }
		set { PlayerPrefs.SetInt(TUTORIAL_COMPLETE, value ? 1 : 0); }
	}
	
	public static Bonus bonus
	{
		get { return (Bonus)PlayerPrefs.GetInt(BONUS, (int)Bonus.Unavailable); }
		set { PlayerPrefs.SetInt(BONUS, (int)value); }
	}
	
	public static bool pause
	{
		get { return Time.timeScale == 0; }
		set
		{
			Time.timeScale = value ? 0 : 1;
			AmbientSound.pause = value;
		}
	}
	
	/// <summary>
	/// Unlocks the next level only when it is beyond the stored one and it exists. With 5 stored,
	/// finishing index 5 stores 6 and finishing index 2 changes nothing. Finishing the last index
	/// (maxLevel - 1) stores nothing.
	/// </summary>
	public static void levelComplete(int index)
	{
		if(index + 1 > accessibleLevel && index + 1 < maxLevel)
		{
			PlayerPrefs.SetInt(ACCESSIBLE_LEVEL, index + 1);
		}
	}
	
	public static void mainMenu()
	{
		param = Param.Resume;
		load(Scene.MainMenu);
	}
	
	public static void startLevel(int index)
	{
		param = Param.Level;
		levelIndex = index;
		load(Scene.Sea);
	}
	
	public static void startFreestyle()
	{
		param = Param.Freestyle;
		load(Scene.Sea);
	}
	
	public static void startTutorial()
	{
		param = Param.Tutorial;
		load(Scene.Sea);
	}
	
	public static void resume(Scene scene)
	{
		param = Param.Resume;
		load(scene);
	}
	
	public static void highscores(Statistic.Result result)
	{
		param = Param.Highscores;
		playerResult = result;
		load(Scene.MainMenu);
	}
	
	static void load(Scene scene)
	{
		// Time scale is global and survives the scene change, so it is reset here; otherwise a
		// scene left while paused would start frozen.
		Time.timeScale = 1;
		Application.LoadLevel((int)scene);
	}
}
