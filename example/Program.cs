// The start: registers the scenes and resources with the engine stand-in, loads FirstScene (whose own
// script moves on to the main menu) and plays from commands read on standard input, one a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = args.Length > 1 && args[0] == "--prefs" ? args[1] : Path.Combine(Path.GetTempPath(), "dino-example-prefs.txt");
		if (args.Length <= 1 && File.Exists(prefs))
			File.Delete(prefs);
		PlayerPrefs.UseFile(prefs);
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
