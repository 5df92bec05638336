/*
 * Plays the two endless modes from the menu and checks what they build: obstacles and ground laid
 * ahead of the player and removed on timers, obstacle order and gaps, the backgrounds, and the end
 * panel. Endless opens a mode with Locked Level 9 and "of" 2. Clones, Placed and Paddings read the
 * spawned obstacles, and DieAt sets up a run that loses all three lives.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
	static void Endless(string mode, params (string key, int value)[] prefs)
	{
		// Extra prefs follow the defaults and are set in order, so a later key wins, as ("of", 1)
		// does over "of" 2.
		Play.Fresh(new[] { ("Locked Level", 9), ("of", 2) }.Concat(prefs).ToArray());
		Program.Tap(mode);
		Program.Run(1);
	}

	static GameObject[] Clones(string prefix)
	{
		return Engine.scene.Where(g => g.name.StartsWith(prefix) && g.name.EndsWith("(Clone)")).ToArray();
	}

	// the obstacles placed over that many frames with the player far ahead
	static GameObject[] Placed(int frames)
	{
		// Puts the player at z 1,000,000, and the rookie test then counts exactly 300 obstacles
		// after 300 frames.
		Play.Move(100000);
		Program.Run(frames);
		return Clones("Obstacle_");
	}

	// the padding left before each obstacle after the first, less the obstacle's own padding and width
	static int[] Paddings(GameObject[] placed)
	{
		// For each neighbouring pair, take the z gap, truncate it, and subtract 5 and the earlier
		// obstacle's obstWidth. For example, z 200 and 310 with width 5 give 110 - 5 - 5 = 100,
		// and n obstacles give n - 1 values.
		return Enumerable.Range(0, placed.Length - 1).Select(k => (int)(placed[k + 1].transform.position.z - placed[k].transform.position.z) - 5 - placed[k].GetComponent<obstPrefs>().obstWidth).ToArray();
	}

	[Fact]
	public void GroundAndObstaclesAreLaidAheadAndClearedAfterwards()
	{
		Endless("LevelEndlessRookie");
		GameObject ground = Clones("Object_Ground2_prefab")[2];
		float laid = Time.time;
		Assert.Equal(0.1, ground.transform.position.z, 0.001);
		Program.Tap("ButtonStart");
		Play.RunUntil(() => Clones("Obstacle_").Length > 0);
		GameObject obstacle = Clones("Obstacle_")[0];
		float placed = Time.time;
		// Obstacles appear more than 150 units beyond the player's z and ground more than 30, and
		// rookie lays no Ground1.
		Assert.True(obstacle.transform.position.z > Play.Meters() * 10 + 150);
		Assert.True(Clones("Object_Ground2_prefab").Max(g => g.transform.position.z) > Play.Meters() * 10 + 30);
		Assert.Empty(Clones("Object_Ground1_prefab"));
		Play.RunUntil(() => !Engine.scene.Contains(obstacle));
		// Obstacles go 30 seconds after appearing and ground 60 seconds after being laid, each
		// within 0.05 s.
		Assert.Equal(30, Time.time - placed, 0.05);
		Play.RunUntil(() => !Engine.scene.Contains(ground));
		Assert.Equal(60, Time.time - laid, 0.05);
	}

	[Fact]
	public void RookiePaddingShrinksTo8NoKindComesThriceAndTubesComeAt25And31Of31()
	{
		Endless("LevelEndlessRookie");
		GameObject[] placed = Placed(300);
		Assert.Equal(300, placed.Length);
		for (int k = 0; k < placed.Length; k++)
		{
			// Tube1 is the 25th and Tube2 the 31st of every 31 obstacles: k = 24, 55, … and k =
			// 30, 61, ….
			Assert.Equal(k % 31 == 24, placed[k].name == "Obstacle_Tube1_prefab(Clone)");
			Assert.Equal(k % 31 == 30, placed[k].name == "Obstacle_Tube2_prefab(Clone)");
			Assert.False(k >= 2 && placed[k].name == placed[k - 1].name && placed[k].name == placed[k - 2].name);
		}
		// The nth gap is max(100 - n, 8), giving 99, 98 and so on down to 8 at n = 92, after which
		// it stays at 8.
		Assert.Equal(Enumerable.Range(1, 299).Select(n => Math.Max(100 - n, 8)), Paddings(placed));
	}

	[Fact]
	public void VeteranPaddingShrinksTo6OnTheFirstGround()
	{
		Endless("LevelEndlessVeteran");
		int[] paddings = Paddings(Placed(300));
		Assert.Equal(9, paddings[0]);
		Assert.Equal(6, paddings[paddings.Length - 1]);
		// No gap is larger than the one before it.
		Assert.True(paddings.Zip(paddings.Skip(1), (a, b) => a >= b).All(x => x));
		Assert.Empty(Clones("Object_Ground2_prefab"));
		Assert.Equal(0, GameObject.Find("Background1").transform.position.z);
	}

	[Fact]
	public void RookieMovesTheRearBackgroundAheadInTurn()
	{
		Endless("LevelEndlessRookie");
		Play.Move(40);
		Program.Run(1);
		// At 40 m the backgrounds sit at 450 and 225. At 60 m the rear one moves 450 ahead to 675.
		Assert.Equal(450, GameObject.Find("Background1").transform.position.z);
		Assert.Equal(225, GameObject.Find("Background2").transform.position.z);
		Play.Move(60);
		Program.Run(1);
		Assert.Equal(450, GameObject.Find("Background1").transform.position.z);
		Assert.Equal(675, GameObject.Find("Background2").transform.position.z);
	}

	[Fact]
	public void EndlessOverSavesAndReportsTheDistanceAndRetryPlaysTheSameMode()
	{
		Endless("LevelEndlessRookie", ("of", 1));
		Program.Tap("ButtonStart");
		Assert.Equal("PanelEnd", Play.RunToPanel());
		int meters = ThirdPersonController.meters;
		Assert.Equal("Endless Rookie Mode", Play.Text("EndText1"));
		Assert.Equal("Score: " + meters, Play.Text("EndText2"));
		Assert.Equal("Meters: " + meters, Play.Text("EndText3"));
		Assert.Equal(meters, PlayerPrefs.GetInt("SR_RandomLevelRookie"));
		// Opted in with "of" 1, the run prints a score line ending in its distance and saves that
		// distance under the scene's pref.
		Assert.EndsWith("score 616274 " + meters + "\n", Play.output.ToString());
		Program.Tap("ButtonRetry");
		Program.Run(30);
		Assert.Equal("SR_RandomLevelRookie", MainMenu.level);
		Assert.Equal("PanelIngame", Play.Panel("GUI_Ingame"));
		Assert.Equal(3, ThirdPersonController.playerLives);
		Assert.True(Play.Meters() > 0);
	}

	// the player at that distance once the mode has laid its obstacles up to there, three hazards ahead
	static void DieAt(float meters)
	{
		// Waits for an obstacle beyond the player's z plus 150, the laying distance checked above,
		// then plants three Jump1 obstacles so the lives run out.
		Play.Move(meters);
		Play.RunUntil(() => Clones("Obstacle_").Any(g => g.transform.position.z > meters * 10 + 150));
		Program.Tap("ButtonStart");
		for (int i = 0; i < 3; i++)
			Program.Place("Obstacle_Jump1_prefab", 3 + 20 * i);
	}

	[Fact]
	public void EachModeHasItsDistanceAchievementsAndOnlyABetterDistanceIsSaved()
	{
		Endless("LevelEndlessVeteran", ("SR_RandomLevelVeteran", 5000), ("of", 1));
		DieAt(1500);
		Assert.Equal("PanelEnd", Play.RunToPanel());
		Assert.Equal("Endless Veteran Mode", Play.Text("EndText1"));
		// The saved 5000 beats this run and stays, and no score line follows the four achievement
		// lines.
		Assert.Equal(5000, PlayerPrefs.GetInt("SR_RandomLevelVeteran"));
		Assert.EndsWith("achievement 802372\nachievement 802392\nachievement 802402\nachievement 802422\n", Play.output.ToString());

		Endless("LevelEndlessRookie", ("of", 1));
		DieAt(2000);
		Assert.Equal("PanelEnd", Play.RunToPanel());
		// With no saved rookie record, three other achievement lines and then a score line are
		// printed.
		Assert.EndsWith("achievement 802382\nachievement 802352\nachievement 802362\nscore 616274 " + ThirdPersonController.meters + "\n", Play.output.ToString());
	}
}
