// The host program: Host.exe [--prefs FILE] [--seed N], then one command a line on standard input.
// The end of the input closes the application as quit does.
using System;

public class Program
{
	static void Main(string[] args)
	{
		string prefs = "prefs.txt";
		int seed = 1;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs")
			{
				prefs = args[i + 1];
			}
			else if (args[i] == "--seed")
			{
				seed = int.Parse(args[i + 1]);
			}
			else
			{
				Console.WriteLine("usage: Host.exe [--prefs FILE] [--seed N]");
				return;
			}
		}
		Shell shell = new Shell(prefs, seed);
		Console.Write(shell.take());
		string line;
		while (!shell.finished && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			Console.Write(shell.run(line));
		}
		if (!shell.finished)
		{
			Console.Write(shell.run("quit"));
		}
	}
}
