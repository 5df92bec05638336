// The scenes' objects, built in code as the engine would load them from the scene files: just the
// named objects and fields the scripts read.
using System;
using UnityEngine;

/// <summary>
/// Registers each scene's setup under its name, for Engine.Load to run after it has cleared the old
/// scene and before it wakes the new behaviours. Every object a setup makes joins the scene as it
/// is built.
/// </summary>
public static class Scenes
{
	// each story level's meters, as the menu's texts give them
	static int[] lengths = { 240, 250, 250, 280, 300, 310, 310, 310, 310, 310, 310, 310, 310, 310, 310 };

	/// <summary>
	/// Fifteen story levels, named SR_Level01 to SR_Level15: i = 1 gives "01" and takes lengths[0],
	/// 240 m.
	/// </summary>
	public static void Register()
	{
		Application.levels["SR_MainMenu"] = MenuScene;
		for (int i = 1; i <= 15; i++)
		{
			// The copy is needed because each pass of the loop shares the one i. A lambda that
			// read i would find 16 when the scene loads and index past the array.
			int length = lengths[i - 1];
			Application.levels["SR_Level" + i.ToString("00")] = () => LevelScene(length);
		}
		Application.levels["SR_RandomLevelVeteran"] = EndlessScene;
	}

	/// <summary>
	/// The object is in Engine.scene from this call on. AddComponent adds any required components
	/// before each type, and GetComponent returns the first match, so the order of types matters.
	/// </summary>
	static GameObject Make(string name, params Type[] types)
	{
		GameObject gameObject = new GameObject(name);
		foreach (Type type in types)
			gameObject.AddComponent(type);
		return gameObject;
	}

