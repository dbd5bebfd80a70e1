// Plays the game in a console: registers the scenes and resources with the engine stand-in, loads
// FirstScene (whose own script moves on to the main menu) and plays from commands read on standard
// input, one a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--prefs");
		string prefs = at >= 0 && at + 1 < args.Length ? args[at + 1] : Path.Combine(Path.GetTempPath(), "dino-example-prefs.txt");
		if (at < 0 && File.Exists(prefs))
			File.Delete(prefs);
		PlayerPrefs.UseFile(prefs);
		at = Array.IndexOf(args, "--platform");
		if (at >= 0 && at + 1 < args.Length)
			Host.SetPlatform((RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[at + 1], true));
		Scenes.Register();
		Host.Start("FirstScene");
		Host.Run(0.5f);
		Console.WriteLine("-> " + Application.loadedLevelName);
		Console.WriteLine(Commands.Help);
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			if (!Commands.Do(line))
				break;
		}
	}
}
