using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the example does (no objects, empty PlayerPrefs, FirstScene
/// loaded, on to the main menu) and drives it with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Host.Reset();
		Host.Log = log.Add;
		Commands.Out = log.Add;
		Scenes.Register();
		Host.Start("FirstScene");
		Host.Run(0.2f);
	}

	public void Dispose()
	{
		Assert.Empty(Host.Errors);
	}

	protected static Controller Game { get { return Controller.SharedController(); } }

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Do(line);
	}

	/// <summary>Main menu to a free-play round of that scene, past the loading group and the camera's turn.</summary>
	protected static void Play(int scene = 1, int dino = 1)
	{
		Do("tap PlayButton", "tap Dino" + dino + "Button", "tap Scene" + scene + "Button", "wait 3.5");
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

	protected static GoatController Player { get { return GoatController.SharedController(); } }

	protected static SoundManager Sounds { get { return SoundManager.SharedController(); } }

	protected static string WindowText()
	{
		GameObject window = GameObject.FindWithTag("Window");
		return window == null ? null : window.GetComponent<Window>().messageLabel.text;
	}

	protected bool Logged(string text) { return log.Exists(l => l.Contains(text)); }
}
