// Plays the game through the host's commands in process, on a prefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	// the HUD's labels on screen
	public const string count = "label 156,0 64x24 ", weight = "label 246,0 64x24 ", lives = "label 310,0 64x24 ",
		depth = "label 196,230 48x32 ", health = "label 196,264 48x32 ", message = "label 320,60 140x80 ";

	public Shell shell;
	public string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	public Play(bool free = true, bool tutorialDone = true)
	{
		Game.isFree = free;
		HUD.msgText = string.Empty;
		start();
		if (tutorialDone)
		{
			Game.tutorialComplete = true;
		}
	}

	// A new run of the application on the same prefs file.
	public void start()
	{
		Game.param = Game.Param.Level;
		Accelerometer.defaultPosition = Vector3.zero;
		shell = new Shell(prefs, 1);
		shell.take();
	}

	public string run(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
		{
			output += shell.run(command);
		}
		return output;
	}

	public void restart()
	{
		run("quit");
		start();
	}

	public string enterLevel(int level)
	{
		return run("tap New Game", "tap Levels", "tap " + level, "tap Start", "wait 5");
	}

	// the text a label shows
	public static string read(string screen, string label)
	{
		int at = screen.IndexOf(label + "\"") + label.Length + 1;
		return screen.Substring(at, screen.IndexOf('"', at) - at);
	}

	public void Dispose()
	{
		Game.isFree = true;
		File.Delete(prefs);
	}
}
