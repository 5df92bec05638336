// Stand-in for the OpenFeint facade, a sign-in and leaderboard service that can't be reached: it signs
// nobody in anywhere and sends nothing; each call prints one line with what it got.
using System;

public class OpenFeintFacade
{
	bool loggedIn;

	public void Init(string name, string key, string secret, string id, int mode)
	{
		loggedIn = true;
		Console.WriteLine("init");
	}

	public bool isUserLoggedIn()
	{
		return loggedIn;
	}

	public void SubmitScore(string leaderboard, int score)
	{
		Console.WriteLine("score " + leaderboard + " " + score);
	}

	public void UnlockAchievement(int id)
	{
		Console.WriteLine("achievement " + id);
	}

	public void OpenDashboard()
	{
		Console.WriteLine("dashboard");
	}
}
