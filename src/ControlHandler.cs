/*
 * Collects touch, keyboard, gamepad, on-screen joystick and device-tilt input into public static
 * flags and 0–1 amounts each frame, and shows or hides the on-screen control widgets. Update first
 * clears every flag. It then ORs in each enabled source and applies the analogue stick, tilt,
 * dead-zone and special-brake steps in that order, so later steps override earlier amounts. Static
 * methods reach the scene instance through self, which Start assigns, and most of them do nothing
 * until then. gear_forwards, tilt_enabled and the camera index are statics that outlive the
 * instance, and setTilt also stores the tilt choice in PlayerPrefs.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour
{
	public static bool controlSchemeWasChosen = false;
	/// <summary>
	/// Current gear. While false, the special brake and no-hands tilt swap the roles of throttle
	/// and brake.
	/// </summary>
	public static bool gear_forwards = true;
	public static bool tilt_enabled = true;
	
	/// <summary>
	/// Assigned in Start. Helpers that test it for null do nothing before then, but resetJoysticks,
	/// getThrottleAmount and launchButtonPushed use it without a check, so they need Start to have
	/// run.
	/// </summary>
	public static ControlHandler self;
	
	/// <summary>
	/// Digital touch buttons. Update hit-tests each of them against every touch, but only when
	/// analogue mode is off.
	/// </summary>
	public GUITexture btnUp;
	public GUITexture btnDown;
	public GUITexture btnLeft;
	public GUITexture btnRight;
	public GUITexture btnThrottle;
	public GUITexture btnBrake;
	
	public MooButton btnExit;
	public MooButton btnRestart;
	public MooButton btnOptions;

	/// <summary>
	/// joystick steers, with x horizontal and y vertical. throttleStick's y position sets throttle
	/// in analogue mode. angleStick is optional and is only hidden or reset here.
	/// </summary>
	public MooJoystick joystick;
	public MooJoystick throttleStick;
	public MooJoystick angleStick;
	
	/// <summary>
	/// Holding this while the steering joystick is exactly centred triggers the special brake.
	/// btnOtherOver is shown while that brake is active.
	/// </summary>
	public MooClick btnOtherBrake;
	public GameObject btnOtherOver;
	public MooClick btnRotRight;
	public MooClick btnRotLeft;
	public MooClick btnRotRight2;
	public MooClick btnRotLeft2;
	
	public MooClick indicator_off;
	public MooClick indicator_on;
	/// <summary>
	/// Set by setOsPlane, which also sets osPlaneTarg to 1 or 0 to match.
	/// </summary>
	public static bool osplane_enabled = false;
	public MooClick tilt_on;
	public MooClick tilt_off;
	public MooClick osplane_on;
	public MooClick osplane_off;
	public MooClick camButton;
	public MooClick btn_fire;
	
	public GameObject controlDialogue;
	
	// Use this for initialization
	void Start () {
		self = this;	
	}

	public static void hideBottomControls()
	{
		hideControls(true);
	}
	
	/// <summary>
	/// Widgets wrapped in an if are optional. The rest are dereferenced unconditionally, so they
	/// must be assigned. With defaultMode it also calls Instructor.hideAll(false) and
	/// hideControlDialogue.
	/// </summary>
	public static void hideControls(bool defaultMode = true)
	{
		if (self != null)
		{
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
			self.throttleStick.gameObject.SetActive(false);
			if (self.angleStick)
			{
				self.angleStick.gameObject.SetActive(false);
			}
			self.btnExit.gameObject.SetActive(false);
			self.btnRestart.gameObject.SetActive(false);
			self.btnOptions.gameObject.SetActive(false);
			self.indicator_off.gameObject.SetActive(false);
			self.indicator_on.gameObject.SetActive(false);
			self.tilt_on.gameObject.SetActive(false);
			self.tilt_off.gameObject.SetActive(false);
			if (self.osplane_on)
			{
				self.osplane_on.gameObject.SetActive(false);
			}
			if (self.osplane_off)
			{
				self.osplane_off.gameObject.SetActive(false);
			}
			self.camButton.gameObject.SetActive(false);
			if (self.btn_fire)
			{
				self.btn_fire.gameObject.SetActive(false);
			}
			
			if (self.btnRotLeft)
			{
				self.btnRotLeft.gameObject.SetActive(false);
			}
			if (self.btnRotRight)
			{
				self.btnRotRight.gameObject.SetActive(false);
			}
			if (self.btnRotLeft2)
			{
				self.btnRotLeft2.gameObject.SetActive(false);
			}
			if (self.btnRotRight2)
			{
				self.btnRotRight2.gameObject.SetActive(false);
			}
			self.btnOtherBrake.gameObject.SetActive(false);
			self.btnOtherOver.gameObject.SetActive(false);
			if (defaultMode)
			{
				Instructor.hideAll(false);
				hideControlDialogue();
			}
		}
	}

	public static void showControlDialogue()
	{
	}
	
	public static void hideControlDialogue()
	{
	}
	
	/// <summary>
	/// Shows either the analogue sticks plus the brake button or the six digital buttons, depending
	/// on Persistent.analogue, then the options and camera buttons. defaultMode resets for a fresh
	/// start: rear camera unless pilot view is active, forward gear, the tilt setting re-announced
	/// and the plane blend zeroed. Otherwise the stored gear and tilt are reapplied without an
	/// announcement.
	/// </summary>
	public static void showControls(bool defaultMode = true)
	{
		if (self != null)
		{
			if (Persistent.analogue)
			{
				self.joystick.gameObject.SetActive(true);
				self.throttleStick.gameObject.SetActive(true);
				
				// isDriving returns false, so any assigned first pair of rotate buttons is shown.
				bool onGround = isDriving();
				
				if (self.btnRotLeft)
				{
					self.btnRotLeft.gameObject.SetActive(true && !onGround);
				}
				if (self.btnRotRight)
				{
					self.btnRotRight.gameObject.SetActive(true && !onGround);
				}
				if (self.btnRotLeft2)
				{
					self.btnRotLeft2.gameObject.SetActive(false);
				}
				if (self.btnRotRight2)
				{
					self.btnRotRight2.gameObject.SetActive(false);
				}
				self.btnOtherBrake.gameObject.SetActive(true);
				self.btnOtherOver.gameObject.SetActive(false);
			}
			else
			{
				self.btnUp.gameObject.SetActive(true);
				self.btnDown.gameObject.SetActive(true);
				self.btnLeft.gameObject.SetActive(true);
				self.btnRight.gameObject.SetActive(true);
				self.btnThrottle.gameObject.SetActive(true);
				self.btnBrake.gameObject.SetActive(true);
			}
			self.btnExit.gameObject.SetActive(false);
			self.btnRestart.gameObject.SetActive(false);
			self.btnOptions.gameObject.SetActive(true);
			self.camButton.gameObject.SetActive(true);
			if (defaultMode)
			{
				// Pilot view (index 1) is kept across restarts; any other view is reset to rear.
				if (camIndex!=1)
				{
					self.setCamText(0);
				}
				setForward(true);
				setTilt(tilt_enabled, true);
				
				osPlaneAmount = 0;
				osPlaneTarg = 0;
			}
			else
			{
				setTilt(tilt_enabled, false);
				setForward(gear_forwards);
			}
		}
	}
	
	/// <summary>
	/// Static, so the chosen view survives a new instance. setCamText keeps camIndex wrapped.
	/// </summary>
	private static int camAngleIndex = 0;
	private static int camIndex = 0;
	
	/// <summary>
	/// Wraps inIndex modulo 2, so the camera button alternates between rear (0, free camera) and
	/// pilot (1, fixed camera): from camIndex 1, setCamText(2) gives 0. It then toasts the view
	/// name, passes camAngleIndex to CameraFollow2D.orbitOffsetTarg and forces an immediate camera
	/// update.
	/// </summary>
	void setCamText(int inIndex = 0)
	{
		camIndex = inIndex % 2;
		if (camIndex == 0)
		{
			camAngleIndex = 0;
			CameraFollow2D.doFixedCam = false;
		}
		if (camIndex == 1)
		{
			camAngleIndex = 0;
			CameraFollow2D.doFixedCam = true;
		}
		if (camIndex == 2)
		{
			camAngleIndex = 90;
			CameraFollow2D.doFixedCam = false;
		}
		if (camIndex == 3)
		{
			camAngleIndex = 180;
			CameraFollow2D.doFixedCam = false;
		}
		if (camIndex == 4)
		{
			camAngleIndex = 270;
			CameraFollow2D.doFixedCam = false;
		}

		switch (camIndex)
		{
			default:
				Persistent.Toast("View:" + TT.blue("Rear"));
				break;
			case 1:
				Persistent.Toast("View:" + TT.blue("Pilot"));
				break;
			case 2:
				Persistent.Toast("View:" + TT.blue("Right"));
				break;
			case 3:
				Persistent.Toast("View:" + TT.blue("Front"));
				break;
			case 4:
				Persistent.Toast("View:" + TT.blue("Left"));
				break;
		}

		CameraFollow2D.orbitOffsetTarg = camAngleIndex;
		CameraFollow2D.instantUpdate();
	}

	// Update is called once per frame
	void Update ()
	{
		// Clearing everything first means a control counts only while some source holds it this
		// frame. Until the dead-zone and no-hands steps, the sources below only ever set flags to
		// true.
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown = false;
		
		throttleDown = false;
		brakeDown = false;
		specialBrake = false;
		
		rotLeftDown = false;
		rotRightDown = false;
		
		vertAmount = 0;
		horzAmount = 0;
		throttleAmount = 0;

		if (LevelManager.playing)
		{
			if (Motorcycle_Controller.self != null)
			{
				// Any touch inside a button's rectangle holds that button, and several fingers can
				// hold several buttons at once.
				if (!Persistent.analogue)
				{
					foreach (Touch touch in Input.touches)
					{
						if (btnUp.HitTest(touch.position))
						{
							upDown = true;
						}
						if (btnDown.HitTest(touch.position))
						{
							downDown = true;
						}
						if (btnLeft.HitTest(touch.position))
						{
							leftDown = true;
						}
						if (btnRight.HitTest(touch.position))
						{
							rightDown = true;
						}
						if (btnThrottle.HitTest(touch.position))
						{
							throttleDown = true;
						}
						if (btnBrake.HitTest(touch.position))
						{
							brakeDown = true;
						}
					}
				}
				
				// Arrow keys and the raw Vertical/Horizontal axes work in both modes and simply OR
				// into the same flags.
				if (Input.GetKey(KeyCode.UpArrow) || (Input.GetAxisRaw("Vertical") > 0))
				{
					upDown = true;
				}
				if (Input.GetKey(KeyCode.DownArrow) || (Input.GetAxisRaw("Vertical") < 0))
				{
					downDown = true;
				}
				if (Input.GetKey(KeyCode.LeftArrow) || (Input.GetAxisRaw("Horizontal") < 0))
				{
					leftDown = true;
				}
				if (Input.GetKey(KeyCode.RightArrow) || (Input.GetAxisRaw("Horizontal") > 0))
				{
					rightDown = true;
				}
				
				if (Input.GetKey(KeyCode.Q))
				{
					rotLeftDown = true;
				}
				if (Input.GetKey(KeyCode.E))
				{
					rotRightDown = true;
				}

				// Rotate buttons are read only if all four are assigned. Either copy of a
				// direction sets the same flag.
				if (btnRotLeft != null && btnRotRight != null && btnRotLeft2 != null && btnRotRight2 != null)
				{
					if (btnRotLeft.anyFingersOver())
					{
						rotLeftDown = true;
					}
					if (btnRotRight.anyFingersOver())
					{
						rotRightDown = true;
					}
					if (btnRotLeft2.anyFingersOver())
					{
						rotLeftDown = true;
					}
					if (btnRotRight2.anyFingersOver())
					{
						rotRightDown = true;
					}
				}
								
				// The test is for exactly zero, so even a tiny joystick deflection cancels the
				// special brake. In forward gear the brake acts as brake, in reverse as throttle.
				if (btnOtherBrake.anyFingersOver())
				{
					if (joystick.pos.x == 0)
					{
						if (joystick.pos.y == 0)
						{
							specialBrake = true;
							if (gear_forwards)
							{
								brakeDown = true;
							}
							else
							{
								throttleDown = true;
							}
						}
					}
				}
				
				// On non-mobile builds, Jump also calls throttleStick.pushup and Fire2 calls
				// throttleStick.reset, so the stick follows key use.
				if (!Persistent.isMobile())
				{
					if (Input.GetButton("Jump"))
					{
						throttleDown = true;
						throttleStick.pushup(false);
					}
					
					if (Input.GetButton("Fire2"))
					{
						brakeDown = true;
						throttleStick.reset();
					}
				}

				// Digital input gives a full magnitude of 1. In analogue mode the joystick and
				// tilt blocks below overwrite these with proportional values on any deflected
				// axis.
				if (upDown || downDown)
				{
					vertAmount = 1;
				}
				
				if (leftDown || rightDown)
				{
					horzAmount = 1;
				}
				
				if (throttleDown)
				{
					throttleAmount = 1;
				}
				
				// Braking also reports throttleAmount 1, so throttleAmount alone does not tell
				// throttle from brake; throttleDown and brakeDown do.
				if (brakeDown)
				{
					throttleAmount = 1;
				}
				
				if (Persistent.analogue)
				{
					// With a threshold of 0, any non-zero deflection sets a direction flag, and
					// the magnitude is the absolute deflection.
					float thresh = 0.0f;
					
					if (joystick.pos.x < -thresh)
					{
						leftDown = true;
					}
					if (joystick.pos.x > thresh)
					{
						rightDown = true;
					}
					if (joystick.pos.y < -thresh)
					{
						downDown = true;
					}
					if (joystick.pos.y > thresh)
					{
						upDown = true;
					}


					if (joystick.pos.x < -thresh)
					{
						horzAmount = Mathf.Abs(joystick.pos.x);
					}
					if (joystick.pos.x > thresh)
					{
						horzAmount = Mathf.Abs(joystick.pos.x);
					}
					if (joystick.pos.y < -thresh)
					{
						vertAmount = Mathf.Abs(joystick.pos.y);
					}
					if (joystick.pos.y > thresh)
					{
						vertAmount = Mathf.Abs(joystick.pos.y);
					}

					float vertThresh = 0.0f;
					float horzThresh = 0.0f;
					// Tilt is applied after the joystick, so on any axis where tilt is non-zero,
					// its magnitude replaces the joystick's.
					if (tilt_enabled)
					{
						if (TiltQuat.self.xPos < -horzThresh)
						{
							leftDown = true;
						}
						if (TiltQuat.self.xPos > horzThresh)
						{
							rightDown = true;
						}
						if (TiltQuat.self.yPos < -vertThresh)
						{
							downDown = true;
						}
						if (TiltQuat.self.yPos > vertThresh)
						{
							upDown = true;
						}
						if (TiltQuat.self.xPos < -horzThresh)
						{
							horzAmount = Mathf.Abs(TiltQuat.self.xPos);
						}
						if (TiltQuat.self.xPos > horzThresh)
						{
							horzAmount = Mathf.Abs(TiltQuat.self.xPos);
						}
						if (TiltQuat.self.yPos < -vertThresh)
						{
							vertAmount = Mathf.Abs(TiltQuat.self.yPos);
						}
						if (TiltQuat.self.yPos > vertThresh)
						{
							vertAmount = Mathf.Abs(TiltQuat.self.yPos);
						}
					}

					if (Motorcycle_Controller.self != null)
					{
						// The special-brake button is offered only on land, off water and outside
						// the pause menu. SetActive is called only when that state changes.
						bool onPlane = (Motorcycle_Controller.self.onGround) && (!Motorcycle_Controller.self.onWater) && (!Moo_PauseMenu.inPauseMenu);
						self.btnOtherOver.gameObject.SetActive(specialBrake);
						if (self.btnOtherBrake.gameObject.activeSelf != onPlane)
						{
							self.btnOtherBrake.gameObject.SetActive(onPlane);
						}
					}

					bool button_pressed = false;

					// The throttle stick counts as engaged once its y rises above -0.84.
					// throttleAmount then comes from getThrottleAmount, which gives 0.08 at that
					// threshold. Engaging it selects forward gear.
					if (throttleStick.pos.y > -0.84)
					{
						button_pressed = true;
						gear_forwards = true;
						if (gear_forwards)
						{
							throttleDown = true;
						}
						if (!gear_forwards)
						{
							brakeDown = true;
						}
						throttleAmount = getThrottleAmount();
					}

					// Clamps both amounts to 1 in case joystick or tilt magnitudes exceed it.
					if (vertAmount > 1)
					{
						vertAmount = 1;
					}
					if (horzAmount > 1)
					{
						horzAmount = 1;
					}

					// isDriving returns false, so this dead zone always applies. An axis below
					// 0.2, for example a tilt of 0.15, has both its flags and its amount cleared.
					bool onGround = !isDriving();

					if (onGround)
					{
						if (horzAmount < 0.2f)
						{
							leftDown = false;
							rightDown = false;
							horzAmount = 0;
						}
						if (vertAmount < 0.2f)
						{
							upDown = false;
							downDown = false;
							vertAmount = 0;
						}
					}

					// No-hands tilt mode, used on the ground while the throttle stick is idle.
					// Tilting up drives forwards at half the tilt (vertAmount 0.6 gives throttle
					// 0.3). Tilting down brakes or reverses at the full tilt.
					if (Persistent.noHandsTiltyControl)
					{
						if (Motorcycle_Controller.self.onGround)
						{
							if (!button_pressed)
							{
								if (vertAmount != 0)
								{
									if (upDown)
									{
										throttleAmount = vertAmount * 0.5f;
										gear_forwards = true;
										throttleDown = true;
										brakeDown = false;
									}
									if (downDown)
									{
										throttleAmount = vertAmount * 1.0f;
										gear_forwards = false;
										throttleDown = false;
										brakeDown = true;
									}
								}
							}
						}
					}

				}
				
				// The special brake overrides everything earlier with full pedal.
				// lastSpecialBrake, saved at the end of Update, makes the sound play only on the
				// frame the brake starts.
				if (specialBrake)
				{
					if (!lastSpecialBrake)
					{
						SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1.0f);
					}
					
					if (gear_forwards)
					{
						brakeDown = true;
					}
					else
					{
						throttleDown = true;
					}
					throttleAmount = 1;
				}
				
			}
		}
			
		// Gear toggle. It is allowed only when a level is running and
		// Motorcycle_Controller.goodToGo is set, and then only on land.
		if (indicator_on != null && indicator_off != null)
		{
			if (indicator_on.clicked() || indicator_off.clicked())
			{
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1.0f);
									
				bool driving = isDriving();
				
				if ((safeToChangeGears()) || (driving))
				{
					if (grounded() || driving)
					{
						gear_forwards = !gear_forwards;
						setForward(gear_forwards);
					}
					else
					{
						Instructor.setText ("Must be on land!");
					}
				}
				else
				{
					Debug.Log ("not safe to change gears");
				}
			}
		}
		// Either tilt button flips tilt; setTilt saves the new choice and announces it.
		if (tilt_on != null && tilt_off != null)
		{
			if (tilt_on.clicked() || tilt_off.clicked())
			{
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1.0f);
				
				setTilt(!tilt_enabled, true);
			}
		}


		// The very first camera press sets the camClicked preference and shows a one-time toast.
		// Every press advances to the next view.
		if (camButton.clicked())
		{
			if (PlayerPrefs.GetInt("camClicked", 0)==0)
			{
				PlayerPrefs.SetInt("camClicked", 1);
				Persistent.Toast("Pilot cam activated!");
			}

			SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1.0f);
			
			setCamText(camIndex + 1);
		}

		// While airborne in any level above 0, forward gear is forced every frame, so reverse
		// holds only on the ground.
		if (LevelManager.currentLevelID > 0 && Motorcycle_Controller.goodToGo && Motorcycle_Controller.self && !Motorcycle_Controller.self.onGround)
		{
			setForward(true);
		}

		frameCount++;

		// Must be saved last so next frame's edge test compares against this frame's brake state.
		lastSpecialBrake = specialBrake;
	}

	public static int frameCount = 0;

	/// <summary>
	/// Dispatches on-screen button IDs. The gameplay actions are ignored while
	/// Persistent.isPausedForHint is set, but global_moregames and global_debug_3 run regardless.
	/// Choosing touch or tilt marks the control scheme as chosen and applies it through setTilt
	/// with an announcement.
	/// </summary>
	public static void buttonPressed(string inString)
	{
		if (!Persistent.isPausedForHint)
		{
			if (inString == "global_interstitial")
			{
				AdHandler.showInterstitial();
			}
	
			if (inString == "global_restart")
			{
				LevelManager.restartLevel();
			}
	
			if (inString == "global_exit")
			{
				Moo_Intro.show();
			}
			
			if (inString == "global_touch" || inString == "global_tap")
			{
				controlSchemeWasChosen = true;
			
				setTilt(false, true);
			}
	
			if (inString == "global_tilt")
			{
				controlSchemeWasChosen = true;
			
				setTilt(true, true);
			}
			
			if (inString == "global_options")
			{
				Moo_PauseMenu.show();
			}
		}
		
		if (inString == "global_moregames")
		{
			GoogleAnalytics.LogEvent("MoreGames button Click:" + (LevelManager.currentLevelID + 1).ToString());

			Application.OpenURL(StaticBits.moreGamesURL);
		}
		if (inString == "global_debug_3")
		{
			// Removes the GameObject of that name, if present, immediately rather than at the end
			// of the frame.
			GameObject inGameAds = GameObject.Find("GoogleIABEventListener");
			if (inGameAds != null)
			{
				Object.DestroyImmediate(inGameAds);
			}
		}
	}

	/// <summary>
	/// Recentres any assigned sticks and zeroes every amount and direction flag, including the
	/// plane blend, so no input carries over. The rotate and special-brake flags are left for the
	/// next Update to clear.
	/// </summary>
	public static void resetJoysticks()
	{
		if (self.throttleStick != null)
		{
			self.throttleStick.reset();
		}

		if (self.joystick != null)
		{
			self.joystick.reset();
		}

		if (self.angleStick != null)
		{
			self.angleStick.reset();
		}

		throttleAmount = 0;
		horzAmount = 0;
		vertAmount = 0;
		
		osPlaneAmount = 0;
		osPlaneTarg = 0;
	
		throttleDown = false;
		brakeDown = false;
		
		upDown = false;
		downDown = false;
		
		leftDown = false;
		rightDown = false;
	}

	
	/// <summary>
	/// Computes |(y + 1) / 2|, so y 1 gives 1, y 0.2 gives 0.6 and y -1 gives 0. The local variable
	/// shadows the static field, which is left unchanged.
	/// </summary>
	static public float getThrottleAmount()
	{
        float throttleAmount = self.throttleStick.pos.y;

		throttleAmount += 1;
		throttleAmount *= 0.5f;
		throttleAmount = Mathf.Abs(throttleAmount);
		return throttleAmount;
	}
	
	/// <summary>
	/// Per-frame input state, rebuilt by Update and exposed as public statics.
	/// </summary>
	public static bool upDown = false;
	public static bool downDown = false;
	public static bool leftDown = false;
	public static bool rightDown = false;

	public static bool throttleDown = false;
	public static bool brakeDown = false;
	
	
	private static bool specialBrake = false;
	private static bool lastSpecialBrake = false;
	
	public static bool rotLeftDown = false;
	public static bool rotRightDown = false;


    public static float vertAmount = 0;
    public static float horzAmount = 0;
    
	public static float throttleAmount = 0;
	/// <summary>
	/// osPlaneTarg is set to 0 or 1 by setOsPlane. Both values are zeroed by resetJoysticks and by
	/// showControls in default mode.
	/// </summary>
	public static float osPlaneAmount = 0;
	public static float osPlaneTarg = 0;


    public static void clearMe()
    {
        if (self != null)
        {
        	hideControls(true);
        }
    }
	
	/// <summary>
	/// Reapplies forward gear and the current tilt setting, with the tilt announcement.
	/// </summary>
	public static void update_switches()
	{
		if (self != null)
		{
			setForward(true);
			setTilt(tilt_enabled, true);
		}
	}
	
	/// <summary>
	/// Only records the gear and hides both indicator buttons; neither gear shows an indicator.
	/// </summary>
	public static void setForward(bool isForward = true)
	{
		if (self != null)
		{
			gear_forwards = isForward;
			ControlHandler.self.indicator_on.gameObject.SetActive(false);
			ControlHandler.self.indicator_off.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stores the mode and a target blend of 1 or 0 and resets to the rear camera either way. It
	/// announces only the enabling, and only when Instructor.self.textCount is -1.
	/// </summary>
	public static void setOsPlane(bool isPlaneMode = false, bool defaultMode = true)
	{
		if (self != null)
		{
			osplane_enabled = isPlaneMode;
			
			if (isPlaneMode)
			{
				osPlaneTarg = 1;
				
				self.setCamText(0);
			}
			else
			{
				osPlaneTarg = 0;
				
				self.setCamText(0);
			}
			
			if (Instructor.self != null && Instructor.self.textCount == -1)
			{
				if (isPlaneMode)
				{
					Instructor.setText("Aeroplane Mode " + TT.blue("Enabled"));
				}
			}
		}
	}

	static bool last_fDown = false;

	/// <summary>
	/// Returns true on the frame F goes down, when the steering joystick reports a shake, or while
	/// the fire button is touched with no finger on the joystick. last_fDown is updated before any
	/// early return, so the F edge test stays in step.
	/// </summary>
	public static bool launchButtonPushed()
	{
		bool nextLevel = false;
		
		bool fDown = Input.GetKey(KeyCode.F);
		if (fDown)
		{
			if (!last_fDown)
			{
				nextLevel = true;
			}
		}
		last_fDown = fDown;

		if (self.joystick.wasShaken)
		{
			return true;
		}

		if (self.btn_fire.anyFingersOver())
		{
			if (!self.joystick.fingerDown)
			{
				return true;
			}
		}

		return nextLevel;
	}
	
	/// <summary>
	/// Saves the tilt choice to PlayerPrefs at once and hides both tilt toggles. It announces the
	/// new state only in defaultMode when Instructor textCount is -1. It logs the choice to
	/// analytics on every call and also disables screen sleep and dimming.
	/// </summary>
	public static void setTilt(bool isTilt = true, bool defaultMode = true)
	{
		if (self != null)
		{
			tilt_enabled = isTilt;
			PlayerPrefs.SetInt("tilt_enabled", isTilt ? 1 : 0);
			PlayerPrefs.Save();
			
			self.tilt_on.gameObject.SetActive (false);
			self.tilt_off.gameObject.SetActive (false);
			
			if (defaultMode && Instructor.self != null && Instructor.self.textCount == -1)
			{
				if (isTilt)
				{
					Instructor.setText("Tilt Controls " + TT.blue("Enabled"));
				}
				else
				{
					Instructor.setText("Tilt Controls " + TT.red("Disabled"));
				}
			}
			if (tilt_enabled)
			{
				GoogleAnalytics.LogEvent("Control: User chose Tilt.");
			}
			else
			{
				GoogleAnalytics.LogEvent("Control: User chose Touch.");
			}
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			iPhoneSettings.screenCanDarken = false;
		}
	}
	
	static bool isDriving()
	{
		return false;
	}

	/// <summary>
	/// Gear changes need a level ID of 0 or more and Motorcycle_Controller.goodToGo.
	/// </summary>
	static bool safeToChangeGears()
	{
		return ((LevelManager.currentLevelID > -1) && (Motorcycle_Controller.goodToGo));
	}
	
	/// <summary>
	/// Tests safeToChangeGears first, so Motorcycle_Controller.self is read only once a level is
	/// running.
	/// </summary>
	static bool grounded()
	{
		if (safeToChangeGears())
		{
			return Motorcycle_Controller.self.onGround;
		}
		return false;
	}
}
