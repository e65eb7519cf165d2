// The one short example of the host's part: starts the game at its splash scene, runs the engine
// stand-in until the main menu is up, and prints the texts that the menu shows.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Scenes.Setup (Path.Combine (Path.GetTempPath (), "game-playerprefs.txt"));
		Host.Load ("SplashScreen");
		while (Application.loadedLevelName != "MainMenu") Host.Frame ();
		Host.Seconds (1f);
		Console.WriteLine ("Scene: " + Application.loadedLevelName);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ())
			if (text.gameObject.activeInHierarchy && text.enabled) Console.WriteLine (text.name + ": " + text.text);
	}
}
