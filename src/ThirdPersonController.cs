/*
 * Runs a forward-moving runner character. Each frame while InGame.running is true, it turns held
 * keys or the Button* calls into latched flags. It then picks which animation to play or
 * cross-fade (run, jump, slide, dive, swing, tube_down, tube_up) from what is already playing and
 * how far it has got, and moves the transform forward by playerSpeed. Speed ramps up to maxSpeed,
 * then ramps down once Object_Collider.levelComplete is set, and the component disables itself
 * when speed drops below zero or lives run out. Start must run first, to load the audio clips and
 * find the hip and MainCamera children.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]

[System.Serializable]
public class ThirdPersonController : MonoBehaviour {
	
	public GameObject background1;
	public GameObject background2;
	
	public Light dirLight;
	
	/// <summary>
	/// These are normalizedTime thresholds, as fractions of a clip, that a playing move must pass
	/// before it can be interrupted; fadeTime is the CrossFade duration in seconds.
	/// </summary>
	float jumpLength = 0.6f;
	float slideLength = 0.4f;
	float diveLength = 0.85f;
	float swingLength = 0.4f;
	float tubeupLength = 0.8f;
	float fadeTime = 0.15f;
	
	int maxSpeed = 65;
	
	bool buttonPressed;
	
	/// <summary>
	/// These are latched flags: polled keys or the Button* methods set them, and a mouse release or
	/// key release clears them, so a held flag is acted on every frame.
	/// </summary>
	bool buttonUp, buttonDown, buttonRight, buttonUp2, buttonDown2;
	
	public static bool beingShocked;
	
	public static float currentSlidePitch;
	
	public static float playerSpeed;
	public static int playerLives;
	
	GameObject camera1;
	GameObject hip1;
	
	public static string swingState;
	public static string tubeState;
	
	public static int meters = 0;
	
	/// <summary>
	/// This starts equal to meters, so Update rewrites the meter label only when the whole-meter
	/// value changes.
	/// </summary>
	public static int oldMeters = meters;
	
	AudioClip heartbeat1;
	AudioClip heartbeat2;
	
	AudioClip slideClip;
	AudioClip tubeClip;
	
 	
	public virtual void Start () {

		heartbeat1 = Resources.Load("Audio/heartbeat1") as AudioClip;
		heartbeat2 = Resources.Load("Audio/heart_beat2") as AudioClip;
		
		slideClip = Resources.Load("Audio/slide1") as AudioClip;
		tubeClip = Resources.Load("Audio/tube") as AudioClip;
	
		hip1 = this.transform.Find("hip").gameObject;
	    camera1 = this.transform.Find("MainCamera").gameObject;
		
		transform.Translate(0, 0, 0);
		
		swingState = "none";
		tubeState = "up";
		
		beingShocked = false;
		
		currentSlidePitch = 1;
		
		playerSpeed = 0.1f;
		
		playerLives = 3;
		
		Object_Collider.playSteps = false;
		
		// The run clip stays frozen until Update raises playerSpeed, since its speed is always set
		// to playerSpeed/maxSpeed.
		animation["run"].speed = 0;
		
	}
	
	public virtual void Update () {
		
		
		if (InGame.running) {
			
			
		if(Input.GetMouseButtonUp(0)) {
			
			buttonUp = false;
			buttonDown = false;
			buttonRight = false;
			buttonUp2 = false;
			buttonDown2 = false;
			
		}	
			
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
			
			// Because this is an else-if chain, only the first held key in this order is latched
			// in a given frame.
			if(Input.GetKey ("up"))
			    buttonUp = true;
			else if (Input.GetKey ("down"))
				buttonDown = true;
			else if(Input.GetKey ("right"))
				buttonRight = true;
			else if(Input.GetKey ("a"))
				buttonUp2 = true;
			else if(Input.GetKey ("z"))
				buttonDown2 = true;
			
			
			if(Input.GetKeyUp ("up") || Input.GetKeyUp("down") || Input.GetKeyUp ("right") || Input.GetKeyUp("a") || Input.GetKeyUp("z")) {
			
			buttonUp = false;
			buttonDown = false;
			buttonRight = false;
			buttonUp2 = false;
			buttonDown2 = false;
			
			}
		}
			
		// tubeState values "pending_up" and "pending" are tested here but never assigned in this
		// class.
		if(tubeState == "pending_up") {
			
			animation.Play("tube_up");
			tubeState = "up";
			
		}
		
		if(animation.IsPlaying("slide") || animation.IsPlaying("shake") || animation.IsPlaying("die"))
			Object_Collider.playSteps = false;
		else {
			
			Object_Collider.playSteps = true;
			dirLight.intensity = 0.7f;
			
		}
		
		if(animation.IsPlaying("swing") && swingState == "none" && !(animation["swing"].normalizedTime <= 0.15f)) {
			animation.CrossFade("run");
		
		}
		
		// While the tube is down, or shake or die is playing, input causes no animation change.
		if(tubeState == "down") {} else {
			
		if(animation.IsPlaying("shake") || animation.IsPlaying("die")) {} else {
			
		if(animation.IsPlaying ("tube_down")) {
			
			if(tubeState == "up") {
			if(!(animation["tube_down"].normalizedTime <= 0.36f)) 	animation.CrossFade("run", fadeTime);
				}	
			else if(tubeState == "pending") {	
			// A tube_down still under 36% in "pending" commits to "down" and starts the tube
			// sound, which then blocks all move changes until tubeState changes.
			if(!(animation["tube_down"].normalizedTime >= 0.36f)) {
				tubeState = "down";
				audio.clip = tubeClip;
				audio.Play();
			}
			}
			
		} else if(animation.IsPlaying ("jump") || animation.IsPlaying("slide") || animation.IsPlaying("dive") || animation.IsPlaying("swing") || animation.IsPlaying("tube_up")) {
		
			// A move can be chained only once one of these clip states is past its threshold; for
			// example, a jump at normalizedTime 0.5 is still below jumpLength 0.6.
			if(animation["slide"].normalizedTime > slideLength || animation["swing"].normalizedTime > swingLength || animation["dive"].normalizedTime > diveLength || animation["jump"].normalizedTime > jumpLength || !(animation["tube_up"].normalizedTime <= tubeupLength)) {
				
			
			if(animation.IsPlaying("slide")) {
				
				// Holding down during a slide rewinds it to 0.2, extending the slide for as long
				// as the flag stays set.
				if(buttonUp)
				animation.Play("jump");
				else if(buttonRight)
					animation.Play("dive");
				else if(buttonUp2)
					animation.Play("swing");
				else if(buttonDown)
				animation["slide"].normalizedTime = 0.2f;
				
				
			}
			
			if(animation.IsPlaying("jump")) {
				
				if(buttonRight) {
				
					animation.Play("dive");
				// Starting the follow-up clip at 0.05 skips its first frames so it chains smoothly
				// from the jump.
				animation["dive"].normalizedTime = 0.05f;
					
				}
				else if(buttonUp2){
				
					animation.Play("swing");
					animation["swing"].normalizedTime = 0.1f;
				}
				
				
				else if(buttonDown)
					animation.Play("slide");
			}
			
			
			else if(animation.IsPlaying("swing")) {

				if(buttonUp) {
				
					animation.Play("jump");
				animation["jump"].normalizedTime = 0.05f;

					
				}
					
					
				else if(buttonRight) {
					
					animation.Play ("dive");
				animation["dive"].normalizedTime = 0.05f;
				
				}
				
				else if(buttonDown)
					animation.Play("slide");
				
				
			}
			
			
			else if(animation.IsPlaying("dive")) {
				
				if(buttonUp) 
					animation.Play("jump");
				else if(buttonDown)
					animation.Play("slide");
				else if(buttonUp2)
					animation.Play("swing");
				
				
				else if(buttonRight)
				animation["dive"].normalizedTime = 0;
			} else if(animation.IsPlaying("tube_up")) {
				
				if(buttonUp) 
					animation.CrossFade("jump", fadeTime);
				else if(buttonDown)
					animation.CrossFade("slide", fadeTime);
				else if(buttonUp2)
					animation.CrossFade("swing", fadeTime);
				
				
				else if(buttonRight)
				animation.CrossFade("dive", fadeTime);
			}
			}
		} else {
		
			// When no special move is playing, the latched flag picks the next move; with no flag
			// set, run is restarted if it has stopped.
			if(buttonUp) 
				animation.Play("jump");
			else if(buttonDown)
				animation.Play("slide");
			else if(buttonRight)
				animation.Play("dive");
			else if(buttonUp2) 
				animation.Play("swing");
			else if(buttonDown2)
				animation.Play("tube_down");
			else if(!animation.IsPlaying("run"))
				animation.Play("run");
			
		}
		}
		}
		
		transform.Translate(0, 0, playerSpeed * Time.deltaTime);
		// In these levels the backgrounds move at playerSpeed minus 3, clamped at 0, so at speed
		// 65 they travel 62 units per second.
		if (MainMenu.level == "SR_Level10" || MainMenu.level == "SR_Level11" || MainMenu.level == "SR_Level12" || MainMenu.level == "SR_RandomLevelRookie" || MainMenu.level == "SR_RandomLevelVeteran") {
			float bgSpeed = playerSpeed-3;
			if(bgSpeed < 0) bgSpeed = 0;
			background1.transform.Translate(0, 0, bgSpeed * Time.deltaTime);
			background2.transform.Translate(0, 0, bgSpeed * Time.deltaTime);
		}
		if(!Object_Collider.levelComplete) {
			
		// Ten world units on z make one meter, so z = 125 shows as 12.
		meters = (int)(transform.position.z/10);
			
	if(oldMeters != meters) {
			
			InGame.meterLabelText.Text = "" + meters;
			
			oldMeters = meters;
			
		}
		
		if(!(playerSpeed >= maxSpeed) && !(animation.IsPlaying("shake") || animation.IsPlaying("die"))) {
		// This step is per frame, not per second: from 0.1 the 44th step gives 64.6 and the 45th
		// gives 66.1, overshooting maxSpeed, so the run speed becomes about 1.02.
		playerSpeed += 1.5f;
		animation["run"].speed = playerSpeed/maxSpeed;
		}
		
		
		} else {
			
			// After the level is complete, speed falls by 0.6 per frame, and this script disables
			// itself once speed is negative.
			playerSpeed -= 0.6f;
			animation["run"].speed = playerSpeed/maxSpeed;
			
			if(playerSpeed < 0) {
				
				this.enabled = false;
				
			}
			
		}
		
		// A shock is one-shot: it plays shake, flashes the light to 8 and clears the flag; the
		// light returns to 0.7 once no slide, shake or die is playing.
		if(beingShocked == true) {
		
		animation.Play("shake");
		beingShocked = false;
		dirLight.intensity = 8;
		
		
		} else {
		
		if(playerLives < 1) {
			
			playerSpeed = 0;
			
			Object_Collider.slowMo = false;
			Time.timeScale = 1f;
			
			// The death sequence waits for any shake to finish, then disables the script so it
			// runs once.
			if(!animation.IsPlaying("shake")) {
				
				audio.clip = heartbeat2;
					
				audio.Play();
					
				dirLight.intensity = 0.7f;
				
				animation.Play("die");
				
				camera1.animation.Play("CameraDeath");
				
				this.enabled = false;
			}
		}
		
		}
		
		if(animation.IsPlaying("slide")) {
			
			// Pitch falls by 0.004 per sliding frame and is clamped at 0.7, which it reaches after
			// 75 frames from 1.
			currentSlidePitch -= 0.004f;
			
			if(currentSlidePitch < 0.7f)
				currentSlidePitch = 0.7f;
			
			audio.pitch = currentSlidePitch;
			
			audio.clip = slideClip;
			
			if (!audio.isPlaying) 
					audio.Play();
			
		} else {
			
			if(Object_Collider.slowMo) {
				
				currentSlidePitch = 0.5f;
				
			} else {
				
				
				
				// Audio is stopped only when the slide clip is loaded, so the heartbeat or tube
				// sounds are not cut off.
				if(audio.clip == slideClip)
					audio.Stop();
			
			currentSlidePitch = 1;
			
			}
		
		}
		
		}
		
		
	}
	
	/// <summary>
	/// These Button* entry points only set flags; the next mouse-button release clears them.
	/// </summary>
	public virtual void ButtonSwing () {
			
			buttonUp2 = true;
			
		
	}
	
	public virtual void ButtonTube () {
		
		buttonDown2 = true;
		
	}
	
	public virtual void ButtonJump () {
			
			buttonUp = true;
		
	}
	
	public virtual void ButtonSlide () {
		
			buttonDown = true;
		
	}
	
	public virtual void ButtonDive () {
			
			buttonRight = true;
		
	}
	
	
	
	
}
