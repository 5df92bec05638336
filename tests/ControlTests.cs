/*
 * Drives a loaded level through the host's commands (Tap, Key, Run and Place) and the Play
 * helpers. The tests then read the engine's static state: animations, lives, tube and swing
 * states, time scale and audio. They check moves and their chaining, hits and spared time, death,
 * tubes, swing bars, slow motion and random starts for moving obstacles. Each test first reloads
 * through Running or Play.Fresh, because the engine and the controller keep their state in
 * statics. Key runs a frame of its own, but Tap does not, so most taps are followed by Run(1).
 */
using UnityEngine;
using Xunit;

public class ControlTests
{
	static Animation player { get { return GameObject.Find("Player").animation; } }

	/// <summary>
	/// 60 frames give 2 s of game time at time scale 1, since deltaTime is timeScale / 30.
	/// </summary>
	static void Running()
	{
		Play.Level(1);
		Program.Tap("ButtonStart");
		Program.Run(60);
	}

	[Fact]
	public void KeysAndTapsPlayTheirMovesAndSlideSoundsWithFallingPitch()
	{
		Running();
		Program.Key("up");
		Assert.Equal("jump", Play.Playing());
		Program.Run(18);
		Program.Tap("ButtonDive");
		Program.Run(1);
		Assert.Equal("dive", Play.Playing());
		Program.Run(40);
		Program.Key("down");
		Program.Run(5);
		Assert.Equal("slide", Play.Playing());
		AudioSource sound = GameObject.Find("Player").audio;
		Assert.Equal("slide1", sound.clip.name);
		Assert.True(sound.isPlaying);
		float pitch = sound.pitch;
		Program.Run(5);
		// Over five frames the pitch must fall by at least 0.01 and stay at 0.7 or higher.
		Assert.InRange(sound.pitch, 0.7f, pitch - 0.01f);
		foreach ((string key, string move) in new[] { ("right", "dive"), ("a", "swing"), ("z", "tube_down") })
		{
			// A key or tap is tried only once the previous move has gone back to run.
			Play.RunUntil(() => Play.Playing() == "run");
			Program.Key(key);
			Assert.Equal(move, Play.Playing());
		}
		foreach ((string button, string move) in new[] { ("ButtonJump", "jump"), ("ButtonSlide", "slide"), ("ButtonSwing", "swing"), ("ButtonTube", "tube_down") })
		{
			Play.RunUntil(() => Play.Playing() == "run");
			Program.Tap(button);
			Program.Run(1);
			Assert.Equal(move, Play.Playing());
		}
	}

	[Fact]
	public void AMoveChainsOnlyPastItsWindowAndAReleaseClearsThePress()
	{
		Running();
		Program.Key("up");
		// Because Key runs a frame, the first right is pressed for the jump's 16th frame and is
		// ignored. The second, pressed for the 21st frame, starts the dive.
		Program.Run(14);
		Program.Key("right");
		Assert.Equal("jump", Play.Playing());
		Program.Run(4);
		Program.Key("right");
		Assert.Equal("dive", Play.Playing());
		// The dive begins at 0.05 of its clip, and the frame Key runs adds 1/30 at speed 1, giving
		// about 0.083.
		Assert.Equal(0.05 + 1 / 30.0, player["dive"].normalizedTime, 0.001);
		Program.Run(20);
		Program.Key("a");
		Assert.Equal("dive", Play.Playing());
		Program.Run(3);
		Program.Key("a");
		Assert.Equal("swing", Play.Playing());

		// no bar above: the swing breaks off to run; released presses start nothing more
		Program.Run(5);
		Assert.Equal("run", Play.Playing());
		Program.Key("z");
		Program.Run(11);
		Assert.Equal("run", Play.Playing());
		Program.Tap("ButtonJump");
		Program.Run(40);
		Assert.Equal("run", Play.Playing());
	}

	[Fact]
	public void AHitCostsALifeWithShockThenSpares2Point1Seconds()
	{
		Running();
		float placed = Play.Meters();
		// Place spans 2 m, so these two overlap (10 to 12 m and 11 to 13 m). Only the first may
		// cost a life.
		Program.Place("Obstacle_Jump1_prefab", 10);
		Program.Place("Obstacle_Jump1_prefab", 11);
		Play.RunUntil(() => ThirdPersonController.playerLives < 3);
		float hit = Time.time;
		Program.Run(1);
		Assert.Equal(2, ThirdPersonController.playerLives);
		Assert.Equal(new[] { "Life2", "Life3", "Dead1" }, Play.Shown());
		Assert.Equal("shake", Play.Playing());
		Assert.Equal("electric_sound", Play.Find<AudioSource>("head").oneShot.name);
		// iPhoneUtils.Vibrate writes this one line.
		Assert.Equal("vibrate\n", Play.output.ToString());
		Play.RunUntil(() => Play.Meters() >= placed + 11);
		Program.Run(1);
		// The second obstacle is passed less than 2.1 s after the hit, inside the spared time.
		Assert.True(Time.time < hit + 2.1f);
		Assert.Equal(2, ThirdPersonController.playerLives);
		Program.Place("Obstacle_Jump1_prefab", 10);
		Play.RunUntil(() => ThirdPersonController.playerLives < 2);
		Assert.Equal(new[] { "Life3", "Dead1", "Dead2" }, Play.Shown());
	}

