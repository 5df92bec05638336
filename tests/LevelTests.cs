/*
 * Plays story levels from their start screen to the complete, failed or game-finished panel.
 * Play.Level opens level n with Locked Level n + 1 (at least 2) and "of" 2 unless later prefs
 * override them, and Program.Place plants obstacles that cost lives. The tests check speed, ground
 * layout, pause, panel timing, scores, saved prefs and printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelOpensOnItsStartScreenAndStartsOnTheStartTap()
	{
		Play.Level(1);
		Program.Run(30);
		Assert.Equal("LEVEL 1", Play.Text("LoadText1"));
		Assert.Equal("STORAGE AREA \n240 m", Play.Text("LoadText2"));
		Assert.Equal("Only use jump and slide on this level.", Play.Text("LoadText3"));
		Assert.Equal("0", Play.Text("MeterText"));
		Assert.Equal(new[] { "Life1", "Life2", "Life3" }, Play.Shown());
		Assert.Equal(0, Play.Meters());
		Program.Tap("ButtonStart");
		Program.Run(30);
		Assert.True(Play.Meters() > 0);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RunSpeedsUpCountsMetersOnGroundLaidForTheLevelWithFootsteps()
	{
		Play.Level(1);
		float[] ground = Engine.scene.Where(g => g.name == "Object_Ground_prefab(Clone)").Select(g => g.transform.position.z).ToArray();
		// There are 26 ground pieces at z -100, 0, 100 … 2400, from Range(-1, 26) times 100.
		Assert.Equal(Enumerable.Range(-1, 26).Select(i => i * 100f), ground);
		Program.Tap("ButtonStart");
		Program.Run(90);
		// Speed reaches 66.1 within 90 frames and holds there 30 frames later.
		Assert.Equal(66.1, ThirdPersonController.playerSpeed, 0.01);
		Program.Run(30);
		Assert.Equal(66.1, ThirdPersonController.playerSpeed, 0.01);
		Assert.Equal(((int)Play.Meters()).ToString(), Play.Text("MeterText"));
		Assert.StartsWith("step_left", Play.Find<AudioSource>("L_toes").oneShot.name);
		Assert.StartsWith("step_right", Play.Find<AudioSource>("R_toes").oneShot.name);
		// Level 1's background stays at 0, while the level 10 run below moves it.
		Assert.Equal(0, GameObject.Find("Background1").transform.position.z);

		// from level 10 the backgrounds drift along behind the player
		Play.Level(10);
		Program.Tap("ButtonStart");
		Program.Run(60);
		Assert.InRange(GameObject.Find("Background1").transform.position.z, 1, Play.Meters() * 10 - 1);
		// Background1 trails inside the run, and Background2 stays 225 ahead of it.
		Assert.Equal(225 + GameObject.Find("Background1").transform.position.z, GameObject.Find("Background2").transform.position.z, 0.01);
	}

	[Fact]
	public void PauseHoldsTheRunAndResumeGoesOn()
	{
		Play.Level(1);
		Program.Tap("ButtonStart");
		Program.Run(30);
		Program.Tap("ButtonPause");
		float paused = Play.Meters();
		Program.Run(30);
		// Distance is frozen while paused.
		Assert.Equal(paused, Play.Meters());
		Program.Tap("ButtonResume");
		Program.Run(30);
		Assert.True(Play.Meters() > paused);
	}

	[Fact]
	public void CompletedLevelScoresUnlocksSavesReportsAndShowsItsPanelAfterASlowDown()
	{
		Play.Level(1, ("of", 1));
		Program.Tap("ButtonStart");
		Play.RunUntil(() => Object_Collider.levelComplete);
		float end = Time.time;
		Assert.Equal("PanelComplete", Play.RunToPanel());
		// The panel shows 1.5 to 1.55 seconds after the level is marked complete.
		Assert.InRange(Time.time - end, 1.5f, 1.55f);
		Assert.Equal("Level 1 Completed", Play.Text("CompText1"));
		Assert.Equal("Score: 100", Play.Text("CompText2"));
		Assert.Equal("Meters: 240/240", Play.Text("CompText3"));
		Assert.Contains("Star3", Play.Shown());
		// Level 1 was the newest open level, so finishing it raises Locked Level from 2 to 3.
		Assert.Equal(3, PlayerPrefs.GetInt("Locked Level"));
		Assert.Equal(100, PlayerPrefs.GetInt("SR_Level01"));
		// Opted in, the run prints init, two achievements, the score and then a score line.
		Assert.Equal("init\nachievement 801152\nachievement 772012\n100\nscore 616264 100\n", Play.output.ToString());
		Program.Run(90);
		float stopped = Play.Meters();
		Program.Run(30);
		Assert.Equal(stopped, Play.Meters());
		// After the panel the player stops somewhere between 240 and 250 m.
		Assert.InRange(stopped, 240, 250);
	}

	[Fact]
	public void LostLivesScoreLessAndNothingIsReportedWithoutOptingIn()
	{
		Play.Level(1);
		Program.Place("Obstacle_Jump1_prefab", 5);
		Program.Place("Obstacle_Jump1_prefab", 30);
		Program.Tap("ButtonStart");
		Program.Run(300);
		// The two planted obstacles leave one life of three.
		Assert.Equal(1, ThirdPersonController.playerLives);
		Play.Move(230);
		Assert.Equal("PanelComplete", Play.RunToPanel());
		// Score drops 25 per lost life: 100 with none lost, 75 with one and 50 with two. The stars
		// fall from Star3 to Star1 in step.
		Assert.Equal("Score: 50", Play.Text("CompText2"));
		Assert.Equal(new[] { "Life3", "Dead1", "Dead2", "Star1" }, Play.Shown());
		Assert.Equal(50, PlayerPrefs.GetInt("SR_Level01"));
		// Without "of" 1, no achievement or score line is printed.
		Assert.DoesNotContain("achievement", Play.output.ToString());
		Assert.DoesNotContain("score", Play.output.ToString());
	}

	[Fact]
	public void ReplayOfAnOpenLevelNeitherUnlocksNorLowersItsSavedScore()
	{
		Play.Level(1, ("Locked Level", 5), ("SR_Level01", 100), ("of", 1));
		Program.Place("Obstacle_Jump1_prefab", 5);
		Program.Tap("ButtonStart");
		Program.Run(100);
		Play.Move(230);
		Assert.Equal("PanelComplete", Play.RunToPanel());
		Assert.Equal("Score: 75", Play.Text("CompText2"));
		Assert.Contains("Star2", Play.Shown());
		// Locked Level 5 is already past level 1 and the saved 100 beats 75, so both stay. The hit
		// prints vibrate, and no score line follows.
		Assert.Equal(5, PlayerPrefs.GetInt("Locked Level"));
		Assert.Equal(100, PlayerPrefs.GetInt("SR_Level01"));
		Assert.Equal("init\nvibrate\nachievement 801152\n", Play.output.ToString());
	}

	[Fact]
	public void TheEndMarkerCountsOnlyPast100MetersAndLevel15FinishesTheGame()
	{
		Play.Level(15);
		Program.Place("Object_Ground_End_prefab", 50);
		Program.Tap("ButtonStart");
		Program.Run(400);
		// At 60 to 100 m the end marker placed at 50 has not completed the level, since it counts
		// only past 100 m.
		Assert.InRange(Play.Meters(), 60, 100);
		Assert.False(Object_Collider.levelComplete);
		Play.Move(300);
		// Level 15 ends on the game-finished panel instead of the complete panel.
		Assert.Equal("PanelGameFinished", Play.RunToPanel());
		Assert.Equal("Level 15 Completed", Play.Text("CompText1"));
		Assert.Equal("Meters: 310/310", Play.Text("CompText3"));
	}

	[Fact]
	public void LostLevelShowsItsFailurePanelAfterAPause()
	{
		Play.Level(1);
		Program.Place("Obstacle_Jump1_prefab", 5);
		Program.Place("Obstacle_Jump1_prefab", 20);
		Program.Place("Obstacle_Jump1_prefab", 35);
		Program.Tap("ButtonStart");
		Play.RunUntil(() => Object_Collider.gameOver);
		float over = Time.time;
		Assert.Equal("PanelEnd", Play.RunToPanel());
		Assert.InRange(Time.time - over, 1.5f, 1.55f);
		Assert.Equal("Level 1 Failed", Play.Text("EndText1"));
		Assert.Equal("Score: 0", Play.Text("EndText2"));
		Assert.Equal("Meters: " + ThirdPersonController.meters + "/240", Play.Text("EndText3"));
		// A failed level unlocks nothing, so Locked Level stays 2.
		Assert.Equal(2, PlayerPrefs.GetInt("Locked Level"));
	}

	[Fact]
	public void NextAndRetryGoStraightIntoTheRunAndMenuReturnsToThePlayPanel()
	{
		Play.Level(1);
		Program.Tap("ButtonStart");
		Play.Move(230);
		Play.RunToPanel();
		// Next loads level 2 already running. Retry reloads it running with length 250. Menu shows
		// a loading panel, and one frame later the main menu's play panel.
		Program.Tap("ButtonNext");
		Program.Run(30);
		Assert.Equal("SR_Level02", Application.loadedLevelName);
		Assert.Equal("PanelIngame", Play.Panel("GUI_Ingame"));
		Assert.True(Play.Meters() > 0);
		Program.Tap("ButtonRetry");
		Program.Run(1);
		Assert.Equal("SR_Level02", Application.loadedLevelName);
		Assert.Equal("PanelIngame", Play.Panel("GUI_Ingame"));
		Assert.Equal(250, Level.levelLength);
		Program.Tap("ButtonMenu");
		Assert.Equal("PanelTempLoading", Play.Panel("GUI_Ingame"));
		Program.Run(1);
		Assert.Equal("SR_MainMenu", Application.loadedLevelName);
		Assert.Equal("PanelPlay", Play.Panel("PanelManager"));
	}
}
