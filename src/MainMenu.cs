/*
 * Runs the main menu scene: Awake restores saved progress, sound, vibration and leaderboard
 * choices from PlayerPrefs and sets up the level buttons, and public button handlers respond to
 * taps. A level handler fills static loading-screen texts and the scene name, then calls Loading,
 * which shows the loading panel and loads that scene. Panels are requested through static bring
 * flags, which Update turns into UIPanelManager.BringIn calls one per frame. The flags are static,
 * so a value set before a scene load is still set when the menu scene comes back.
 */
using System;
using System.Diagnostics;

[Serializable]
public class MainMenu : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// One above the highest playable level, read from the "Locked Level" pref; level N is playable
    /// only while lockedLevel &gt; N, so the first-run value of 2 leaves only level 1 open.
    /// </summary>
    private int lockedLevel = 0;
    /// <summary>
    /// Set by the web player checks in Awake; in this class it only decides whether a message is
    /// printed.
    /// </summary>
    private bool isPirated = false;
    /// <summary>
    /// Star thresholds: a saved level score must equal one of these exactly to earn a gold, silver
    /// or bronze star; any other value, including an unset 0, shows the empty star.
    /// </summary>
    private int fullScore = 100;
    private int mediumScore = 75;
    private int lowScore = 50;
    
    //Gui
    private UnityEngine.GameObject soundButton;
    private UnityEngine.GameObject vibrateButton;
    private UnityEngine.GameObject text1;
    private UnityEngine.GameObject text2;
    private UnityEngine.GameObject text3;
    private SpriteText text1Inst;
    private SpriteText text2Inst;
    private SpriteText text3Inst;
    private UIStateToggleBtn soundButtonInst;
    private UIStateToggleBtn vibrateButtonInst;
    private UnityEngine.GameObject panelMgr;
    private UIPanelManager panelMgrInst;
    
    //Object Toggles
    public static bool toggleSound = false;
    /// <summary>
    /// Read by Object_Collider before it vibrates the device when the player is shocked; kept in
    /// step with the "Vibrate" pref.
    /// </summary>
    public static bool toggleVibrate = false;
    
    //Bring in the panels
    public static bool bringMain = true;
    /// <summary>
    /// Pending panel requests handled by Update; bringMain starts true so the main panel appears on
    /// the first frame, and Loading sets bringPlay so the play panel appears when the menu is
    /// loaded again.
    /// </summary>
    public static bool bringPlay = false;
    
    //Level text variables
    public static string loadText1; 
    /// <summary>
    /// Loading-screen lines and scene choice written by the level handlers and read by Loading;
    /// they are static, so the last choice stays readable after the scene changes.
    /// </summary>
    public static string loadText2; 
    public static string loadText3;    
    public static string level;  
    public static int levelNumber;
    public static string[] levelName;
    
    //OF
    public static bool bringOF = false;
   
    
    
    
    /// <summary>
    /// Becomes true once the leaderboard facade has been initialised, either at startup for a
    /// player who opted in before or from OFYes.
    /// </summary>
    public static bool isOF = false;
    public static OpenFeintFacade of;
    string appName = "Stellar Escape";
    string key = "YOUR_OPENFEINT_KEY";
    string secret = "YOUR_OPENFEINT_SECRET";
    string id = "YOUR_OPENFEINT_APP_ID";
    // Use this for
    // initialization
    public virtual void Awake() {
        // Slow motion in a level sets timeScale to 0.5, so it is reset here in case the menu is
        // reached while slow motion is on.
        UnityEngine.Time.timeScale = 1;
        
        // Applies only to web player builds: a wrong player file name, or a full page address that
        // differs from the expected one (compared ignoring case), marks the copy as pirated.
        if(UnityEngine.Application.isWebPlayer) { 
            if(UnityEngine.Application.srcValue != "WebPlayer.unity3d") { 
                isPirated = true;
            }
               
            if(String.Compare(UnityEngine.Application.absoluteURL, "http://203.0.113.10/srtest/WebPlayer.unity3d", true) != 0) { 
                isPirated = true;
            }
               
            if(isPirated) { UnityEngine.MonoBehaviour.print("Pirated web player"); }
        }
        
        // The "of" pref is 0 until the player answers the leaderboard prompt, 1 if they accepted
        // and 2 if they declined; 0 queues the prompt panel, 1 initialises the facade, and 2 does
        // neither.
        if (UnityEngine.PlayerPrefs.GetInt("of") == 0)
            bringOF = true;
        else if (UnityEngine.PlayerPrefs.GetInt("of") == 1) {
            isOF = true;
            of = new OpenFeintFacade();
            of.Init(appName, key, secret, id, 1);
        }
        
        // Scene names indexed by levelNumber - 1; the first fifteen also serve as the PlayerPrefs
        // keys that hold each level's score for the star display.
        levelName = new string[17];
        levelName[0] = "SR_Level01";
        levelName[1] = "SR_Level02";
        levelName[2] = "SR_Level03";
        levelName[3] = "SR_Level04";
        levelName[4] = "SR_Level05";
        levelName[5] = "SR_Level06";
        levelName[6] = "SR_Level07";
        levelName[7] = "SR_Level08";
        levelName[8] = "SR_Level09";
        levelName[9] = "SR_Level10";
        levelName[10] = "SR_Level11";
        levelName[11] = "SR_Level12";
        levelName[12] = "SR_Level13";
        levelName[13] = "SR_Level14";
        levelName[14] = "SR_Level15";
        levelName[15] = "SR_RandomLevelRookie";
        levelName[16] = "SR_RandomLevelVeteran";
        
        // Every lookup below expects the named objects to exist in the menu scene, because the
        // results are used without null checks.
        panelMgr = UnityEngine.GameObject.Find("PanelManager");
        panelMgrInst = panelMgr.GetComponent("UIPanelManager") as UIPanelManager;
        
        soundButton = UnityEngine.GameObject.Find("ToggleSound");
        soundButtonInst = soundButton.GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn;
        vibrateButton = UnityEngine.GameObject.Find("ToggleVibrate");
        vibrateButtonInst = vibrateButton.GetComponent(typeof(UIStateToggleBtn)) as UIStateToggleBtn;
        
        text1 = UnityEngine.GameObject.Find("LoadText1");
        text1Inst = text1.GetComponent(typeof(SpriteText)) as SpriteText;
        text2 = UnityEngine.GameObject.Find("LoadText2");
        text2Inst = text2.GetComponent(typeof(SpriteText)) as SpriteText;
        text3 = UnityEngine.GameObject.Find("LoadText3");
        text3Inst = text3.GetComponent(typeof(SpriteText)) as SpriteText;
        
        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 means first run and the default of
        // 2 is written before it is read back.
        if(UnityEngine.PlayerPrefs.GetInt("Locked Level") == 0) {
            UnityEngine.PlayerPrefs.SetInt("Locked Level", 2);
        }
        lockedLevel = UnityEngine.PlayerPrefs.GetInt("Locked Level");
        
        // Sound pref: 0 is unset, 1 is on, 2 is off; after the first-run default is written, the
        // value-1 check that follows also matches, so the button, volume and flag end up
        // consistent either way.
        if(UnityEngine.PlayerPrefs.GetInt("Sound") == 0) {
            UnityEngine.PlayerPrefs.SetInt("Sound", 1);
            soundButtonInst.SetToggleState("On");
            UnityEngine.AudioListener.volume = 1;
            toggleSound = true;
        }
        if(UnityEngine.PlayerPrefs.GetInt("Sound") == 1) {
            toggleSound = true;
            soundButtonInst.SetToggleState("On");
            UnityEngine.AudioListener.volume = 1;
        }
        if(UnityEngine.PlayerPrefs.GetInt("Sound") == 2) {
            toggleSound = false;
            soundButtonInst.SetToggleState("Off");
            UnityEngine.AudioListener.volume = 0;
        }
        
        // Vibrate pref follows the same 0 unset, 1 on, 2 off scheme as sound.
        if(UnityEngine.PlayerPrefs.GetInt("Vibrate") == 0) { 
            UnityEngine.PlayerPrefs.SetInt("Vibrate", 1);
            vibrateButtonInst.SetToggleState("On");
            toggleVibrate = true;
        }
        if(UnityEngine.PlayerPrefs.GetInt("Vibrate") == 1) { 
            toggleVibrate = true;
            vibrateButtonInst.SetToggleState("On");
        }
        if(UnityEngine.PlayerPrefs.GetInt("Vibrate") == 2) { 
            toggleVibrate = false;
            vibrateButtonInst.SetToggleState("Off");
        }
            
        
        UnityEngine.GameObject Button = null;
        UnityEngine.Transform ButtonTransform = null;
        PackedSprite starSprite = null;
        
        // Builds the display for buttons ButtonLvl1 to ButtonLvl15: all five overlay sprites are
        // hidden first, then exactly one is shown; without the hiding step, sprites left from the
        // scene setup could overlap.
        for(int i = 1; i < 16; i++) {
            Button = UnityEngine.GameObject.Find("ButtonLvl" + i);
            ButtonTransform = Button.transform.Find("Locked");
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            ButtonTransform = Button.transform.Find("StarBronze");
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            ButtonTransform = Button.transform.Find("StarSilver");
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            ButtonTransform = Button.transform.Find("StarGold");
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            ButtonTransform = Button.transform.Find("StarEmpty");
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            
            // Example with lockedLevel 5: buttons 1 to 4 pass this test and show a star, buttons 5
            // to 15 show the lock.
            if(lockedLevel < i+1)
                ButtonTransform = Button.transform.Find("Locked");
            else {
                // Button i belongs to levelName[i-1], so button 1 reads the SR_Level01 score.
                int hiscore = UnityEngine.PlayerPrefs.GetInt(levelName[i-1]);
                
                if(hiscore == lowScore)
                    ButtonTransform = Button.transform.Find("StarBronze");
                else if(hiscore == mediumScore)
                    ButtonTransform = Button.transform.Find("StarSilver");
                else if(hiscore == fullScore)
                    ButtonTransform = Button.transform.Find("StarGold");
                else
                    ButtonTransform = Button.transform.Find("StarEmpty");
            }
            // ButtonTransform now points to the single overlay chosen above, either the lock or
            // one star.
            starSprite = ButtonTransform.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(false);
        }
        
        // The veteran endless mode opens when lockedLevel reaches 9, matching the lockedLevel <= 8
        // test in LevelEndlessVeteran.
        if(lockedLevel < 9) {
            Button = UnityEngine.GameObject.Find("VeteranSpriteLocked");
            starSprite = Button.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(false);
            Button = UnityEngine.GameObject.Find("VeteranSprite");
            starSprite = Button.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
        }
        else {
            Button = UnityEngine.GameObject.Find("VeteranSpriteLocked");
            starSprite = Button.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(true);
            Button = UnityEngine.GameObject.Find("VeteranSprite");
            starSprite = Button.gameObject.GetComponent("PackedSprite") as PackedSprite;
            starSprite.Hide(false);
        }
    }

    // Update is called once per frame
    public virtual void Update() {
        // Holding Escape (the Back key on Android) requests the exit panel on every frame it is
        // held.
        if(UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape))
            panelMgrInst.BringIn("PanelExit");
        
        // Only one panel request is handled per frame, in the order play, main, leaderboard
        // prompt; a prompt queued by Awake therefore appears one frame after the main panel.
        if(bringPlay) {
            panelMgrInst.BringIn("PanelPlay");
            bringPlay = false; 
        }
        else if(bringMain) {
            panelMgrInst.BringIn("PanelMain");
            bringMain = false;
        }
        else if(bringOF) {
            panelMgrInst.BringIn("PanelOF");
            bringOF = false;
        }
    }
    
    /// <summary>
    /// Opens the leaderboard dashboard for a player who has opted in; otherwise it shows the prompt
    /// panel again so they can opt in.
    /// </summary>
    public virtual void ButtonScores() {
        if (UnityEngine.PlayerPrefs.GetInt("of") == 1)
            of.OpenDashboard();
        else
            panelMgrInst.BringIn("PanelOF");
    }
    
    //Level functions
    public virtual void Level1() {
        // Level 1 is always unlocked, so it loads with no lockedLevel check.
        loadText1 = "LEVEL 1";
        loadText2 = "STORAGE AREA \n240 m";
        loadText3 = "Only use jump and slide on this level.";
        level = "SR_Level01";
        levelNumber = 1;
        Loading();
    }
    
    public virtual void Level2() {
        loadText1 = "LEVEL 2";
        loadText2 = "STORAGE AREA \n250 m";
        loadText3 = "On this level you will have to start using dive as well.";
        level = "SR_Level02";
        levelNumber = 2;
        // The empty branch ignores taps on a locked level; the level loads only when lockedLevel >
        // levelNumber, and the same check is repeated in every handler up to Level15.
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level3() {
        loadText1 = "LEVEL 3";
        loadText2 = "STORAGE AREA \n250 m";
        loadText3 = "By using swing on your left hand side you will swing from the green bar in the ceiling.";
        level = "SR_Level03";
        levelNumber = 3;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level4() {
        loadText1 = "LEVEL 4";
        loadText2 = "NAVIGATION \n280 m";
        loadText3 = "Jump down a tube to avoid obstacles. Just press down on your left hand side.";
        level = "SR_Level04";
        levelNumber = 4;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level5() {
        loadText1 = "LEVEL 5";
        loadText2 = "NAVIGATION \n300 m";
        loadText3 = "Watch out for moving obstacles.";
        level = "SR_Level05";
        levelNumber = 5;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level6() {
        loadText1 = "LEVEL 6";
        loadText2 = "NAVIGATION \n310 m";
        loadText3 = "Get your timing right.\nYou will encounter some extra wide obstacles.";
        level = "SR_Level06";
        levelNumber = 6;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level7() {
        loadText1 = "LEVEL 7";
        loadText2 = "LABORATORY \n310 m";
        loadText3 = "Watch out for the ending...";
        level = "SR_Level07";
        levelNumber = 7;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level8() {
        loadText1 = "LEVEL 8";
        loadText2 = "LABORATORY \n310 m";
        loadText3 = "Now things are getting tricky."; 
        level = "SR_Level08";
        levelNumber = 8;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level9() {
        loadText1 = "LEVEL 9";
        loadText2 = "LABORATORY \n310 m";
        loadText3 = "You have passed the easy parts...";
        level = "SR_Level09";
        levelNumber = 9;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level10() {
        loadText1 = "LEVEL 10";
        loadText2 = "SPACE VIEW \n310 m";
        loadText3 = "At least the view is nice. Too bad you don't have time to stay and look.";
        level = "SR_Level10";
        levelNumber = 10;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level11() {
        loadText1 = "LEVEL 11";
        loadText2 = "SPACE VIEW \n310 m";
        loadText3 = "You are heading towards some very interesting combos, good luck!";
        level = "SR_Level11";
        levelNumber = 11;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level12() {
        loadText1 = "LEVEL 12";
        loadText2 = "SPACE VIEW \n310 m";
        loadText3 = "You made it this far, Which means you are very good indeed. But will you make it all the way?";
        level = "SR_Level12";
        levelNumber = 12;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }

    public virtual void Level13() {
        loadText1 = "LEVEL 13";
        loadText2 = "THE HANGAR \n310 m";
        loadText3 = "Finally in the hangar, your ship should be around here somewhere.";
        level = "SR_Level13";
        levelNumber = 13;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level14() {
        loadText1 = "LEVEL 14";
        loadText2 = "THE HANGAR \n310 m";
        loadText3 = "Hang in there, you are getting close!";
        level = "SR_Level14";
        levelNumber = 14;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    public virtual void Level15() {
        loadText1 = "LEVEL 15";
        loadText2 = "THE HANGAR \n310 m";
        loadText3 = "This is the last one, you will soon be at your ship.\n\nEasier said than done though...";
        level = "SR_Level15";
        levelNumber = 15;
        if(lockedLevel <= levelNumber) {
        }
        else
            Loading();
    }
    
    //Veteran rookie select
    public virtual void LevelEndlessRookie() {
        loadText1 = "ENDLESS";
        loadText2 = "ROOKIE ENDLESS";
        loadText3 = "See how far you can go.";
	// The rookie mode keeps its own name in level and its own levelNumber 16, although Loading
	// opens the veteran random scene for both endless modes.
	level = "SR_RandomLevelRookie";
	levelNumber = 16;
        Loading();
    }
    
    public virtual void LevelEndlessVeteran() {
        loadText1 = "ENDLESS";
        loadText2 = "VETERAN ENDLESS";
        loadText3 = "See how far you can go on this one. " + 
            "Obstacles are very close together. " + 
            "If you wanted casual you should have stayed with the rookies.";
	level = "SR_RandomLevelVeteran";
        levelNumber = 17;
        // Veteran endless needs lockedLevel of at least 9, the same condition that shows the
        // unlocked veteran sprite in Awake.
        if(lockedLevel <= 8) {
        }
        else
            Loading();
    }
    
    
    
    
    
    /// <summary>
    /// Called only after a handler has set level and the three load texts.
    /// </summary>
    public virtual void Loading() {
        // Set before the scene changes so that, when the menu scene is loaded again, Update opens
        // the play panel instead of the main one.
        bringPlay = true;
        panelMgrInst.BringIn("PanelLoading");
        text1Inst.Text = loadText1;
        text2Inst.Text = loadText2;
        text3Inst.Text = loadText3;
        // Both endless modes load the SR_RandomLevelVeteran scene; only the static level and
        // levelNumber values tell them apart.
        if(level=="SR_RandomLevelRookie")
            UnityEngine.Application.LoadLevel("SR_RandomLevelVeteran");

        else
            UnityEngine.Application.LoadLevel(level);
    }
    
    /// <summary>
    /// The button has already switched state when this runs, so its new StateName is read; "Off"
    /// mutes the audio and stores 2, any other state unmutes it and stores 1. A stored 0 is never
    /// written again, so the first-run default applies only once.
    /// </summary>
    public virtual void ToggleSound() {
        if(soundButtonInst.StateName == "Off") {
            toggleSound = false;
            UnityEngine.AudioListener.volume = 0;
            UnityEngine.PlayerPrefs.SetInt("Sound", 2);
        }
        else {
            toggleSound = true;
            UnityEngine.AudioListener.volume = 1;
            UnityEngine.PlayerPrefs.SetInt("Sound", 1);
        }
    }
    
    /// <summary>
    /// Same pattern as ToggleSound, except that "On" is the state tested first.
    /// </summary>
    public virtual void ToggleVibrate() {
        if(vibrateButtonInst.StateName == "On") {
            toggleVibrate = true;
            UnityEngine.PlayerPrefs.SetInt("Vibrate", 1);
        }
        else {
            toggleVibrate = false;
            UnityEngine.PlayerPrefs.SetInt("Vibrate", 2);
        }
    }
    
    public virtual void ButtonYes() {
        // Ends the app by killing its own process, so no further scene or frame code runs.
        Process.GetCurrentProcess().Kill();
    }
    
    public virtual void OFYes() {
        // Saving 1 makes the next Awake initialise the leaderboard without asking again.
        UnityEngine.PlayerPrefs.SetInt("of", 1);
        isOF = true;
        of = new OpenFeintFacade();
        of.Init(appName, key, secret, id, 2);
    }
    /// <summary>
    /// Saving 2 stops Awake from queuing the leaderboard prompt; the player can still reach it
    /// through ButtonScores.
    /// </summary>
    public virtual void OFNo() {
        UnityEngine.PlayerPrefs.SetInt("of", 2);
    }

}
