using UnityEngine;

public class LevelRandom : MonoBehaviour
{
	private GameObject lastObstacle;
	private GameObject currentObstacle;
	private GameObject obstacle;

	private int obstacleType;
	private int lastObstacleType;
	private int obstacleCheck;
	private float lastGroundPos = 0.1f;
	private float nextGroundPos = 0.1f;
	private int meters;
	
	private int obstZ;
	private obstPrefs obstacleInst;
	
	private GameObject ground;
	
	private int tubeCount = 1;

	private int startLength = 250;

	public GameObject obstacleSwing1Prefab;
	
	public GameObject obstacleJump1Prefab;
	
	public GameObject obstacleSlideWide1Prefab;
	
	public GameObject obstacleSlide1Prefab;
	
	public GameObject obstacleDiveWide1Prefab;
	
	public GameObject obstacleDive1Prefab;

	public GameObject obstacleMove1Prefab;
	
	public GameObject obstacleTube1Prefab;
	
	public GameObject obstacleTube2Prefab;
	
	public GameObject objectGround1Prefab;
	
	public GameObject objectGround2Prefab;

	public GameObject target;

	public GameObject targetCamera;
	
	public GameObject backGround1;
	
	public GameObject backGround2;
	
	private GameObject bg;

	private float obstaclePadding = 10f;
	
	private GameObject groundPrefab;

	private bool postLevelStatus = false;
	
