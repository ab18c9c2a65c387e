// Plays the game through the host's commands in process, on a prefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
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

	public void Dispose()
	{
		Game.isFree = true;
		File.Delete(prefs);
	}
}