	[Fact]
	public void TheLastLifeLostEndsTheGameWithDeath()
	{
		Running();
		Program.Place("Object_SlowmoStart_prefab", 2);
		for (int i = 1; i <= 3; i++)
			Program.Place("Obstacle_Jump1_prefab", 20 * i);
		Play.RunUntil(() => ThirdPersonController.playerLives == 0);
		Assert.True(Object_Collider.gameOver);
		Play.RunUntil(() => Play.Playing() == "die");
		// Death brings the time scale back to 1, though slow motion had begun.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("CameraDeath", Play.Playing("MainCamera"));
		Assert.Equal("heart_beat2", GameObject.Find("Player").audio.clip.name);
		Assert.False(GameObject.Find("InGame").audio.isPlaying);
	}

	[Fact]
	public void ATubeTakenGoesDownUntilItsExitAndOneMissedIsTakenBack()
	{
		Running();
		Program.Place("Obstacle_Tube1_prefab", 10);
		Play.RunUntil(() => ThirdPersonController.tubeState == "pending");
		// Without a z press the state goes from pending to up, and the move stays run.
		Play.RunUntil(() => ThirdPersonController.tubeState == "up");
		Assert.Equal("run", Play.Playing());

		Program.Place("Obstacle_Tube1_prefab", 10);
		Play.RunUntil(() => ThirdPersonController.tubeState == "pending");
		Program.Key("z");
		Program.Run(1);
		Assert.Equal("down", ThirdPersonController.tubeState);
		Assert.Equal("tube", GameObject.Find("Player").audio.clip.name);
		// Inside the tube an up press changes nothing for 60 frames.
		Program.Key("up");
		Program.Run(60);
		Assert.Equal("down", ThirdPersonController.tubeState);
		Assert.Equal("none", Play.Playing());
		// Tube2, 5 m ahead, is the exit that brings the player up.
		Program.Place("Obstacle_Tube2_prefab", 5);
		Play.RunUntil(() => ThirdPersonController.tubeState == "up");
		Assert.Equal("tube_up", Play.Playing());
		Assert.Equal("tubeOut", Play.Find<AudioSource>("head").oneShot.name);
	}

	[Fact]
	public void TheSwingBarHoldsASwingWhileTheHeadIsUnderIt()
	{
		Running();
		GameObject bar = Scenes.Trigger("Obstacle_Swing1_prefab", 100);
		// This position is set from Play.Meters rather than the player's z: 50 units, or 5 m, past
		// it. The span of 100 gives 10 m of bar.
		bar.transform.position = new Vector3(0, 0, Play.Meters() * 10 + 50);
		Play.RunUntil(() => ThirdPersonController.swingState == "pending");
		Program.Key("a");
		Program.Run(20);
		Assert.Equal("swing", Play.Playing());
		Play.RunUntil(() => ThirdPersonController.swingState == "none");
		Program.Run(1);
		Assert.Equal("run", Play.Playing());
	}

	[Fact]
	public void SlowMotionHalvesTimeAndPitchAndSwapsTheMusicUntilItStops()
	{
		Running();
		Program.Place("Object_SlowmoStart_prefab", 5);
		AudioSource music = GameObject.Find("InGame").audio;
		Play.RunUntil(() => Object_Collider.slowMo);
		// laid during slow motion, it keeps it
		Program.Place("Object_SlowmoStop_prefab", 10);
		Program.Run(1);
		Assert.Equal(0.5f, Time.timeScale);
		// A foot's sound is halved along with time.
		Assert.Equal(0.5f, Play.Find<AudioSource>("L_toes").pitch);
		Assert.Equal("heart_beat1", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal("slowmo1", Play.Find<AudioSource>("head").oneShot.name);
		Play.RunUntil(() => !Object_Collider.slowMo);
		Program.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("alranix-game-1", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MovingObstaclesStartTheirMoveAtARandomPoint()
	{
		Play.Fresh();
		// The frame lets a load that was asked for between frames take effect before it runs.
		Program.Tap("LevelEndlessRookie");
		Program.Run(1);
		LevelRandom level = Play.Find<LevelRandom>("LevelRandom");
		// Instantiate copies the prefab's Move state, which is enabled at 0, and wakes the copy at
		// once. Any difference in start time comes from the copy's own Awake.
		AnimationState first = ((GameObject)Object.Instantiate(level.obstacleMove1Prefab, new Vector3(), Quaternion.identity)).animation["Move"];
		AnimationState second = ((GameObject)Object.Instantiate(level.obstacleMove1Prefab, new Vector3(), Quaternion.identity)).animation["Move"];
		Assert.True(first.enabled && second.enabled);
		// Equal times would need two random draws to tie.
		Assert.NotEqual(first.normalizedTime, second.normalizedTime);
	}
}
