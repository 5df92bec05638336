using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class InGame : MonoBehaviour
{	
	public static Camera uiCamera;
	
	public static bool running = false;
	public static bool reloading = false;
	
	public static SpriteText meterLabelText;
	public static SpriteText fpsTextInst;
	
	public static string fpsLabelText = "";

	public static SpriteText endText1Inst;
	public static SpriteText endText2Inst;
	public static SpriteText endText3Inst;
	
	public static SpriteText compText1Inst;
	public static SpriteText compText2Inst;
	public static SpriteText compText3Inst;
	
	public static PackedSprite life1Inst;
	public static PackedSprite life2Inst;
	public static PackedSprite life3Inst;
	
	public static PackedSprite dead1Inst;
	public static PackedSprite dead2Inst;
	public static PackedSprite dead3Inst;
	
	private AudioClip heartbeat1;
	
	private GameObject life1;
	private GameObject life2;
	private GameObject life3;
	
	private GameObject dead1;
	private GameObject dead2;
	private GameObject dead3;
	
	private GameObject meterText;
	private GameObject fpsText;
	
	private GameObject endText1;
	private GameObject endText2;
	private GameObject endText3;
	
	private GameObject compText1;
	private GameObject compText2;
	private GameObject compText3;
	
	private GameObject star1;
	private GameObject star2;
	private GameObject star3;
	
	private PackedSprite star1Inst;
	private PackedSprite star2Inst;
	private PackedSprite star3Inst;

	private AudioClip musicClip;

	public static bool loading = true;
	
	private GameObject panelManager;
	public static UIPanelManager panelManagerInst;
	private bool finished = false;
	
	//SpriteText Stuff
	private GameObject text1;
	private GameObject text2;
	private GameObject text3;
	private SpriteText text1Inst;
	private SpriteText text2Inst;
	private SpriteText text3Inst;
		
	// Called right when game starts to set up connections
	// Stops sound
	// Sets heartbeat sound to play during slowing down of wolf
	// Gets load text and sets its
	// Gets all GameObject names imported from PackedSprite
	// Sets reference of those GameObjects
	// GetComponent of all references so when we set PackedSprite values we have references
	// Hide any unimportant PackedSprite GameObjects
	// Sets meter to 0
	// Sets loading to true
	// Sets finish to false
	public virtual void Awake ()
	{
		AudioListener.volume = 0f;
		Time.timeScale = 1.0f;
		if (PlayerPrefs.GetInt("Sound") == 1)
			AudioListener.volume = 1f;
		
		heartbeat1 = Resources.Load("Audio/heart_beat1") as AudioClip;
		musicClip = Resources.Load("Audio/alranix-game-1") as AudioClip;

		uiCamera = GameObject.Find("UI_Camera").camera;
		uiCamera.clearFlags = CameraClearFlags.SolidColor;

		text1 = GameObject.Find("LoadText1");
		text1Inst = text1.GetComponent(typeof(SpriteText)) as SpriteText;
		
		text2 = GameObject.Find("LoadText2");
		text2Inst = text2.GetComponent(typeof(SpriteText)) as SpriteText;
		
		text3 = GameObject.Find("LoadText3");
		text3Inst = text3.GetComponent(typeof(SpriteText)) as SpriteText;

		panelManager = GameObject.Find("GUI_Ingame");

		life1 = GameObject.Find("Life1");
		life2 = GameObject.Find("Life2");
		life3 = GameObject.Find("Life3");
		
		dead1 = GameObject.Find("Dead1");
		dead2 = GameObject.Find("Dead2");
		dead3 = GameObject.Find("Dead3");
		
		meterText = GameObject.Find("MeterText");
		fpsText = GameObject.Find("FPSText");
		
		endText1 = GameObject.Find("EndText1");
		endText2 = GameObject.Find("EndText2");
		endText3 = GameObject.Find("EndText3");
		
		compText1 = GameObject.Find("CompText1");
		compText2 = GameObject.Find("CompText2");
		compText3 = GameObject.Find("CompText3");
		
		star1 = GameObject.Find("Star1");
		star2 = GameObject.Find("Star2");
		star3 = GameObject.Find("Star3");

		panelManagerInst = panelManager.GetComponent("UIPanelManager") as UIPanelManager;

		life1Inst = life1.GetComponent("PackedSprite") as PackedSprite;
		life2Inst = life2.GetComponent("PackedSprite") as PackedSprite;
		life3Inst = life3.GetComponent("PackedSprite") as PackedSprite;
		
		dead1Inst = dead1.GetComponent("PackedSprite") as PackedSprite;
		dead2Inst = dead2.GetComponent("PackedSprite") as PackedSprite;
		dead3Inst = dead3.GetComponent("PackedSprite") as PackedSprite;
		
		meterLabelText = meterText.GetComponent("SpriteText") as SpriteText;
		fpsTextInst = fpsText.GetComponent("SpriteText") as SpriteText;
		
		endText1Inst = endText1.GetComponent("SpriteText") as SpriteText;
		endText2Inst = endText2.GetComponent("SpriteText") as SpriteText;
		endText3Inst = endText3.GetComponent("SpriteText") as SpriteText;
		
		compText1Inst = compText1.GetComponent("SpriteText") as SpriteText;
		compText2Inst = compText2.GetComponent("SpriteText") as SpriteText;
		compText3Inst = compText3.GetComponent("SpriteText") as SpriteText;
		
		star1Inst = star1.GetComponent("PackedSprite") as PackedSprite;
		star2Inst = star2.GetComponent("PackedSprite") as PackedSprite;
		star3Inst = star3.GetComponent("PackedSprite") as PackedSprite;

		dead1Inst.Hide(true);
		dead2Inst.Hide(true);
		dead3Inst.Hide(true);
		
		star3Inst.Hide(true);
		star2Inst.Hide(true);
		star1Inst.Hide(true);

		meterLabelText.Text = "0";

		loading = true;
		finished = false;

		text1Inst.Text = MainMenu.loadText1;
		text2Inst.Text = MainMenu.loadText2;
		text3Inst.Text = MainMenu.loadText3;

		if (reloading)
		{
			running = true;	
		}
		else
		{
			running = false;
		}
	}
	
	
	// This function is our Update handler for this script
	// If reloading do
	// Bring in the InGame Panel no matter where it was before
	// Set reload to false
	// Set clearflags to 4 so UI shows
	//
	// If running do
	// If game over play
	// Stop music
	// Checks to see if game over sound is finsihed
	// If it is do
	// Set running to false
	// Set text values for next panel
	// If veteran mode is being played do
	// Set endtext1 to veteran mode
	// Set endtext2 to score
	// Set endtext3 to meters
	//
	// This time check for rookie values
	// If Random rookie is being played do
	// Set endtext1 to rookie mode
	// Set endtext2 to score
	// Set endtext3 to meters
	//
	// If any other level play do
	// Set endtext1 to level number plus feild
	// Set endtext2 to score
	// Set endtext3 to meters/levellength
	//
	// After setting end values bring in the end panel
	//
	// If game not over but level is do
	// If game is not paused do
	// Check to see if wolf is currently using heartbeat sound
	// If it is stop it, change the clip to the music clip and start music clip up
	//
	// Else if game is paused and music slowed do
	// Check if music clip is playing
	// If it is do as above but stop music with heartbeat
	// 
	// Else if game is over do check so game ends a little after collision
	// If Level Complete hasn't finsihed set finished to true
	// If finsihed do
	// Set running to false
	// Set completed text for next panel
	// Force star value to be correct
	// Set finsihed to false to stop loop
	// Check level to see if at end of game
	// Bring panel in
	public virtual void Update ()
	{
		if (reloading)
		{
			panelManagerInst.BringIn("PanelIngame");
			reloading = false;
			uiCamera.clearFlags = CameraClearFlags.Nothing;
		}
		
		if (running)
		{
			if (Object_Collider.gameOver)
			{
				audio.Stop();
				
				if (Object_Collider.gameOverTimer + 1.5f >= Time.time)
				{

				}
				else
				{
					running = false;
					endText2Inst.Text = "Score: 0";
					endText3Inst.Text = "" + Level.levelLength;
					
					if (MainMenu.level == "SR_RandomLevelVeteran")
					{
						endText1Inst.Text = "Endless Veteran Mode";
						endText2Inst.Text = "Score: " + meterLabelText.Text;
						endText3Inst.Text = "Meters: " + meterLabelText.Text;
					}
					else if (MainMenu.level == "SR_RandomLevelRookie")
					{
						endText1Inst.Text = "Endless Rookie Mode";
						endText2Inst.Text = "Score: " + meterLabelText.Text;
						endText3Inst.Text = "Meters: " + meterLabelText.Text;
					}
					else
					{
						endText1Inst.Text = "Level " + MainMenu.levelNumber + " Failed";
						endText2Inst.Text = "Score: 0";
						endText3Inst.Text = "Meters: " + meterLabelText.Text + "/" + Level.levelLength;
					}

					panelManagerInst.BringIn("PanelEnd");
				}
			}
			else
			{
				if (!Object_Collider.levelComplete)
				{
					if (Time.timeScale == 1)
					{
						if (audio.clip == heartbeat1)
						{
							audio.Stop();
							audio.clip = musicClip;
							audio.Play();
						}
					}
					else if (Time.timeScale == 0.5)
					{
						if (audio.clip == musicClip)
						{
							audio.Stop();
							audio.clip = heartbeat1;
							audio.Play();
						}
					}					
				}
				else
				{
					if (Object_Collider.endTimer + 1.5f >= Time.time)
					{
	
					}
					else
					{
						if (Object_Collider.levelComplete)
							finished = true;
						
						if (finished)
						{
							running = false;
							compText1Inst.Text = "Level " + MainMenu.levelNumber + " Completed";
							compText2Inst.Text = "Score: " + Level.levelScore;
							compText3Inst.Text = "Meters: " + Level.levelLength + "/" + Level.levelLength;
							
							if (Level.levelScore == 100)
								star3Inst.Hide(false);
							if (Level.levelScore == 75)
								star2Inst.Hide(false);
							if (Level.levelScore == 50)
								star1Inst.Hide(false);
							
							finished = false;
							
							if (MainMenu.level == "SR_Level15")
								panelManagerInst.BringIn("PanelGameFinished");
							else
								panelManagerInst.BringIn("PanelComplete");
						}
					}					
				}
			}
		}
	}
	
	// Hide Start panel and set level to running
	public virtual void ButtonStart()
	{
		uiCamera.clearFlags = CameraClearFlags.Nothing;
		running = true;
		loading = false;
		reloading = false;
		if (MainMenu.toggleSound)
			AudioListener.volume = 1f;
	}
	
	// Stop game when pause
	public virtual void ButtonPause()
	{
		Time.timeScale = 0.0f;
	}
	
	// Resume game time when resume
	public virtual void ButtonResume()
	{
		Time.timeScale = 1.0f;
	}
	
	// Retry level by bringing it back in
	// If level on rookie endless mode adjust for level name
	public virtual void ButtonRetry()
	{
		reloading = true;

		if (MainMenu.level == "SR_RandomLevelRookie")
			Application.LoadLevel("SR_RandomLevelVeteran");
		else
			Application.LoadLevel(MainMenu.level);
	}
	
	// When we bring the next panel in it just does a reload
	// First check to see what level we were at then set the next level one
	// After that reload
	public virtual void ButtonNext()
	{
		if (MainMenu.level == "SR_Level14")
		{
			MainMenu.level = "SR_Level15";
			MainMenu.levelNumber = 15;
		}	
		else if (MainMenu.level == "SR_Level13")
		{
			MainMenu.level = "SR_Level14";
			MainMenu.levelNumber = 14;
		}
		
		else if (MainMenu.level == "SR_Level12")
		{
			MainMenu.level = "SR_Level13";
			MainMenu.levelNumber = 13;
		}
		
		else if (MainMenu.level == "SR_Level11")
		{
			MainMenu.level = "SR_Level12";
			MainMenu.levelNumber = 12;
		}
		
		else if (MainMenu.level == "SR_Level10")
		{
			MainMenu.level = "SR_Level11";
			MainMenu.levelNumber = 11;
		}
		
		else if (MainMenu.level == "SR_Level09")
		{
			MainMenu.level = "SR_Level10";
			MainMenu.levelNumber = 10;
		}
		
		else if (MainMenu.level == "SR_Level08")
		{
			MainMenu.level = "SR_Level09";
			MainMenu.levelNumber = 9;
		}
		
		else if (MainMenu.level == "SR_Level07")
		{
			MainMenu.level = "SR_Level08";
			MainMenu.levelNumber = 8;
		}
		
		else if (MainMenu.level == "SR_Level06")
		{
			MainMenu.level = "SR_Level07";
			MainMenu.levelNumber = 7;
		}
		
		else if (MainMenu.level == "SR_Level05")
		{
			MainMenu.level = "SR_Level06";
			MainMenu.levelNumber = 6;
		}
		
		else if (MainMenu.level == "SR_Level04")
		{
			MainMenu.level = "SR_Level05";
			MainMenu.levelNumber = 5;
		}
		
		else if (MainMenu.level == "SR_Level03")
		{
			MainMenu.level = "SR_Level04";
			MainMenu.levelNumber = 4;
		}
		
		else if (MainMenu.level == "SR_Level02")
		{
			MainMenu.level = "SR_Level03";
			MainMenu.levelNumber = 3;
		}
		
		else if (MainMenu.level == "SR_Level01")
		{
			MainMenu.level = "SR_Level02";
			MainMenu.levelNumber = 2;
		}
		
		reloading = true;
		Application.LoadLevel(MainMenu.level);
	}
	
	// Brings menu back and loads menu
	public virtual void ButtonMenu()
	{
		Time.timeScale = 0.0f;
		panelManagerInst.BringIn("PanelTempLoading");
		
		reloading = false;
		MainMenu.bringPlay = true;
		
		Application.LoadLevel("SR_MainMenu");
	}
}