	// The function called when the game first starts to set up
	// First initialize a few variables we will be using
	// Get the overall length of the level and set the accumlate timer
	// Place start ground block by using prefab and vector.
	public virtual void Awake ()
	{
		if (MainMenu.level == "SR_RandomLevelRookie") 
		{
			obstaclePadding = 100;
			groundPrefab = objectGround2Prefab;
		}
		else
		{
			groundPrefab = objectGround1Prefab;
		}
		
		currentObstacle = obstacleJump1Prefab;

		target.transform.Translate(0, 0, 0);
		Instantiate(groundPrefab, new Vector3(0, 0, -100), Quaternion.identity);
		Instantiate(groundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		
		obstZ = (int)(obstZ + (obstaclePadding + startLength));
	}
	
	// If Rookie, do ground logic of switching in/out for background
	// Check to see if background1 or background2 is currently behind and if so switch
	// Then check if new background is # overlapping players z goal
	//    If so, set its z to be very far ahead
	//    Make it with the furthest right infront
	// 
	// Check player lives, if less than 1 and level post locked false then
	// Check to see what level/mode the player is on
	// Report achievements dependant on lengths in that level/mode
	// Check Player PrefData to see if meters player got were higher. If so set new meters and report score
	// Lock player level/mode lock so it only goes through loop once
	//
	// Check positioning for laying ground when player distance is # infront of last ground made
	// Since we have to make way too much ground at one time game would slow considerably with massive object amounts
	// Only place ground when approaching, not ahead
	// Set last ground pos to #
	//
	// Same except for obstacles, just placing
	public virtual void Update ()
	{
		if (MainMenu.level == "SR_RandomLevelRookie") 
		{
			if (backGround1.transform.position.z < backGround2.transform.position.z)
				bg = backGround1;
			else
				bg = backGround2;
			
			if (bg.transform.position.z - target.transform.position.z < -300)
			{	
				var v3 = bg.transform.position;
				v3.z += 450;
				bg.transform.position = v3;
			}
		}

		meters = (int)(target.transform.position.z/10);
			
		if (ThirdPersonController.playerLives < 1 && !postLevelStatus)
		{
			if (MainMenu.level == "SR_RandomLevelVeteran")
			{
				if (meters >= 200)
					ReportAchievement("802372");
				if (meters >= 500)
					ReportAchievement("802392");
				if (meters >= 1000)
					ReportAchievement("802402");
				if (meters >= 1500)
					ReportAchievement("802422");
			}
			else
			{
				if (meters >= 500)
					ReportAchievement("802382");
				if (meters >= 1000)
					ReportAchievement("802352");
				if (meters >= 2000)
					ReportAchievement("802362");
			}
				
			if (PlayerPrefs.GetInt(MainMenu.level) < meters)
			{
				PlayerPrefs.SetInt(MainMenu.level, meters);
				
				if (MainMenu.level == "SR_RandomLevelVeteran")
					ReportScore("616574", meters);
				
				if (MainMenu.level == "SR_RandomLevelRookie")
					ReportScore("616274", meters);
			}
			
			postLevelStatus = true;
		}
	
		if (target.transform.position.z > lastGroundPos - 70)
		{
			PlaceGround();
			lastGroundPos = nextGroundPos;
			nextGroundPos += 100;
		}
		
		if (target.transform.position.z > obstZ - 200)
		{
			if (MainMenu.level == "SR_RandomLevelRookie") 
			{
				obstaclePadding -= 1f;
				if (obstaclePadding < 8)
					obstaclePadding = 8;
				PlaceObstacle();
			}
			else
			{
				obstaclePadding -= 0.02f;
				if (obstaclePadding < 6)
					obstaclePadding = 6;
				PlaceObstacle();
			}
		}
	}

	// Instatiate a ground piece based off prefab and isnert into game where its supposed to go
	// After that destroy it after #
	public virtual void PlaceGround()
	{
		ground = (GameObject) Instantiate(groundPrefab, new Vector3(0, 0, nextGroundPos), Quaternion.identity);
		Destroy(ground, 60);
	}
	
	// Decide which type of obstacle to spawn in accordance with the position of the player
	// Dont go too excessive, make pulses of obstacles for player to actually feel like theres a "level"
	// Only make them appear in conjunction with a custom changeable padding value
	public virtual void PlaceObstacle()
	{
		if (tubeCount == 25)
		{
			obstacleType = 6;
		}
		else if (tubeCount == 31)
		{
			obstacleType = 7;
			tubeCount = 0;
		}	
		else
		{
			obstacleType = Random.Range (1, 5);
			
			if (Random.Range (0, 100) > 90)
				obstacleType = 5;	
			
			if (Random.Range (0, 100) > 95) {
				int x = Random.Range (1, 3);
				
				if (x == 1)
					obstacleType = 10;
				if (x == 2)
					obstacleType = 11;
			}
		}
		
		tubeCount++;
		
		CheckObstacleMultiple();
		
		while (obstacleCheck > 1)
		{
			CheckObstacleMultiple();
		}
		
		if (obstacleType == 1)
			currentObstacle = obstacleSlide1Prefab;
		else if (obstacleType == 2)
			currentObstacle = obstacleJump1Prefab;
		else if (obstacleType == 3)
			currentObstacle = obstacleMove1Prefab;
		else if (obstacleType == 4)
			currentObstacle = obstacleDive1Prefab;
		else if (obstacleType == 5)
			currentObstacle = obstacleSwing1Prefab;
		else if (obstacleType == 6)
			currentObstacle = obstacleTube1Prefab;
		else if (obstacleType == 7)
			currentObstacle = obstacleTube2Prefab;
		else if (obstacleType == 10)
			currentObstacle = obstacleDiveWide1Prefab;
		else if (obstacleType == 11)
			currentObstacle = obstacleSlideWide1Prefab;
			
		obstacle = (GameObject) Instantiate(currentObstacle, new Vector3(0, 0, 0), Quaternion.identity);
		obstacleInst = obstacle.GetComponent("obstPrefs") as obstPrefs;
		
		obstacle.transform.position = new Vector3(0, 0, obstZ + obstacleInst.obstOffset);	
				
		Destroy(obstacle, 30);

		obstZ = (int)(obstZ + (obstaclePadding + obstacleInst.obstPadding + obstacleInst.obstWidth));
	}
	
	// Check to see if members are the same
	// If they are up obstacleCheck by 1
	// If they arent set last one to current one  and set obstachECheck to 0
	// If we shown multiple set up new random obstacle
	public virtual void CheckObstacleMultiple()
	{
		if (lastObstacleType == 6 && obstacleType == 7)
			obstacleCheck++;
		else if (obstacleType == lastObstacleType)
		{
			obstacleCheck++;
		}
		else
		{
			lastObstacleType = obstacleType;
			obstacleCheck = 0;
		}
		
		if (obstacleCheck > 1)
			obstacleType = Random.Range (1, 6);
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
