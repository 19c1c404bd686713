/*
 * Moves and turns the camera rigidbody in physics steps. In menumode it eases toward camPosTarget
 * and looks at camLookTarget. Otherwise doChase places it on a circle around camPosTarget, rotated
 * by orbitOffset, and doTracking turns it to face the target. checkOrbit turns screen drags into
 * orbitOffsetTarg, which the chase then follows. Update copies a fixed transform instead when the
 * fixed camera applies. The static fields and self carry state shared with other code.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class CameraFollow2D : MonoBehaviour
{
	/// <summary>
	/// Takes effect only while a level is playing and camPosFixed is set and tagged "Motorcycle".
	/// </summary>
	public static bool doFixedCam = false;
	public Transform camPosFixed;
	public Transform camLookTarget;
	public Transform camPosTarget;
	
	public GameObject windEmitter;
	public GameObject rainEmitter;
	
	public ParticleAnimator m_particleAnimator;
	public ParticleEmitter m_particleEmitter;
	public ParticleRenderer m_particleRenderer;
	
	public float m_windDistance = 2f;
	
	public float catchupSpeed = 3.8f;
	public float fudgeFactor = 0.4f;
	
	[HideInInspector] public bool menumode = true;
	
	public static CameraFollow2D self;
	
	public static Vector3 startPos;
	public static Vector3 startAngle;
	
	// Cam Motion 
	
	private static float targX, targY, targZ;
	private static float followX, followY, followZ;
	
	/// <summary>
	/// orbitOffset eases toward orbitOffsetTarg in degrees. The countdown is decremented in
	/// doChase, and -1 means idle.
	/// </summary>
	public static float orbitOffset = 0;
	public static float orbitOffsetTarg = 0;
	public static int orbitAutoResetCountdown = -1;
	public static bool autoResetCam = true;
	
	/// <summary>
	/// Overwritten on every chase step from overrideChaseDistance.
	/// </summary>
	public static float chaseDistance = 3;
	
	public static float camChaseHeight;
	
	public static void cleanup()
	{
		if(self!=null) {self = null;}
	}
	
	public bool isTracking()
	{
		return (camLookTarget != null && (Motorcycle_Controller.canCameraFollow || Moo_VSelect.isShowing));
	}
	public bool isFollowing()
	{
		return (Motorcycle_Controller.canCameraFollow || Moo_VSelect.isShowing);
	}
	
	void Start()
	{
		
		startPos = transform.position;
		startAngle = transform.localEulerAngles;
		
		// A second instance logs an error but still replaces self.
		if(self!=null)
		{
			Debug.LogError("Don't dupe CameraFollow2D - "+name);
		}
		self = this;
	}
	
	
	void Update()
	{
		if(doingFixedCam())
		{
			transform.position = camPosFixed.transform.position;
			transform.rotation = camPosFixed.transform.rotation;
			
			// Camera height is floored at 0.8, the same floor the physics path applies.
			if(transform.position.y<0.8f)
				transform.position = new Vector3(transform.position.x, 0.8f, transform.position.z);
		}
	}
	
	float lerpYaw;
	float lerpPitch;
	float lerpRoll;
	
	public static float tunnelOffset;
	
	void FixedUpdate()
	{
	
		if(menumode) oldUpdate();
		else
		{
			if(!doingFixedCam())
			{
				// NOT DOING FIXED CAMERA
				
				// FOLLOW VELOCITY
				if(isFollowing() || Moo_VSelect.isShowing)
				{
					doChase();
				}else{
					
				}
				
				if(isTracking())
				{
					// LOOK AT
					checkOrbit();
					doTracking();
				}else{
					
				}
				
				if(rigidbody.position.y<0.8f)
					rigidbody.MovePosition(new Vector3(rigidbody.position.x, 0.8f, rigidbody.position.z));
				
			}
			
			if(AirportManager.currentWindPoint!=null)
			{
				doWindPoint();
			}
			
		}
	}
	
	public bool doingFixedCam()
	{
		return
			doFixedCam && 
			camPosFixed!=null && 
			LevelManager.playing && 
			camPosFixed.tag=="Motorcycle";
	}
	
	public void doWindPoint()
	{
		
		if(camLookTarget!=null && AirportManager.currentWindPoint!=null)
		{
			windEmitter.transform.forward = AirportManager.currentWindPoint.transform.forward;
			
			// The heading difference goes through Bezier.fixAngle. With a difference of 0, dist is
			// 180*0.041222-0.4444 ≈ 6.98, and the emitter sits about 8.7 units upwind of the
			// target. At ±180 dist falls to -0.4444.
			float diff = windEmitter.transform.eulerAngles.y-transform.eulerAngles.y;
			diff = Bezier.fixAngle(diff);
			
			float dist = (180f-Mathf.Abs(diff))*0.041222f;
			dist-=0.4444f;
			
			m_particleAnimator.sizeGrow = dist;
			
			windEmitter.transform.position = camLookTarget.transform.position + windEmitter.transform.forward * dist * 1.248f * -1f;
			
			// Wind strength comes from the wind point's x scale, capped at 1. Full strength gives
			// particles a speed of 20.16 along the wind.
			float windStr = AirportManager.currentWindPoint.transform.localScale.x;
			if(windStr>1) windStr = 1f;
			
			m_particleEmitter.worldVelocity = windEmitter.transform.forward * windStr * 8.4f * 2.4f;
			
		}
	}
	public void oldUpdate()
	{
		if(camLookTarget!=null && camPosTarget!=null && LevelManager.playing)
		{

			// Each axis closes 3.6 times deltaTime of its remaining gap; at a 0.02 s step that is
			// 7.2 percent.
			float deltaTime = Time.deltaTime * 3.6f;
			
			targX = camPosTarget.transform.position.x;
			targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
			
			followX += (targX - followX)*deltaTime;
			followY += (targY - followY)*deltaTime;
			followZ += (targZ - followZ)*deltaTime;
			
			if(followY<-7)followY = -7;
			if(targY<-7)targY = -7;
			
			transform.position = new Vector3(followX, followY, followZ);
			
			transform.transform.LookAt(camLookTarget);
			
		}
	}
	
	private int drag_lifted_countdown = -1;
	
	bool mouseDown = false;
	bool lastMouseDown = false;
	float lastX = 0;
	
	public void checkOrbit()
	{
		
		// Presses are ignored in the bottom 18 and top 20 percent of the screen. Outside vehicle
		// select they are also ignored in the lower-left quarter, in the lower-right area when
		// tilt is off, and over the throttle or joystick.
		mouseDown = Input.GetMouseButton(0) && !Moo_PauseMenu.inPauseMenu;
		
		if(Input.mousePosition.y<Screen.height*0.18f ||
			Input.mousePosition.y>Screen.height*0.8f)
			mouseDown = false;
		
		if(!Moo_VSelect.isShowing)
		{
			if(mouseDown)
			{
				if(Input.mousePosition.y<Screen.height*0.54f)
				{
					if(Input.mousePosition.x<Screen.width*0.25f)
						mouseDown = false;
				}
				
				if(ControlHandler.self.throttleStick.myClick.anyFingersOver(false))mouseDown = false;
				
				if(!ControlHandler.tilt_enabled)
				{
					if(Input.mousePosition.y<Screen.height*0.54f)
					{
						if(Input.mousePosition.x>Screen.width*0.6478f)
							mouseDown = false;
					}
				}
				
				if(ControlHandler.self.joystick.myClick.anyFingersOver(false))mouseDown = false;
			}
		}
		
		// After a drag the countdown is 4, so the release step leaves it at 3 and keeps the orbit.
		// A tap with no drag meets -1 and snaps the target back to 0.
		if(!mouseDown && drag_lifted_countdown>-1)
		{
			drag_lifted_countdown--;
		}
		
		if(!mouseDown && lastMouseDown && drag_lifted_countdown==-1 && !Moo_VSelect.isShowing)
		{
			orbitOffsetTarg = 0;
			
		}
		
		
		if(mouseDown && lastMouseDown)
		{
			// Each pixel moved turns the target by -0.5 degrees, so a 40-pixel drag right gives
			// -20. Outside vehicle select the target is clamped to ±88 and auto-reset is armed for
			// 150 chase steps.
			float diff = Input.mousePosition.x - lastX;
			if(Mathf.Abs(diff)>1)
			{
				orbitOffsetTarg+=((diff)*-0.5f);
				
				if(!Moo_VSelect.isShowing)
				{
					if(orbitOffsetTarg<-88f) orbitOffsetTarg=-88f;
					if(orbitOffsetTarg>88f) orbitOffsetTarg=88f;
					
					orbitAutoResetCountdown = 150;
				}else{
					
				}
				
				drag_lifted_countdown = 4;
			}
		}
		
		
		if(mouseDown) lastX = Input.mousePosition.x;
		if(mouseDown)
		{
			// Easing runs twice as fast while held.
			orbitOffset += (orbitOffsetTarg-orbitOffset)*2*Time.deltaTime;
		}else{
			orbitOffset += (orbitOffsetTarg-orbitOffset)*Time.deltaTime;
		}
		
		lastMouseDown = mouseDown;
		
	}
	
	public void doTracking()
	{
		if(!Instructor.isBusy)
		{
			
		
			Vector3 fromTargetToCam = transform.position - camLookTarget.position;
			
			// Converts the target-to-camera direction into a yaw. With the camera on the target's
			// -z side, atan2 gives -90, negated 90, minus 90 gives 0, facing +z toward the target.
			float angle = (Mathf.Atan2(fromTargetToCam.z, fromTargetToCam.x) * Mathf.Rad2Deg) * -1f - 90;
			float xAngleTarg = Mathf.Atan2(fromTargetToCam.y , fromTargetToCam.magnitude) * 180f / Mathf.PI; // PITCH
			
			// Keeps the angle within 180 degrees of lerpYaw so easing never takes the long way
			// round.
			if(angle-lerpYaw>180f)
			{
				angle-=360;
			}
			if(angle-lerpYaw<-180f)
			{
				angle+=360;
			}
			
			lerpYaw+=(angle-lerpYaw)*Time.deltaTime * 0.1248f;
			lerpPitch+=(xAngleTarg-lerpPitch)*Time.deltaTime * 2;
			
			
			float rollTarget = 0;
			// Roll follows the vehicle only while playing, not crashed and not in fixed mode;
			// otherwise it eases back to 0.
			if(LevelManager.playing && Motorcycle_Controller.self!=null && !Motorcycle_Controller.hasCrashed && !doFixedCam)
			rollTarget = Motorcycle_Controller.self.getRollDegrees();
			lerpRoll+=(rollTarget-lerpRoll)*Time.deltaTime * 2;
			
			lerpYaw = angle;
			
			rigidbody.MoveRotation(Quaternion.Euler(new Vector3(lerpPitch, lerpYaw, lerpRoll)));
		}
		
	}
	
	/// <summary>
	/// Without vehicle select, Motorcycle_Controller.self must exist.
	/// </summary>
	private float overrideChaseDistance()
	{
		if(Moo_VSelect.isShowing)
			return Moo_VSelect.currentPlane.introChaseOverride;
		return Motorcycle_Controller.self.chaseOverride;
	}
	
	public void doChase(bool instant = false)
	{
		if(camLookTarget!=null)
		{
			
			if(orbitAutoResetCountdown>-1)
			{
				orbitAutoResetCountdown--;
				if(orbitAutoResetCountdown==-1)
				{
					if(autoResetCam) orbitOffsetTarg = 0;
					orbitAutoResetCountdown = -1;
				}
			}

			Vector3 localTarget = camPosTarget.transform.position;
			
			// After a crash the aim point is lifted one unit.
			if(Motorcycle_Controller.hasCrashed) localTarget+=Vector3.up;
			
			// New Catchup
			if(instant)
			{
				transform.position = localTarget;
			}
			else
			{
					
					// With vehicle yaw 0 and no orbit the angle is -90, giving an offset of (0,
					// height, -chaseDistance), directly behind on -z.
					float catchAngle = -camPosTarget.transform.eulerAngles.y-90+orbitOffset;
					float mConvToRad = Mathf.Deg2Rad;
					float catchUpZoom = 1f;
					
					chaseDistance = overrideChaseDistance();
					
					Vector3 catchup = new Vector3(Mathf.Cos(catchAngle * mConvToRad)*chaseDistance*catchUpZoom, camChaseHeight+tunnelOffset, Mathf.Sin(catchAngle * mConvToRad)*chaseDistance*catchUpZoom);
										
					if(Moo_VSelect.isShowing)
						catchup += UnityEngine.Vector3.up * Moo_VSelect.currentPlane.introCamHeight;
					
					if(Motorcycle_Controller.hasCrashed)
					{
						Vector3 fromProxyToCam = transform.position - localTarget;
						// After a crash the camera keeps its current bearing from the target, at
						// distance 2.
						catchup = (fromProxyToCam).normalized * (2f);
					}
					
					
					
					
					Vector3 catchupPosition = localTarget + catchup;
					
					// With no controller the speed is 1.9. Otherwise it is 3.8 plus 0.4 per unit
					// of vehicle speed, so 7.8 at speed 10, closing 15.6 percent of the gap per
					// 0.02 s step.
					float catchupRate = catchupSpeed*0.5f;
					if(Motorcycle_Controller.self!=null)
					{
						
						catchupRate = catchupSpeed+(Motorcycle_Controller.self.body.velocity.magnitude*fudgeFactor);
					}
					
					Vector3 catchupStep = (catchupPosition - transform.position) * catchupRate * Time.fixedDeltaTime;
					
					rigidbody.MovePosition(transform.position + catchupStep);
			}
		}
	}
	
	/// <summary>
	/// Snaps position to camPosTarget and faces camLookTarget with no easing; without an instance
	/// nothing happens.
	/// </summary>
	public static void instantUpdate()
	{
		if(self!=null)
		{
			if(self.camPosTarget!=null)
			{
				self.transform.position = self.camPosTarget.transform.position;
			}
			if(self.camLookTarget!=null)
			{
				self.transform.LookAt(self.camLookTarget.transform);
			}
		}
	}
	
	public static void enableWind(bool inVal = true)
	{
		if(self!=null)
		{
			self.windEmitter.gameObject.SetActive(inVal);
		}
	}
	public static void disableWind()
	{
		if(self!=null)
		{
			enableWind(false);
		}
	}
	public static void enableRain(bool inVal = true)
	{
		if(self!=null)
		{
			self.rainEmitter.gameObject.SetActive(inVal);
		}
	}
	public static void disableRain()
	{
		if(self!=null)
		{
			enableRain(false);
		}
	}
	
	/// <summary>
	/// Applies only in menumode. It restores the start pose, hides both emitters and seeds the
	/// follow values, so oldUpdate eases from the start rather than from stale values.
	/// </summary>
	public static void gotoIntroPosition()
	{
		if(self!=null && self.menumode)
		{
			self.gameObject.transform.position = 
				new Vector3(startPos.x, startPos.y, startPos.z);
			self.gameObject.transform.localEulerAngles = startAngle;
			
			enableWind(false);
			enableRain(false);
			
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			
			followX = targX;
			followY = targY;
			followZ = targZ;
			
			tunnelOffset = 0;
		}
	}
	
}
