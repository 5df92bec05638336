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

	// story level n open and loaded, not opted in to the leaderboard unless the prefs say so
	public static void Level(int n, params (string key, int value)[] prefs)
	{
		Fresh(new[] { ("Locked Level", Math.Max(n + 1, 2)), ("of", 2) }.Concat(prefs).ToArray());
		Program.Tap("Level" + n);
		Program.Run(1);
	}

	// runs frames until done, a minute at most
	public static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 1800 && !done(); i++)
			Program.Run(1);
	}

	// runs until the level's end or complete panel comes
	public static string RunToPanel()
	{
		RunUntil(() => Panel("GUI_Ingame") != null && Panel("GUI_Ingame") != "PanelIngame");
		return Panel("GUI_Ingame");
	}

	// the player's animation playing, and how far
	public static string Playing(string part = "Player")
	{
		AnimationState state = GameObject.Find(part).animation.Cast<AnimationState>().FirstOrDefault(s => s.enabled);
		return state == null ? "none" : state.name;
	}

	// puts the player that many meters into the level
	public static void Move(float meters)
	{
		GameObject.Find("Player").transform.position = new Vector3(0, 0, meters * 10);
	}

	public static float Meters()
	{
		return GameObject.Find("Player").transform.position.z / 10;
	}

	public static string Text(string name)
	{
		return Find<SpriteText>(name).Text;
	}

	// the sprites of the scene that are shown
	public static string[] Shown()
	{
		return Engine.scene.Where(g => g.GetComponent<PackedSprite>() != null && !g.GetComponent<PackedSprite>().hidden).Select(g => g.name).ToArray();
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
