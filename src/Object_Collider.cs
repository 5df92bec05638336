/*
 * Attached to level objects, it decides by the object's own name what happens when the player's
 * body parts enter its trigger: footstep sounds, slow motion, tube and swing states, level
 * completion, or a shock that costs a life. Its state is static and shared through
 * ThirdPersonController, InGame and MainMenu fields, so every copy reads and writes the same
 * flags. Awake resets those flags when a level loads, because statics last across scene loads,
 * and OnTriggerExit undoes a pending tube or swing state when the player leaves without acting.
 */
using System;

[Serializable]
public class Object_Collider : UnityEngine.MonoBehaviour
{
    
    //Audio clips
    private UnityEngine.AudioClip shockSound;
    private UnityEngine.AudioClip step_l1;
    private UnityEngine.AudioClip step_l2;
    private UnityEngine.AudioClip step_r1;
    private UnityEngine.AudioClip step_r2;
    private UnityEngine.AudioClip heartbeat1;
    private UnityEngine.AudioClip heartbeat2;
    private UnityEngine.AudioClip swingClip;
    private UnityEngine.AudioClip tubeClip;
    private UnityEngine.AudioClip slowmoClip;
	
    //Public variables
    public static bool playSteps = true;
    /// <summary>
    /// After a shock this stays false until Time.time passes shockTimer, giving a short window in
    /// which other obstacles do no harm.
    /// </summary>
    public static bool shockable = true;
    public static bool slowMo = false;
    public static bool levelComplete = false;
    public static bool gameOver = false;
    public static bool pausable = true;

    //Timers
    public static float shockTimer = 0;
    /// <summary>
    /// Set to Time.time when the level is completed or the game is over, so the moment of the event
    /// is known.
    /// </summary>
    public static float endTimer = 10000;
    public static float gameOverTimer = 10000;

    // Use this for initialization
    public virtual void Awake()
    {


        //Load audio clips
        heartbeat1 = UnityEngine.Resources.Load("Audio/heart_beat1") as UnityEngine.AudioClip;
        // Loaded by path from a Resources folder; a missing file leaves the field null.
        heartbeat2 = UnityEngine.Resources.Load("Audio/heart_beat2") as UnityEngine.AudioClip;
        shockSound = UnityEngine.Resources.Load("Audio/electric_sound") as UnityEngine.AudioClip;
        step_l1 = UnityEngine.Resources.Load("Audio/step_left1") as UnityEngine.AudioClip;
        step_l2 = UnityEngine.Resources.Load("Audio/step_left2") as UnityEngine.AudioClip;
        step_r1 = UnityEngine.Resources.Load("Audio/step_right1") as UnityEngine.AudioClip;
        step_r2 = UnityEngine.Resources.Load("Audio/step_right2") as UnityEngine.AudioClip;
        swingClip = UnityEngine.Resources.Load("Audio/epalm-swing-1") as UnityEngine.AudioClip;
        tubeClip = UnityEngine.Resources.Load("Audio/tubeOut") as UnityEngine.AudioClip;
        slowmoClip = UnityEngine.Resources.Load("Audio/slowmo1") as UnityEngine.AudioClip;
        
        //Reset Variables
        // Only the copies that wake with a newly loaded level reset these, so it does not start with
        // slow motion, completion or game over left from an earlier run; copies made later keep them.
        if (UnityEngine.Time.timeSinceLevelLoad > 0)
            return;
        slowMo = false;
        playSteps = true;
        levelComplete = false;
        gameOver = false;
        endTimer = 10000;
        gameOverTimer = 10000;
    }

