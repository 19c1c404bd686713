/*
 * The one game world the tests share: booted once through the example (its scenes, prefabs and
 * commands), brought back to a new player's state at the intro before each test. The game keeps
 * static state, so tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World {
	static bool booted;

	/// <summary>Runs example commands, one a line, and returns what they printed.</summary>
	public static string Do(string commands) {
		TextWriter was = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach (string line in commands.Split('\n')) {
				string[] a = Example.Program.Words(line);
				if (a.Length > 0) Example.Program.Run(a);
			}
		} finally { Console.SetOut(was); }
		return output.ToString();
	}

	/// <summary>A new player at the intro, out of any flight, pause or back screen, with nothing recorded.</summary>
	public static void Start() {
		if (!booted) {
			booted = true;
			PlayerPrefs.filePath = null;
			PlayerPrefs.DeleteAll();
			Example.Program.Boot();
			Do("frames 40");
		}
		if (Persistent.inBackScreen) Persistent.hideBackScreen();
		PlayerPrefs.DeleteAll();
		UpgradeManager.resetEverything();
		LevelManager.hasFinishedTutorial = false;
		Moo_PauseMenu.inPauseMenu = false;
		Persistent.undoHintPause();
		Time.timeScale = 1;
		MooManager.clearEverything();
		Moo_Intro.show();
		Do("frames 40");
		Host.TakeRecords();
	}
}
