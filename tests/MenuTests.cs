using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void M1_FirstStartOpensMainThenLeaderboardPromptAndWritesDefaults()
	{
		Play.Fresh();
		Program.Run(1);
		Assert.Equal("PanelMain", Play.Panel("PanelManager"));
		Program.Run(1);
		Assert.Equal("PanelOF", Play.Panel("PanelManager"));
		Assert.Equal(2, PlayerPrefs.GetInt("Locked Level"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
		Assert.Equal(1, AudioListener.volume);
	}
}
