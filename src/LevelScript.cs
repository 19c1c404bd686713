/*
 * Runs the flight level as a state machine stepped in FixedUpdate. The level moves from takeoff
 * through flight to landing and completion, and one-time tutorial hints are shown along the way.
 * All fields are static, so clearMe has to reset them before a level is replayed. The state blocks
 * are tested one after another in the same tick, so a transition can fall straight into the next
 * block in the same frame. inExitArea is never written in this class: FixedUpdate only reads it
 * and tracks its previous value.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour
{
	public const int STATE_STARTING = 0;
	public const int STATE_PINCHING = 1;
	public const int STATE_TAKEOFF = 2;
	public const int STATE_FLIGHT = 3;
	public const int STATE_PINCHING2 = 4;
	public const int STATE_LANDING = 5;
	public const int STATE_FINISHED = 6;
	
	static public LevelScript self;
	/// <summary>
	/// Holds one of the STATE_ constants. Because it is static, it keeps its value across levels
	/// until clearMe runs.
	/// </summary>
	static public int state = STATE_STARTING;
	void Start()
	{
		self = this;
	}

	static bool lastOnGround = true;
	static public bool inPickupArea = false;
	static public bool lastInPickupArea = false;
	static public bool inExitArea = false;
	static public bool lastInExitArea = false;
	static public GameObject pickupTrigger;
	static public GameObject exitTrigger;

	static public bool start_timer_immediately = false;

	static public bool planeIsBackwards;

	/// <summary>
	/// Takeoff and flight logic both require this, but the landing block does not check it.
	/// </summary>
	static public bool validState()
	{
		return (LevelManager.playing && (Motorcycle_Controller.self != null && Motorcycle_Controller.goodToGo) );
	}
	/// <summary>
	/// Wraps an angle into -180..180 by stepping 360 at a time, so 270 becomes -90 and -190 becomes
	/// 170.
	/// </summary>
	float normalisedRotation(float inRotation)
	{
		float r = inRotation;
		
		while (r < -180) r += 360;
		while (r > 180) r -= 360;
		return r;
	}
	/// <summary>
	/// Each hint has a shown_/hidden_ pair. shown is set when the hint first appears and hidden is
	/// set when the player has done the action, so each hint appears at most once per level.
	/// </summary>
	static bool shown_hint_throttle = false;
	static bool hidden_hint_throttle = false;
	static bool shown_hint_takeoff = false;
	static bool hidden_hint_takeoff = false;
	static bool shown_hint_reverse = false;
	static bool hidden_hint_reverse = false;
	static bool shown_hint_reduce = false;
	static bool hidden_hint_reduce = false;
	static bool shown_hint_brake = false;
	static bool hidden_hint_brake = false;
	
	/// <summary>
	/// planeIsBackwards and the two trigger references are left untouched.
	/// </summary>
	static public void clearMe()
	{
		state = STATE_STARTING;
		inPickupArea = false;
		lastInPickupArea = false;
		inExitArea = false;
		lastInExitArea = false;
		
		shown_hint_throttle = false;
		hidden_hint_throttle = false;
		shown_hint_takeoff = false;
		hidden_hint_takeoff = false;
		shown_hint_reverse = false;
		hidden_hint_reverse = false;
		shown_hint_reduce = false;
		hidden_hint_reduce = false;
		shown_hint_brake = false;
		hidden_hint_brake = false;
		
		script_frame_count = 0;

		start_timer_immediately = false;
		lastOnGround = true;
	}
	
	/// <summary>
	/// Counts only the ticks that get past the early return in FixedUpdate, because it is
	/// incremented at the end.
	/// </summary>
	static int script_frame_count = 0;  // used for one-time showing of first hint
	
	public void FixedUpdate()
	{
		// While paused, crashed, finished or loading, nothing advances, including
		// script_frame_count.
		if ( Moo_PauseMenu.inPauseMenu || Motorcycle_Controller.hasCrashed || Motorcycle_Controller.hasFinished || LevelManager.loading ) return;

		if ( state == STATE_STARTING && validState() )
		{
			Instructor.hideAllInstruction();
			
			state = STATE_TAKEOFF;
		}
		
		if (state == STATE_TAKEOFF && validState())
		{
			// FOR SPEED
			if (Persistent.inEditor && Input.GetKeyDown( KeyCode.B ) )
			{
				// The editor shortcut puts the plane 5 units along the end point's up axis plus 1
				// world unit up, facing opposite that axis.
				Motorcycle_Controller.self.transform.position = AirportManager.currentEndPoint.transform.position + AirportManager.currentEndPoint.transform.up * 5 + new Vector3(0, 1, 0);
				Motorcycle_Controller.self.transform.forward = AirportManager.currentEndPoint.transform.up * -1;
				state = STATE_FLIGHT;
				Instructor.hideAllInstruction();
			}
			
			// IF IN TUTORIAL MODE
			if ( (!Persistent.disableHints &&!LevelManager.hasFinishedTutorial ) || Persistent.forceTutorial )
			{
				
				// The tutorial branch runs when hints are enabled and the tutorial is unfinished,
				// or when it is forced. Otherwise takeoff goes straight to flight.
				if (!shown_hint_throttle)
				{
					if ( script_frame_count > 60) // wait a second for the objects to be perfectly placed
					{	// show 1st hint
						shown_hint_throttle = true;
						Instructor.flashIndefinite("Push the throttle to full.", "arrow_accel_up");
						ControlHandler.self.throttleStick.gameObject.SetActive(true);
					}
				}
				else
				{
					if (!hidden_hint_throttle)
					{
						// A throttle above .89 counts as full. Persistent.testing dismisses the
						// hint without waiting for it.
						if ( ControlHandler.throttleAmount > .89f || Persistent.testing)
						{
							hidden_hint_throttle = true;
							
							Instructor.hideAllInstruction();
						}
					}
				}
				
				if (hidden_hint_throttle)
				{
					if (!shown_hint_takeoff)
					{
						// The takeoff hint waits until engine power passes .28. With tilt it is a
						// timed flash; otherwise it stays up and the joystick is made visible.
						if ( Motorcycle_Controller.self.enginePercent > .28f )
						{
							shown_hint_takeoff = true;
							
							if ( ControlHandler.tilt_enabled )
							{
								Instructor.flash("Tilt back to take off!", "tiltback", false);
							}
							else
							{
								Instructor.flashIndefinite("Pull back the flight stick to take off!", "arrow_down");
								ControlHandler.self.joystick.gameObject.SetActive( true );
							}
						}
					}
					else
					{
						if (!hidden_hint_takeoff)
						{
							// Either the stick pulled below -.4 or the down button counts as
							// pulling back.
							if (ControlHandler.vertAmount < -.4f || ControlHandler.downDown)
							{
								hidden_hint_takeoff = true;
								
								Instructor.hideAllInstruction();
							}
						}
					}
				}
				
				if (hidden_hint_takeoff)
				{
					// Altitude under 1.8 counts as grounded. Since lastOnGround starts true, the
					// waypoint hint fires on each ground-to-air edge, including the first liftoff.
					bool onGround = (Motorcycle_Controller.altitude < 1.8f);
					if ( !onGround && lastOnGround )
					{
						Instructor.doubleNextDuration = true;
						Instructor.flash("Hit every waypoint for a 10% bonus!", "waypoint", false);
					}
					lastOnGround = onGround;
					
					// Engine power above .9 ends the tutorial takeoff. This hint and the waypoint
					// hint can both fire in the same tick.
					bool highEnough = (Motorcycle_Controller.self.enginePercent > .9f);
					if (highEnough)
					{
						Instructor.doubleNextDuration = true;
						
						Instructor.flash("Don't worry if you miss a few!", "", false);
						
						state = STATE_FLIGHT;
					}
				}
			}
			else // SKIP TUTORIAL
			{
				state = STATE_FLIGHT;
			}
		}
		
		if (state == STATE_FLIGHT && validState())
		{
			// FOR SPEED
			if (Persistent.inEditor && Input.GetKeyDown( KeyCode.B ) )
			{
				Motorcycle_Controller.self.transform.position = AirportManager.currentEndPoint.transform.position + AirportManager.currentEndPoint.transform.up * 5 + new Vector3(0, 1, 0); 
				Motorcycle_Controller.self.transform.forward = AirportManager.currentEndPoint.transform.up * -1;
				
				Instructor.hideAllInstruction();
			}
			
			// This is the straight-line distance to the end point. Inside 88 units, the approach
			// hints or the direct switch to landing begin.
			float dist = (AirportManager.currentEndPoint.transform.position - Motorcycle_Controller.self.transform.position).magnitude;
			
			bool closeEnough = (dist < 88);
			if (closeEnough)
			{
				
				if ( (!Persistent.disableHints && !LevelManager.hasFinishedTutorial) || Persistent.forceTutorial ) // gets done on 1st flight
				{
					
					// If the throttle is already at or below .2 on arrival, the reduce hint is
					// marked both shown and hidden without being displayed.
					if (!shown_hint_reduce)
					{
						if (ControlHandler.throttleAmount > .2f)
						{
							shown_hint_reduce = true;
							Instructor.flashIndefinite("Start reducing speed!", "arrow_accel_down");
							ControlHandler.self.throttleStick.gameObject.SetActive(true);
						}
						else
						{
							shown_hint_reduce = true;
							hidden_hint_reduce = true;
							Instructor.hideAllInstruction();
						}
					}
					else if (!hidden_hint_reduce && ControlHandler.throttleAmount <= .2f)
					{
						hidden_hint_reduce = true;
						Instructor.hideAllInstruction();
					}
					
					if (!shown_hint_brake)
					{
						// The brake hint waits until the plane is on ground and not on water.
						// Pressing the brake then marks the tutorial finished and enters landing.
						if ( Motorcycle_Controller.self.onGround && !Motorcycle_Controller.self.onWater )
						{
							shown_hint_brake = true;
							Instructor.flashIndefinite("Hit the brake!", "arrow_brake");
							ControlHandler.self.btnOtherBrake.gameObject.SetActive(true);
						}
					}
					else
					{
						if (!hidden_hint_brake && ControlHandler.brakeDown)
						{
							hidden_hint_brake = true;
							Instructor.hideAllInstruction();
							
							LevelManager.hasFinishedTutorial = true;
							
							Debug.Log("LevelScript.state - flight to landing (post hint)");
							
							state = STATE_LANDING;
						}
					}
				}
				else
				{
					state = STATE_LANDING;
				}
			}
		}
		
		// Landing is not gated by validState, unlike the earlier states.
		if (state == STATE_LANDING)
		{
			float speed = Motorcycle_Controller.self.body.velocity.magnitude;
			bool slowEnough = (speed < 1f);
			
			// A rising edge of inExitArea clears the exit trigger's beacons, once per entry.
			if ( inExitArea && !lastInExitArea)
			{
				exitTrigger.GetComponent<BoardingTriggers>().clearBeacons();
				
			}
			
			// The first time the plane leaves the exit area, the throttle stick is reset and
			// velocity is cut to 24%, for example 20 to 4.8.
			if (lastInExitArea && !inExitArea && !shown_hint_reverse )
			{
				
				shown_hint_reverse = true;
				
				if ( ControlHandler.tilt_enabled )
				{
					Instructor.flash("Tilt back to brake!\n(When on the ground)", "tiltback", false);
					ControlHandler.self.throttleStick.reset();
					Motorcycle_Controller.self.body.velocity *= .24f;
				}
				else
				{
					ControlHandler.self.throttleStick.reset();
					Instructor.flashIndefinite("Pull back to brake!\n(When on the ground)", "arrow_down");

					Motorcycle_Controller.self.body.velocity *= .24f;
				}
				
			}
			
			if ( shown_hint_reverse && !hidden_hint_reverse )
			{
				// Either the brake or the stick above .5 dismisses the hint.
				if ( ControlHandler.brakeDown || ControlHandler.vertAmount > .5f )
				{
					Debug.Log ("Called it!");
					
					Instructor.hideAllInstruction();
					hidden_hint_reverse = true;
				}
			}
			
			// Completion requires being inside the exit area at a speed under 1.
			if (inExitArea && slowEnough)
			{
				state = STATE_FINISHED;
				LevelManager.hasFinishedTutorial = true;
				LevelManager.LevelComplete();
			}
			// This is updated only in the landing state, so entry and exit edges are measured only
			// from here on.
			lastInExitArea = inExitArea;
		}
		
		script_frame_count++; // increment one-time show frame count
	}

}
