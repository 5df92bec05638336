// Plays the game as a player would, through the example's scenes and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static StringWriter output;
	// the scripts' statics as they are at launch, before any scene ran
	static Dictionary<FieldInfo, object> launch;

	// a first start with these prefs
	public static void Fresh(params (string key, int value)[] prefs)
	{
		PlayerPrefs.Open(null);
		foreach ((string key, int value) in prefs)
			PlayerPrefs.SetInt(key, value);
		Restart();
	}

	// a new start on the saved prefs: the scripts' statics as at launch, the menu loaded
	public static void Restart()
	{
		if (launch == null)
			launch = typeof(MainMenu).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).ToDictionary(f => f, f => f.GetValue(null));
		foreach (KeyValuePair<FieldInfo, object> field in launch)
			field.Key.SetValue(null, field.Value);
		Time.time = 0;
		Time.timeScale = 1;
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