    /// <summary>
    /// Audio pitch is set first so every sound below matches the time scale: half pitch while slow
    /// motion has timeScale at 0.5.
    /// </summary>
    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {

        //Pitch sound effects if slow motion is not activated change to normal pitch
        if (slowMo == true)
            other.audio.pitch = 0.5f;
        else
            other.audio.pitch = 1f;

        // Invulnerability ends on the first trigger after shockTimer; with a shock at t = 10,
        // shockTimer is 12.1, a hit at 11 does nothing, and a hit at 12.5 costs a life.
        if (UnityEngine.Time.time > shockTimer)
            shockable = true;
        
        /* Obstacle Script */
        if (name == "Obstacle_Swing1_prefab(Clone)" || name == "Obstacle_Swing1_prefab")
        {
            // The "(Clone)" names cover copies made at runtime as well as objects placed in the
            // scene; only the head collider starts a swing.
            if (other.name == "head")
            {
                ThirdPersonController.swingState = "pending";
            }
        }
        
        else if (name == "Obstacle_Tube1_prefab(Clone)" || name == "Obstacle_Tube1_prefab")
        {
            // A tube entry is offered only while the tube state is "up"; OnTriggerExit turns
            // "pending" back into "up" if it was not used.
            if (other.name == "head" && ThirdPersonController.tubeState == "up")
            {
                ThirdPersonController.tubeState = "pending";
            }
        }
        
        else if (name == "Obstacle_Tube2_prefab(Clone)" || name == "Obstacle_Tube2_prefab")
        {
            if (other.name == "head")
            {
                // The tube sound below plays for any collider that enters, not only the head.
                ThirdPersonController.tubeState = "pending_up";
            }

            other.audio.PlayOneShot(tubeClip);
        }
        
        else if (name == "Object_SlowmoStart_prefab")
        {
            if (other.name == "head")
            {
                // Slow motion halves Time.timeScale; later trigger sounds get half pitch through
                // the check at the top of this method.
                other.audio.PlayOneShot(slowmoClip);
                UnityEngine.Time.timeScale = 0.5f;
                slowMo = true;
            }
        }
        
        else if (name == "Object_SlowmoStop_prefab")
        {
            if (other.name == "head")
            {
                UnityEngine.Time.timeScale = 1;
                slowMo = false;
                other.audio.pitch = -1;
                other.audio.PlayOneShot(slowmoClip);
                other.audio.pitch = 1;
            }
        }
        
        else if (name == "Object_Ground_End_prefab")
        {
            // Completion counts only once more than 100 meters have been run.
            if (other.name == "head" && ThirdPersonController.meters > 100)
            {
                levelComplete = true;
                endTimer = UnityEngine.Time.time;
            }
        }

        else if (name.IndexOf("Object_Ground") != -1) {
            // This substring test would also match Object_Ground_End_prefab, which is why that
            // name is tested in the branch above first.
            if (playSteps)
            {
                // Random.Range with int arguments excludes the maximum, so stepNumber is 1 or 2
                // and picks one of two clips for each foot.
                int stepNumber = UnityEngine.Random.Range(1, 3);
                if (other.name == "L_toes")
                {
                    if (stepNumber == 1)
                        other.audio.PlayOneShot(step_l1);
                    if (stepNumber == 2)
                        other.audio.PlayOneShot(step_l2);
                }
                else if (other.name == "R_toes")
                {
                    if (stepNumber == 1)
                        other.audio.PlayOneShot(step_r1);
                    if (stepNumber == 2)
                        other.audio.PlayOneShot(step_r2);
                }
            }
        }
        
        else if (name == "black23") {
            // Replaces the collider's looping clip with the swing sound and starts it only if
            // nothing is playing, so repeated entries do not restart it.
            other.audio.clip = swingClip;

            if (!other.audio.isPlaying)
                other.audio.Play();
        }

        //Obstacles always connected with this script (default)
        else if (shockable)
        {
            // Any object not matched by name above counts as a hazard; lives go 3, 2, 1, 0 and
            // each drop swaps one life icon for a dead icon.
            ThirdPersonController.playerLives--;
            ThirdPersonController.beingShocked = true;
            // At 0 lives, slow motion is cleared and the game-over time is recorded.
            if (ThirdPersonController.playerLives == 2)
            {
                InGame.life1Inst.Hide(true);
                InGame.dead1Inst.Hide(false);
            }
            if (ThirdPersonController.playerLives == 1)
            {
                InGame.life2Inst.Hide(true);
                InGame.dead2Inst.Hide(false);
            }
            if (ThirdPersonController.playerLives == 0)
            {
                InGame.life3Inst.Hide(true);
                InGame.dead3Inst.Hide(false);
                other.audio.pitch = 1;
                slowMo = false;
                gameOver = true;
                gameOverTimer = UnityEngine.Time.time;
            }
            other.audio.PlayOneShot(shockSound);
            shockable = false;
            // Starts the 2.1 second window in which further hits are ignored and stops the
            // player's forward speed.
            shockTimer = UnityEngine.Time.time + 2.1f;
            ThirdPersonController.playerSpeed = 0;
            
            // Vibration follows the menu setting stored in MainMenu.toggleVibrate.
            if(MainMenu.toggleVibrate)
            	UnityEngine.iPhoneUtils.Vibrate();
        }
    }

    /// <summary>
    /// Only the head leaving matters: an unused tube entry goes back to "up", and the swing state
    /// is cleared.
    /// </summary>
    public virtual void OnTriggerExit(UnityEngine.Collider other)
    {
        if (other.name == "head")
        {
            // Only a "pending" state is reverted; a state the player has already advanced is left
            // alone.
            if (name == "Obstacle_Tube1_prefab(Clone)" || name == "Obstacle_Tube1_prefab")
                if (ThirdPersonController.tubeState == "pending")
                    ThirdPersonController.tubeState = "up";
        
            if (name == "Obstacle_Swing1_prefab(Clone)" || name == "Obstacle_Swing1_prefab")
                ThirdPersonController.swingState = "none";
        }
    }
}
