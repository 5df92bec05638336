// The host's part: loads SR_MainMenu, then reads commands, one a line, until its input ends:
// tap NAME, key NAME, run N, place NAME M, look. Progress is kept in the prefs file (first argument).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.Open(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ');
			if (words[0] == "tap" && words.Length == 2)
				Tap(words[1]);
			else if (words[0] == "key" && words.Length == 2)
				Key(words[1]);
			else if (words[0] == "run" && words.Length == 2)
				Run(int.Parse(words[1]));
			else if (words[0] == "place" && words.Length == 3)
				Place(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			else if (words[0] == "look")
				Console.Write(Look());
			else if (words[0] != "")
				Console.WriteLine("commands: tap NAME, key NAME, run N, place NAME M, look");
		}
	}

	// the engine's start: the scenes of the build, the first of them loaded
	public static void Start()
	{
		Scenes.Register();
		Engine.Load("SR_MainMenu");
	}

	// a touch on the button whose handler is name; a toggle of that name switches first, as EZ GUI does;
	// the touch is held through the next frame and lifts after it
	public static void Tap(string name)
	{
		GameObject button = GameObject.Find(name);
		UIStateToggleBtn toggle = button == null ? null : button.GetComponent<UIStateToggleBtn>();
		if (toggle != null)
			toggle.SetToggleState(toggle.StateName == "On" ? "Off" : "On");
		MonoBehaviour handler = Engine.Behaviours(null).FirstOrDefault(b => b.GetType().GetMethod(name, Type.EmptyTypes) != null);
		if (handler == null)
			Console.WriteLine("no button " + name);
		else
			handler.GetType().GetMethod(name, Type.EmptyTypes).Invoke(handler, null);
		Input.Press("mouse0");
	}

	// up, down, right, a, z or escape, held for one frame
	public static void Key(string name)
	{
		Input.Press(name);
		Engine.Frame();
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	// a trigger object m meters ahead of the player, standing in for the level's layout
	public static void Place(string name, float meters)
	{
		GameObject player = GameObject.Find("Player");
		if (player == null)
			Console.WriteLine("no level loaded");
		else
			Scenes.Trigger(name, 20).transform.position = new Vector3(0, 0, player.transform.position.z + meters * 10);
	}

	// what the screen shows, then the saved prefs
	public static string Look()
	{
		StringBuilder screen = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		GameObject player = GameObject.Find("Player");
		foreach (GameObject shown in Engine.scene)
		{
			string name = shown.transform.parent == null ? shown.name : shown.transform.parent.name + "/" + shown.name;
			UIPanelManager panels = shown.GetComponent<UIPanelManager>();
			SpriteText text = shown.GetComponent<SpriteText>();
			PackedSprite sprite = shown.GetComponent<PackedSprite>();
			UIStateToggleBtn toggle = shown.GetComponent<UIStateToggleBtn>();
			if (panels != null && panels.current != null)
				screen.Append("panel " + panels.current + "\n");
			if (text != null && text.Text != "")
				screen.Append("text " + name + ": " + text.Text.Replace("\n", "\\n") + "\n");
			if (sprite != null && !sprite.hidden)
				screen.Append("shown " + name + "\n");
			if (toggle != null)
				screen.Append("toggle " + name + " " + toggle.StateName + "\n");
			foreach (AnimationState state in shown.animation == null ? new AnimationState[0] : shown.animation.Cast<AnimationState>().Where(s => s.enabled))
				screen.Append("animation " + name + ": " + state.name + " " + state.normalizedTime.ToString("0.00") + "\n");
			if (shown.audio != null && (shown.audio.clip != null || shown.audio.oneShot != null))
				screen.Append("audio " + name + ": " + (shown.audio.clip == null ? "-" : shown.audio.clip.name) + (shown.audio.isPlaying ? " playing" : " stopped") + ", pitch " + shown.audio.pitch.ToString("0.###") + (shown.audio.oneShot == null ? "" : ", last one-shot " + shown.audio.oneShot.name) + "\n");
			if (player != null && shown.GetComponent<Object_Collider>() != null && shown.name.IndexOf("Object_Ground") == -1 && shown.transform.position.z > player.transform.position.z)
				screen.Append("ahead " + shown.name + " in " + ((shown.transform.position.z - player.transform.position.z) / 10).ToString("0.#") + " m\n");
		}
		if (player != null)
			screen.Append("lives " + ThirdPersonController.playerLives + ", meters " + ThirdPersonController.meters + ", speed " + ThirdPersonController.playerSpeed.ToString("0.#") + ", tube " + ThirdPersonController.tubeState + ", time scale " + Time.timeScale + "\n");
		screen.Append("volume " + AudioListener.volume + "\n");
		screen.Append("prefs " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " " + p.Value)) + "\n");
		return screen.ToString();
	}
}