	/// <summary>
	/// The child is a scene object in its own right, found by its bare name. Its localPosition
	/// starts at zero, so it sits at its parent's position and moves with it.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject child = Make(name, types);
		child.transform.parent = parent.transform;
		return child;
	}

	// an object whose Object_Collider acts on the parts that enter its span
	public static GameObject Trigger(string name, float length)
	{
		GameObject trigger = Make(name, typeof(Object_Collider), typeof(Collider));
		trigger.GetComponent<Collider>().length = length;
		return trigger;
	}

	/// <summary>
	/// All these objects exist before any Awake runs, and MainMenu, made last, comes after the rest
	/// in every pass over the behaviours.
	/// </summary>
	static void MenuScene()
	{
		Make("PanelManager", typeof(UIPanelManager));
		Make("ToggleSound", typeof(UIStateToggleBtn));
		Make("ToggleVibrate", typeof(UIStateToggleBtn));
		for (int i = 1; i <= 3; i++)
			Make("LoadText" + i, typeof(SpriteText));
		// The buttons carry only a Transform; each of their five overlays is a PackedSprite that
		// the screen lists as "ButtonLvl3/StarGold".
		for (int i = 1; i <= 15; i++)
		{
			GameObject button = Make("ButtonLvl" + i);
			foreach (string overlay in new[] { "Locked", "StarBronze", "StarSilver", "StarGold", "StarEmpty" })
				Child(button, overlay, typeof(PackedSprite));
		}
		Make("VeteranSpriteLocked", typeof(PackedSprite));
		Make("VeteranSprite", typeof(PackedSprite));
		Make("MainMenu", typeof(MainMenu));
	}

	// what every level holds; returns the player
	static ThirdPersonController Common()
	{
		Make("UI_Camera", typeof(Camera));
		Make("GUI_Ingame", typeof(UIPanelManager));
		foreach (string text in new[] { "LoadText1", "LoadText2", "LoadText3", "MeterText", "FPSText", "EndText1", "EndText2", "EndText3", "CompText1", "CompText2", "CompText3" })
			Make(text, typeof(SpriteText));
		foreach (string sprite in new[] { "Life1", "Life2", "Life3", "Dead1", "Dead2", "Dead3", "Star1", "Star2", "Star3" })
			Make(sprite, typeof(PackedSprite));
		AudioSource music = Make("InGame", typeof(InGame)).audio;
		// If no matching file is under Resources/Audio in the output, the clip is null, yet Play
		// still marks the source as playing.
		music.clip = Resources.Load("Audio/alranix-game-1") as AudioClip;
		music.Play();
		GameObject player = Make("Player", typeof(ThirdPersonController), typeof(Animation));
		Child(player, "hip");
		Child(player, "MainCamera", typeof(Animation));
		// These parts, with a Rigidbody, are the only colliders that meet triggers. Their length
		// stays 0, so each spans the one z it shares with the player.
		foreach (string part in new[] { "head", "L_toes", "R_toes" })
			Child(player, part, typeof(Collider), typeof(Rigidbody), typeof(AudioSource));
		ThirdPersonController controller = player.GetComponent<ThirdPersonController>();
		controller.dirLight = Make("Directional light", typeof(Light)).GetComponent<Light>();
		controller.background1 = Make("Background1");
		controller.background2 = Make("Background2");
		// Background1 stays at z 0.
		controller.background2.transform.position = new Vector3(0, 0, 225);
		return controller;
	}

	/// <summary>
	/// Level 1 puts the ground's end at 240 × 10 = z 2400.
	/// </summary>
	static void LevelScene(int length)
	{
		ThirdPersonController player = Common();
		Level level = Make("Level", typeof(Level)).GetComponent<Level>();
		level.target = player.gameObject;
		level.lvlLength = length;
		// The ground prefab leaves the scene and is kept only to be copied. The end trigger stays
		// in the scene.
		level.objectGround = Engine.Prefab(Trigger("Object_Ground_prefab", 100));
		Trigger("Object_Ground_End_prefab", 100).transform.position = new Vector3(0, 0, length * 10);
	}

	static void EndlessScene()
	{
		ThirdPersonController player = Common();
		LevelRandom level = Make("LevelRandom", typeof(LevelRandom)).GetComponent<LevelRandom>();
		level.target = player.gameObject;
		level.backGround1 = player.background1;
		level.backGround2 = player.background2;
		level.obstacleSwing1Prefab = Obstacle("Obstacle_Swing1_prefab", 40);
		level.obstacleJump1Prefab = Obstacle("Obstacle_Jump1_prefab", 10);
		level.obstacleSlideWide1Prefab = Obstacle("Obstacle_SlideWide1_prefab", 30);
		level.obstacleSlide1Prefab = Obstacle("Obstacle_Slide1_prefab", 10);
		level.obstacleDiveWide1Prefab = Obstacle("Obstacle_DiveWide1_prefab", 30);
		level.obstacleDive1Prefab = Obstacle("Obstacle_Dive1_prefab", 10);
		// The Move state is enabled on the prefab, and Instantiate copies the states, so each
		// clone starts with Move already playing.
		level.obstacleMove1Prefab = Obstacle("Obstacle_Move1_prefab", 10, typeof(Animation), typeof(Moving_Obstacle_Randomizer));
		level.obstacleMove1Prefab.animation.Play("Move");
		level.obstacleTube1Prefab = Obstacle("Obstacle_Tube1_prefab", 40);
		level.obstacleTube2Prefab = Obstacle("Obstacle_Tube2_prefab", 10);
		level.objectGround1Prefab = Obstacle("Object_Ground1_prefab", 100);
		level.objectGround2Prefab = Obstacle("Object_Ground2_prefab", 100);
	}

	/// <summary>
	/// The trigger spans the width in units. The extra types go on before obstPrefs, whose padding
	/// and offset are the same for every obstacle.
	/// </summary>
	static GameObject Obstacle(string name, int width, params Type[] types)
	{
		GameObject obstacle = Trigger(name, width);
		foreach (Type type in types)
			obstacle.AddComponent(type);
		obstPrefs prefs = obstacle.AddComponent(typeof(obstPrefs)) as obstPrefs;
		prefs.obstWidth = width;
		prefs.obstPadding = 5;
		prefs.obstOffset = 2;
		return Engine.Prefab(obstacle);
	}
}
