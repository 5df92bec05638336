// Plays the game as a player would, through the example's scenes and commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static StringWriter output;

	// a fresh start: the scripts' statics as at launch, these prefs, the menu loaded
	public static void Fresh(params (string key, int value)[] prefs)
	{
		foreach (Type type in typeof(MainMenu).Assembly.GetTypes())
			if (type.TypeInitializer != null)
				type.TypeInitializer.Invoke(null, null);
		Time.time = 0;
		Time.timeScale = 1;
		PlayerPrefs.Open(null);
		foreach ((string key, int value) in prefs)
			PlayerPrefs.SetInt(key, value);
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start();
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Panel(string manager)
	{
		return Find<UIPanelManager>(manager).current;
	}
}
