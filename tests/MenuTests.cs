/*
 * Checks the main menu: first-start panels and default prefs, the level buttons' overlays and
 * loading, the gate on the endless modes, the sound and vibrate toggles, and the leaderboard
 * opt-in. Saved flags use 1 for on and 2 for off, and Play.Restart reloads the menu on the saved
 * prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// the overlays a level button shows
	static string[] Shown(string button)
	{
		// Returns the names of the button's overlay children whose sprites are not hidden, in this
		// fixed order.
		return new[] { "Locked", "StarBronze", "StarSilver", "StarGold", "StarEmpty" }.Where(o => !GameObject.Find(button).transform.Find(o).gameObject.GetComponent<PackedSprite>().hidden).ToArray();
	}

	[Fact]
	public void FirstStartOpensMainThenLeaderboardPromptAndWritesDefaults()
	{
		Play.Fresh();
		Program.Run(1);
		// The first frame shows the main panel and the second the leaderboard prompt. Defaults are
		// written and nothing is printed.
		Assert.Equal("PanelMain", Play.Panel("PanelManager"));
		Program.Run(1);
		Assert.Equal("PanelOF", Play.Panel("PanelManager"));
		Assert.Equal(2, PlayerPrefs.GetInt("Locked Level"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("", Play.output.ToString());

		// opted in before: the facade starts at once and no prompt follows
		PlayerPrefs.SetInt("of", 1);
		Play.Restart();
		Program.Run(3);
		Assert.Equal("PanelMain", Play.Panel("PanelManager"));
		Assert.Equal("init\n", Play.output.ToString());
	}

	[Fact]
	public void EachLevelButtonShowsOneOverlayForItsLockOrExactScore()
	{
		Play.Fresh(("Locked Level", 5), ("SR_Level01", 100), ("SR_Level02", 75), ("SR_Level03", 50), ("SR_Level04", 60), ("SR_Level05", 100));
		string[] overlays = { "StarGold", "StarSilver", "StarBronze", "StarEmpty" };
		for (int i = 1; i <= 15; i++)
			Assert.Equal(new[] { i <= 4 ? overlays[i - 1] : "Locked" }, Shown("ButtonLvl" + i));
		Assert.False(Play.Find<PackedSprite>("VeteranSpriteLocked").hidden);
		Assert.True(Play.Find<PackedSprite>("VeteranSprite").hidden);
	}

	[Fact]
	public void OpenLevelLoadsAfterTheLoadingPanelAndALockedOneDoesNothing()
	{
		Play.Fresh(("Locked Level", 5), ("of", 2));
		Program.Run(2);
		// Tapping the locked Level5 keeps the main menu.
		Program.Tap("Level5");
		Program.Run(1);
		Assert.Equal("SR_MainMenu", Application.loadedLevelName);
		Assert.Equal("PanelMain", Play.Panel("PanelManager"));
		Program.Tap("Level4");
		// An open level first shows the loading panel with its number, name and length.
		Assert.Equal("PanelLoading", Play.Panel("PanelManager"));
		Assert.Equal("LEVEL 4", Play.Find<SpriteText>("LoadText1").Text);
		Assert.Equal("NAVIGATION \n280 m", Play.Find<SpriteText>("LoadText2").Text);
		Program.Run(1);
		Assert.Equal("SR_Level04", Application.loadedLevelName);
	}

	[Fact]
	public void EndlessModesShareOneSceneAndVeteranOpensAtLockedLevel9()
	{
		Play.Fresh(("Locked Level", 8));
		// At Locked Level 8 the veteran tap does nothing. Rookie also loads the
		// SR_RandomLevelVeteran scene, with MainMenu.level telling the modes apart.
		Program.Tap("LevelEndlessVeteran");
		Program.Run(1);
		Assert.Equal("SR_MainMenu", Application.loadedLevelName);
		Program.Tap("LevelEndlessRookie");
		Program.Run(1);
		Assert.Equal("SR_RandomLevelVeteran", Application.loadedLevelName);
		Assert.Equal("SR_RandomLevelRookie", MainMenu.level);

		// Locked Level 9 opens veteran.
		Play.Fresh(("Locked Level", 9));
		Assert.False(Play.Find<PackedSprite>("VeteranSprite").hidden);
		Assert.True(Play.Find<PackedSprite>("VeteranSpriteLocked").hidden);
		Program.Tap("LevelEndlessVeteran");
		Program.Run(1);
		Assert.Equal("SR_RandomLevelVeteran", Application.loadedLevelName);
		Assert.Equal("SR_RandomLevelVeteran", MainMenu.level);
	}

	[Fact]
	public void SoundToggleMutesSavesAndIsRestoredAtTheNextStart()
	{
		Play.Fresh();
		Program.Tap("ToggleSound");
		// Sound off mutes and saves 2. A restart restores the off state, and tapping again turns
		// the sound back on.
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
		Play.Restart();
		Assert.Equal("Off", Play.Find<UIStateToggleBtn>("ToggleSound").StateName);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(MainMenu.toggleSound);
		Program.Tap("ToggleSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void VibrateOffIsSavedRestoredAndKeepsAShockStill()
	{
		Play.Fresh(("of", 2));
		Program.Tap("ToggleVibrate");
		// Vibrate off saves 2, and after a restart a hit costs a life without printing a vibrate
		// line.
		Assert.Equal(2, PlayerPrefs.GetInt("Vibrate"));
		Play.Restart();
		Assert.Equal("Off", Play.Find<UIStateToggleBtn>("ToggleVibrate").StateName);
		Program.Tap("Level1");
		Program.Run(1);
		Program.Tap("ButtonStart");
		Program.Place("Obstacle_Jump1_prefab", 2);
		Program.Run(30);
		Assert.Equal(2, ThirdPersonController.playerLives);
		Assert.DoesNotContain("vibrate", Play.output.ToString());
	}

	[Fact]
	public void LeaderboardOptInOpensTheDashboardAndOptOutStopsThePrompt()
	{
		Play.Fresh();
		Program.Tap("OFYes");
		Program.Tap("ButtonScores");
		// Opting in saves "of" 1, prints init, and lets Scores open the dashboard.
		Assert.Equal(1, PlayerPrefs.GetInt("of"));
		Assert.Equal("init\ndashboard\n", Play.output.ToString());

		Play.Fresh();
		Program.Tap("OFNo");
		Play.Restart();
		Program.Run(3);
		// After opting out, the restart skips the prompt, and Scores brings it back without
		// printing anything.
		Assert.Equal("PanelMain", Play.Panel("PanelManager"));
		Program.Tap("ButtonScores");
		Assert.Equal("PanelOF", Play.Panel("PanelManager"));
		Assert.Equal("", Play.output.ToString());
	}

	[Fact]
	public void EscapeBringsTheExitPanel()
	{
		Play.Fresh(("of", 2));
		Program.Run(2);
		Program.Key("escape");
		Assert.Equal("PanelExit", Play.Panel("PanelManager"));
	}
}
