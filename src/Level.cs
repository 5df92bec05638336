using UnityEngine;

public class Level : MonoBehaviour
{
	private int highScore;
	private int fullScore = 100;
	private int mediumScore = 75;
	private int lowScore = 50;
	
	public static int levelScore;
	public static int levelLength;

	private bool postLevelStatus = false;

	public static int meters;

	private float updateInterval = 0.5f;
	private float accum = 0;
	private int frames = 0; 
	private float timeleft;

	private long achievement = 0;
	private long achievement2 = 0;
	
	public GameObject target;
	public GameObject targetCamera;
	public GameObject objectGround;
	public int lvlLength;
	
	// The function called when the game first starts to set up
	// First initialize a few variables we will be using
	// Get the overall length of the level and set the accumlate timer
	// Place start ground block by using prefab and vector.
	public virtual void Awake ()
	{
		meters = 0;
		achievement = 0;
		achievement2 = 0;
		levelLength = lvlLength;
		target.transform.Translate(0, 0, 0);
		for (int i = -1; i < levelLength/10 + 1; i++)
			Instantiate(objectGround, new Vector3(0, 0, i*100), Quaternion.identity);
	
		timeleft = updateInterval;
	}
	
	// This function is our Update handler for this script
	// If level is complete and level post actions havent been ran do
	// Check how many times the player died (3 lives max) and set dependant on #
	// Check to see if level next is locked and unlock
	//
	// From here on out below is simple; just giving achievement and score for
	// Completing specified level
	//
	// Check to see if level score is greater than what is already saved
	// If it is do
	// Set high score and check for all level scores to see if >15*fullscore
	// Report new high score and then relax
	//
	// Locked in the post mode ONCE so something cant change it! Stop cheating.
	public virtual void Update ()
	{
		if (Object_Collider.levelComplete && !postLevelStatus)
		{
			if (ThirdPersonController.playerLives == 3)
				levelScore = fullScore;
			if (ThirdPersonController.playerLives == 2)
				levelScore = mediumScore;
			if (ThirdPersonController.playerLives == 1)
				levelScore = lowScore;
				
			if (MainMenu.levelNumber + 1 == PlayerPrefs.GetInt("Locked Level"))
				PlayerPrefs.SetInt("Locked Level", MainMenu.levelNumber + 2);
			
			if (MainMenu.level == "SR_Level01")
			{
				achievement = 801152;
				if (levelScore == fullScore)
					achievement2 = 772012;
			}
			
			if (MainMenu.level == "SR_Level02")
			{
				achievement = 801162;
				if (levelScore == fullScore)
					achievement2 = 801172;
			}
			
			if (MainMenu.level == "SR_Level03")
			{
				achievement = 801182;
				if (levelScore == fullScore)
					achievement2 = 801192;
			}
			
			if (MainMenu.level == "SR_Level04")
			{
				achievement = 801202;
				if (levelScore == fullScore)
					achievement2 = 801212;
			}
			
			if (MainMenu.level == "SR_Level05")
			{
				achievement = 801222;
				if (levelScore == fullScore)
					achievement2 = 801232;
			}
			
			if (MainMenu.level == "SR_Level06")
			{
				achievement = 801242;
				if (levelScore == fullScore)
					achievement2 = 801252;
			}
			
			if (MainMenu.level == "SR_Level07")
			{
				achievement = 801262;
				if (levelScore == fullScore)
					achievement2 = 801272;
			}
			
			if (MainMenu.level == "SR_Level08")
			{
				achievement = 801282;
				if (levelScore == fullScore)
					achievement2 = 801292;
			}
			
			if (MainMenu.level == "SR_Level09")
			{
				achievement = 801302;
				if (levelScore == fullScore)
					achievement2 = 801312;
			}

			if (MainMenu.level == "SR_Level10")
			{
				achievement = 870292;
				if (levelScore == fullScore)
					achievement2 = 870302;
			}
			
			if (MainMenu.level == "SR_Level11")
			{
				achievement = 870312;
				if (levelScore == fullScore)
					achievement2 = 870322;
			}
			
			if (MainMenu.level == "SR_Level12")
			{
				achievement = 870332;
				if (levelScore == fullScore)
					achievement2 = 870342;
			}
			
			if (MainMenu.level == "SR_Level13")
			{
				achievement = 870402;
				if (levelScore == fullScore)
					achievement2 = 870412;
			}
			
			if (MainMenu.level == "SR_Level14")
			{
				achievement = 870422;
				if (levelScore == fullScore)
					achievement2 = 870432;
			}
			
			if (MainMenu.level == "SR_Level15")
			{
				achievement = 870442;
				ReportAchievement("801482");
				if (levelScore == fullScore)
					achievement2 = 870452;
			}
			
			if (achievement != 0)
				ReportAchievement(""+achievement);
			if (achievement2 != 0)
				ReportAchievement(""+achievement2);
				
			if (PlayerPrefs.GetInt(MainMenu.level) < levelScore)
			{
				PlayerPrefs.SetInt(MainMenu.level, levelScore);
				highScore = 0;
			
				for (int i=0; i<15; i++)
				{
					highScore = highScore + PlayerPrefs.GetInt(MainMenu.levelName[i]);
				}
				
				print(highScore);
				if (highScore == fullScore*15)
				{
					ReportAchievement("801492");
				}
				
				ReportScore("616264", highScore);
			}
			
			postLevelStatus = true;
		}
		
		//Speed
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// if new time set/accum
		if( timeleft <= 0.0 )
		{
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
	
	// Place functions from openfeint here to call
	public virtual void ReportScore (string leaderboard, int score)
	{
		if (MainMenu.isOF && MainMenu.of.isUserLoggedIn())
			MainMenu.of.SubmitScore(leaderboard, score);
	}
	
	public virtual void ReportAchievement (string achievement)
	{
		if (MainMenu.isOF && MainMenu.of.isUserLoggedIn())
			MainMenu.of.UnlockAchievement(int.Parse(achievement));
	}
}
