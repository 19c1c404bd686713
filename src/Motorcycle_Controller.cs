/*
 * Flies a player aircraft as a Unity component and shares its game state with other scripts
 * through static flags and the static self instance. Start moves it to the chosen start point,
 * freezes its rigidbody and aims the follow camera. The first Update registers the load with
 * LevelManager, and FixedUpdate lifts the freeze once further Update frames have run. Each
 * unpaused fixed step then runs the level timer, no-fly countdown, HUD text and trails, and calls
 * dampenPlane and doRotations. Those two apply thrust, steering, lift, ground and water sensing,
 * part animation and hard-landing crashes, while the break methods detach damaged parts as free
 * physics bodies.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {
	
	public float chaseOverride = 3.0f;
	public float introChaseOverride = 0.88f;
	public float introCamHeight = 1f;
	
	/// <summary>
	/// Multiplies all three steering torques in doRotations, so it scales player steering and the
	/// automatic levelling together; 0 removes both.
	/// </summary>
	public float sluggishnessOverride = 1.0f;
	
	public ParticleEmitter jetWash;
	public ParticleRenderer jetWashRenderer;
	public GameObject inverseJetwash, inverseJetwash2;
	public GameObject projector;
	
	public GameObject propellor1;
	public GameObject propellor2;
	public GameObject propellor3;
	public GameObject propellor4;
	
	public GameObject leftWing;
	public GameObject rightWing;
	public GameObject centerBit;
	public GameObject otherBits;
	
	/// <summary>
	/// Each is set the first time its break method runs, so later hits on the same part do nothing.
	/// </summary>
	bool brokenLeftWing;
	bool brokenRightWing;
	bool brokenCenterBit;
	bool brokenOtherBits;
	
	public Rigidbody body;
	
	/// <summary>
	/// Detaches the left wing into its own 200-mass rigidbody that starts with the aircraft's
	/// current velocity, so it keeps moving with the wreck instead of stopping dead. Both wing
	/// colliders and the centre colliders are switched on and the wheels are disabled. A pooled
	/// explosion is parented at the wing's local origin so it travels with the falling piece.
	/// </summary>
	public void breakLeftWing() {
		if(!brokenLeftWing) {
			brokenLeftWing = true;
			disableWheels();
			if(leftWing != null){
				leftWing.transform.parent = null;
				leftWing.collider.enabled = true;
				rightWing.collider.enabled = true;
				enableCenterBit();
				Rigidbody rigidBody = leftWing.AddComponent<Rigidbody>();
				rigidBody.mass = 200;
				rigidBody.interpolation = RigidbodyInterpolation.Interpolate;
				rigidBody.velocity = body.velocity;
			
				GameObject expLeft = PoolManager.make("explosion_wing");
				expLeft.transform.parent = leftWing.transform;
				expLeft.transform.localEulerAngles = Vector3.zero;
				expLeft.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Same steps as breakLeftWing, applied to the right wing.
	/// </summary>
	public void breakRightWing() {
		if(!brokenRightWing) {
			brokenRightWing = true;
			disableWheels();
			if(rightWing != null){
				rightWing.transform.parent = null;
				rightWing.collider.enabled = true;
				leftWing.collider.enabled = true;
				enableCenterBit();
				
				Rigidbody rigidBody = rightWing.AddComponent<Rigidbody>();
				rigidBody.mass = 200;
				rigidBody.interpolation = RigidbodyInterpolation.Interpolate;
				rigidBody.velocity = body.velocity;
				
				GameObject expRight = PoolManager.make("explosion_wing");
				expRight.transform.parent = rightWing.transform;
				expRight.transform.localEulerAngles = Vector3.zero;
				expRight.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Switches on every BoxCollider on centerBit; both wing breaks and breakCenterBit call it, and
	/// repeated calls change nothing.
	/// </summary>
	public void enableCenterBit() {
		BoxCollider[] colliders = centerBit.GetComponents<BoxCollider>();
		foreach(BoxCollider boxCollider in colliders){
			boxCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// Unlike the wing breaks, the centre piece stays parented to the aircraft and gets no
	/// rigidbody; only its colliders, both wing colliders and an explosion are switched on.
	/// </summary>
	public void breakCenterBit() {
		if(!brokenCenterBit) {
			brokenCenterBit = true;
			disableWheels();
			if(centerBit != null){
				enableCenterBit();
				rightWing.collider.enabled = true;
				leftWing.collider.enabled = true;
				GameObject expCenter = PoolManager.make("explosion_wing");
				expCenter.transform.parent = centerBit.transform;
				expCenter.transform.localEulerAngles = Vector3.zero;
				expCenter.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Releases every fold and flap part as a free physics body through breakArray; raise_mid and
	/// ramp_rear stay attached.
	/// </summary>
	public void breakOtherBits() {
		if(!brokenOtherBits) {
			brokenOtherBits = true;
			disableWheels();
			if(otherBits != null){
				otherBits.collider.enabled = true;
			}
			breakArray(fold_left);
			breakArray(fold_right);
			breakArray(fold_mid);
			breakArray(flap_left);
			breakArray(flap_mid);
			breakArray(flap_right);
		}
	}
	
	/// <summary>
	/// Destroys each non-null element, walking from the end; Unity's Destroy is deferred to the end
	/// of the frame.
	/// </summary>
	public void clearArray(GameObject[] gameArray){
		if(gameArray != null){
			for(int i = (gameArray.Length - 1); i >= 0; i--) {
				if(gameArray[i] != null)
					Destroy(gameArray[i]);
			}
		}
	}
	
	/// <summary>
	/// For each part: unparent it, then add a BoxCollider and a 200-mass interpolated Rigidbody
	/// that starts with the aircraft's velocity. gameObj.rigidbody reads back the component added
	/// on the line before.
	/// </summary>
	public void breakArray(GameObject[] gameArray) {
		foreach(GameObject gameObj in gameArray){
			gameObj.transform.parent = null;
			gameObj.AddComponent<BoxCollider>();
			gameObj.AddComponent<Rigidbody>();
			gameObj.rigidbody.mass = 200;
			gameObj.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			gameObj.rigidbody.velocity = body.velocity;
		}
	}
	
	/// <summary>
	/// Runs at the start of every break method, before any part is detached, and disables all four
	/// land wheels so the wreck no longer rides on them.
	/// </summary>
	public void disableWheels() {
		FixFriction(wheel_front_left);
		FixFriction(wheel_front_right);
		FixFriction(wheel_rear_left);
		FixFriction(wheel_rear_right);
		
		Persistent.halfPause();
	}
	
	/// <summary>
	/// WheelFrictionCurve is a struct, so each curve is copied out, changed and assigned back;
	/// changing only the copy would not reach the wheel.
	/// </summary>
	void FixFriction(WheelCollider wheel) {
		WheelFrictionCurve friction = wheel.forwardFriction;
		friction.stiffness = 200;
		wheel.forwardFriction = friction;
		
		friction = wheel.sidewaysFriction;
		friction.stiffness = 200;
		wheel.sidewaysFriction = friction;
		
		wheel.enabled = false;
	}
	
	/// <summary>
	/// Land wheels, used for the grounded test and the rear altitude rays; doRotations swaps them
	/// with the water wheels below when the aircraft passes over or off water.
	/// </summary>
	public WheelCollider wheel_front_left;
	public WheelCollider wheel_front_right;
	public WheelCollider wheel_rear_left;
	public WheelCollider wheel_rear_right;
	
	/// <summary>
	/// Water wheels, active only while overWater; the rear pair also casts the extra low-altitude
	/// water rays.
	/// </summary>
	public WheelCollider waterWheel_front_left;
	public WheelCollider waterWheel_front_right;
	public WheelCollider waterWheel_rear_left;
	public WheelCollider waterWheel_rear_right;
	
	// flaps
	public GameObject[] flap_left;
	public GameObject[] flap_right;
	public GameObject[] flap_mid;
	
	/// <summary>
	/// flap_actual eases a twentieth of the gap toward flap_targ each fixed step.
	/// </summary>
	float flap_targ;
	float flap_actual;
	
	// folds
	public GameObject[] fold_left;
	public GameObject[] fold_right;
	public GameObject[] fold_mid;
	public GameObject[] raise_mid;
	public GameObject[] ramp_rear;
	
	/// <summary>
	/// fold_actual eases a fifteenth of the gap toward fold_targ each fixed step.
	/// </summary>
	float fold_targ;
	float fold_actual;
	
	/// <summary>
	/// ramp_actual eases a fifteenth of the gap toward ramp_targ and drives the x rotation of every
	/// ramp_rear part.
	/// </summary>
	float ramp_targ;
	float ramp_actual;
	
	// control surfaces
	public GameObject aileronL;
	public GameObject aileronR;
	public GameObject aileronLmid;
	public GameObject aileronRmid;
	public GameObject elevators;
	public GameObject elevators2;
	public GameObject rudder;
	
	/// <summary>
	/// Targets are reset to 0 at the start of each doRotations call and then set from input; the
	/// actual values close a tenth of the gap per step and are written to the surfaces as degrees.
	/// </summary>
	public float aileronLtarg;
	public float aileronRtarg;
	public float elevatorsTarg;
	public float rudderTarg;
	public float aileronLactual;
	public float aileronRactual;
	public float elevatorsActual;
	public float rudderActual;
	
	public GameObject camTargPosFixed;
	public GameObject camTargPos;
	public GameObject camTargPosDrop;
	public GameObject camTargPosUP;
	public GameObject camTargPosLeft;
	public GameObject camtargPosRight;
	public GameObject jetiTarget;
	
	public static float[] timeArray = new float[] {70, 85, 90, 140, 150, 110, 50, 50, 210, 160, 60, 140, 50, 50, 100, 80, 80, 100, 140, 110, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500};
	/// <summary>
	/// Static, so shared by every instance; FixedUpdate counts timeLeft down only while timeAllowed
	/// is above 0.
	/// </summary>
	public static float timeAllowed = 120.0f;
	public static float timeLeft = 120.0f;
	public static float bikePos = 0f;
	/// <summary>
	/// Cleared by Start, setFinished and the crash handling in Update; FixedUpdate sets it once the
	/// start-up freeze is lifted.
	/// </summary>
	public static bool isControllable = true;
	/// <summary>
	/// Local forward velocity written each doRotations step; negative when moving backwards.
	/// </summary>
	public static float forwardSpeed = 0f;
	
	
	RaycastHit hit;
	AudioSource audioSource = null;
	float pitch = 0.001f;
	AudioSource waterSource = null;
	AudioClip waterClip = null;
	
	/// <summary>
	/// -1 means no countdown; otherwise it is the number shown on the next no-fly warning.
	/// </summary>
	private int noFlyTimer = -1;
	
	/// <summary>
	/// crash is raised by setCrashed; Update then promotes it to crashed once, so the camera change
	/// and analytics event happen a single time.
	/// </summary>
	private static bool crash = false;
	private static bool crashed = false;
	private static bool finished = false;
	private static bool doingTimeout = false;
	/// <summary>
	/// -1 is idle; any larger value counts down one per fixed step and calls
	/// LevelManager.LevelComplete on reaching -1.
	/// </summary>
	private static int timeoutCount = -1;
	
    /// <summary>
    /// -1 is idle; 51 starts the low-altitude warning cycle counted down in doRotations.
    /// </summary>
    private int low_alt_timer = -1;
	
	
	/// <summary>
	/// Start calls this before it assigns self = this, so self here is still the controller from
	/// the previous run, whose wings and fold/flap parts are destroyed at once; on the first run
	/// self is null and only the static flags are reset.
	/// </summary>
	private static void resetGameFlags(){
		// found a cause of errors in replaying after death 
		// (hitting jumps in airports, etc)
		if(self!=null){
			if(self.leftWing != null){ 
				GameObject.DestroyImmediate(self.leftWing);
			}
			if(self.rightWing != null){
				GameObject.DestroyImmediate(self.rightWing);
			}
			
			self.clearArray(self.fold_left);
			self.clearArray(self.fold_right);
			self.clearArray(self.fold_mid);
			self.clearArray(self.flap_left);
			self.clearArray(self.flap_mid);
			self.clearArray(self.flap_right);
		}
		
		crash = false;
		crashed = false;
		finished = false;
		doingTimeout = false;
		timeoutCount = -1;
		
	}
	
	public static bool canCameraFollow {
		get { 
			// if we have crashed, and the plane is has have entered the water past a certain depth
			// the camera won't follow it any more (gets stuck in the water)
			return (
				self != null && 
				!(hasCrashed && self.transform.position.y < 0)
			);
		}
	}
	
	/// <summary>
	/// Combines every gate that player input and level timers need: controllable, not finished, not
	/// crashed by either flag, no timeout running, and LevelManager reporting play.
	/// </summary>
	public static bool goodToGo {
		get {
			return (
				isControllable && 
				!hasFinished && 
				!hasCrashed && 
				!doingTimeout && 
				LevelManager.playing
			);
		}
	}
	
	public bool isGoodToGo(){
		return goodToGo;
	}

	
	/// <summary>
	/// Only raises the flag; the camera, control and analytics changes follow on the next Update.
	/// </summary>
	public static void setCrashed() {
		crash = true;
	}
	
	/// <summary>
	/// Also removes control at once; doRotations then holds full engine while airborne and zero
	/// once grounded.
	/// </summary>
	public static void setFinished() {
		finished = true;
		isControllable = false;
	}
	
	public static bool hasFinished {
		get {	return finished;	}
	}
	
	public static bool hasCrashed {
		get {	return crash || crashed;	}
	}
	
	public static bool isDoingTimeout{
		get { return doingTimeout; }
	}
	
	/// <summary>
	/// Starts the countdown at 10 only while goodToGo, so entering a zone after a crash or finish
	/// has no effect; re-entering restarts it at 10.
	/// </summary>
	public void inNoFlyZone() {
		if( isGoodToGo() ){
			noFlyTimer = 10;
		}
	}
	
	/// <summary>
	/// Cancels the countdown and shows the toast only while goodToGo.
	/// </summary>
	public void outNoFlyZone() {
		if( isGoodToGo() ){
			noFlyTimer = -1;
			Persistent.Toast("Safe Zone");
		}
	}
	
	[HideInInspector]
	public bool locked = true;

	
	public static float altitude = 0f;
	
	/// <summary>
	/// Smoothed engine output eased toward engineTarg in doRotations. Thrust, lift, sound,
	/// propellers and jet wash all scale with it; the editor key and testing click set it to 5 or
	/// 3, well past the input-driven targets.
	/// </summary>
	public float enginePercent;
	public float engineTarg;
	/// <summary>
	/// The engine sound's pitch target and its smoothed value, updated in Update.
	/// </summary>
	float pitchTarg = 0f;
	float pitchPercent = 1f;
	
	// speed controls
	float maxSpeed = 6f;
	float forwardForce = 888f;
	
	// lift controls
	float maxFallingSpeed = 0.8f;
	float fallingSpeed = 0f;
	float lastFallingSpeed = 0f;
	
	bool foldingOut = false;
	bool foldingIn = false;
	bool lastFoldingIn = false;
	
	/// <summary>
	/// Starts true so no gear-down sound plays on the first fixed step, when the gear is already
	/// out.
	/// </summary>
	bool lastFoldingOut = true;
	
	/// <summary>
	/// While the vehicle select screen shows, this only reports itself as the current plane and
	/// returns, leaving self unset; Update and FixedUpdate return early in the same case.
	/// </summary>
	void Start() {
		if(Moo_VSelect.isShowing){
			Moo_VSelect.currentPlane = this;
			return;
		}
		
		resetGameFlags();
		
		
		if(AirportManager.currentStartPoint != null) {
			transform.position = AirportManager.currentStartPoint.transform.position + new Vector3(0,-1,0);
			transform.rotation = AirportManager.currentStartPoint.transform.rotation;
			
            // A start point higher than 12 launches airborne with the engine already at full, and
            // FixedUpdate holds the throttle stick up for the first five fixed steps.
            if(AirportManager.currentStartPoint.transform.position.y > 12) {
				engineTarg = 1f;
				enginePercent = 1f;
				skyStart = true;
                Debug.Log("skystart");
            }
			
		}
		
		// Only created when a SoundHandler exists, which is why pause and unpause check it before
		// use.
		if(SoundHandler.self!=null){
			waterSource = gameObject.AddComponent<AudioSource>();
			waterSource.rolloffMode = AudioRolloffMode.Linear;
			waterSource.playOnAwake = false;
			waterSource.clip = SoundHandler.self.clip_water_external;
		}
		
		trail1.gameObject.SetActive(false);
		trail2.gameObject.SetActive(false);
		
		bikePos = 0;
		
		// Without a chosen level the aircraft is destroyed before it is frozen or becomes self.
		if(!LevelManager.has_selected_one_level){
			Destroy (gameObject.transform.gameObject);
			return;
		}
		
		// Frozen until FixedUpdate releases it, so it cannot drop or roll while loading.
		body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		Input.multiTouchEnabled = true;
		
		crash = false;
		crashed = false;
		isControllable = false;
		locked = true;
		
		// Points the follow camera at this aircraft and snaps it into place at once.
		CameraFollow2D.self.camPosFixed = camTargPosFixed.transform;
		CameraFollow2D.self.camLookTarget = body.transform;
		CameraFollow2D.self.camPosTarget = camTargPos.transform;
		CameraFollow2D.instantUpdate();
		
		audioSource = body.GetComponent<AudioSource>();
		
		// Assigned last, so static helpers such as pause do nothing for this instance until setup
		// is complete.
		self = this;
		
	}
	
	public static Motorcycle_Controller self;
	public GameObject trail1, trail2;
	
	public GameObject waterTrail1, waterTrail2, waterTrailMiddle;
	
	bool playedSplashSound = false;
	
	bool skyStart = false;
	
	bool didRegister = false;
	int crashCounter = 0;
	
	/// <summary>
	/// Counts Update frames after the registration frame; FixedUpdate uses it to lift the freeze
	/// and to pace HUD refreshes.
	/// </summary>
	int frameCount = 0;
	
	/// <summary>
	/// Once set it stays set, so only a throttle press made after the screen was free of touches
	/// restarts the level.
	/// </summary>
	bool had_a_small_period_where_nothing_was_getting_touched = false;
	
	void Update () {
		
		if(Moo_VSelect.isShowing){
			// don't do anything
			return;
		}
		
		// Keeps the projector pointing straight down while following only the aircraft's heading.
		if(projector){
			projector.transform.eulerAngles = new Vector3( 90, body.transform.eulerAngles.y, 0 );
		}
		
		
		if(goodToGo){
			
			// Editor-only boost that toggles enginePercent between 5 and 0.4474; doRotations then
			// eases it back toward engineTarg.
			if(Persistent.inEditor && Input.GetKeyDown(KeyCode.T)) {
				if(enginePercent > 1){
					enginePercent = 0.4474f;
				} else {
					enginePercent = 5f;
				}
			}
			
			// Turns the aircraft round in place by 180 degrees of heading.
			if(Input.GetKeyDown(KeyCode.Y)) {
				body.transform.localEulerAngles += new Vector3(0,180,0);
			}
		}
		
		// In testing mode, clicking the MeshRadar's collider sets both engine output and target to
		// 3.
		if(Persistent.testing && Input.GetMouseButton(0)) {
			Ray myRay = Camera.main.ScreenPointToRay( Input.mousePosition);
			if(Physics.Raycast(myRay, out hit)) {
				if(hit.collider != null && MeshRadar.self != null && hit.collider == MeshRadar.self.collider ){
					enginePercent = 3f; engineTarg = 3f;
				}
			}
		}
		
		
		// The first Update only registers the load and returns, so frameCount starts counting on
		// the following frame.
		if(!didRegister){
			didRegister = true;
			LevelManager.RegisterBikeDidLoad();
			return ;
		}
		
		
		// Counts Update frames since the crash was taken in; any frame without a crash resets it.
		if( crashed ){
			crashCounter ++;
		} else {
			crashCounter = 0;
		}
		
		if( LevelManager.playing && !LevelManager.loading ) {
			Persistent.checkEscapeKeyForExitScreen();
		}
		
		// After 30 crashed frames a throttle press restarts the level, but only once a frame with
		// no touches has been seen.
		if( crashCounter > 30 ) {
			if(Input.touchCount == 0){ // don't allow finger-hold until restart to cause it to restart immediately
				had_a_small_period_where_nothing_was_getting_touched = true;
			}
			
			if( had_a_small_period_where_nothing_was_getting_touched ){
				bool isClicked = false;
				if(ControlHandler.throttleDown) { // now can be anywhere (most useful for touching the screen once)
					isClicked = true;
				}
				
				if(isClicked) {
					LevelManager.restartLevel();
				}
			}
		}
		
		// Takes in a crash once: the camera moves to the centre piece, the level ID is logged,
		// control is removed and crashed is set, so the condition fails on later frames.
		if(isControllable && crash && !crashed) {
			CameraFollow2D.self.camLookTarget = centerBit.transform;
			CameraFollow2D.self.camPosTarget = centerBit.transform;
			GoogleAnalytics.LogEvent("Crash on level: " + LevelManager.currentLevelID);
			isControllable = false;
			crashed = true;
		}
		
		// The sound pitch target is 0 whenever play is blocked, otherwise the engine output;
		// pitchPercent closes a tenth of the gap each frame.
		if(!goodToGo){
			pitchTarg = 0;
		} else if(onGround){
			pitchTarg = enginePercent;
		} else {
			pitchTarg = enginePercent;
		}
		pitchPercent += (pitchTarg - pitchPercent) / 10f;
		
		// pitch drops by 2 per second but is clamped at 0.5, so after the first frame it rests at
		// 0.5 and the heard pitch is 0.5 plus pitchPercent; at full engine that settles near 1.5.
		pitch = pitch - Time.deltaTime * 2;
		pitch = Mathf.Clamp(pitch, 0.5f, 1.8f);
		audioSource.pitch = pitch + pitchPercent;
		
		frameCount ++;
	}
	
	bool paused = false;
	/// <summary>
	/// Sets the flag FixedUpdate checks and mutes both sources; does nothing when no controller has
	/// started.
	/// </summary>
	public static void pause() {
		if(self!=null){
			self.paused = true;
			
			self.audioSource.volume = 0;
			if(self.waterSource){
				self.waterSource.volume = 0;
			}
		}
	}
	public static void unpause() {
		if(self!=null){
			self.paused = false;
			self.audioSource.volume = 1;
			if(self.waterSource){
				self.waterSource.volume = 1;
			}
		}
	}
	
	int fixedFrameCount = 0;
	/// <summary>
	/// Returns -1 when no controller has started.
	/// </summary>
	public static int getFixedFrameCount(){
		if(self!=null){
			return self.fixedFrameCount;
		}
		return -1;
	}
	
	/// <summary>
	/// Formats to one decimal: 2.5 stays "2.5", 3 gives "3" and gets ".0" appended, and 0.5 gives
	/// ".5" and gets a leading "0".
	/// </summary>
	private static string formatTime(float inVal){
		string str = inVal.ToString("#.#");
		if(inVal < 0.1f){ str = "0.0";	}
		if(inVal < 1){ str = "0" + str;	}
		if(str.IndexOf(".") == -1){		str += ".0";	}
		
		return str;
	}
	
	bool forceUpdateCounter = false;
	
	void FixedUpdate() {
		
		if(Moo_VSelect.isShowing){
			// don't do anything
			return;
		}
		
		
        // Holds the throttle stick fully up for the first five fixed steps of a sky start, so the
        // aircraft does not lose power right after launch.
        if(skyStart && fixedFrameCount < 5)
        {
            if (ControlHandler.self != null && ControlHandler.self.throttleStick != null)
            {
                ControlHandler.self.throttleStick.pos = new Vector2(0, 1);
            }
        }
		
		// A value of 2 calls LevelComplete on the third fixed step: 2 to 1, 1 to 0, 0 to -1.
		if(timeoutCount > -1) {
			timeoutCount --;
			if(timeoutCount == -1) {
				LevelManager.LevelComplete();
			}
		}
		
		if(!paused) {
			
			// wait until the plane is controllable before letting the wheels touch the ground
			if(locked && !isControllable && frameCount > 1) {
				// Runs once: locked is cleared here, and Start is the only place in this class
				// that sets it true.
				locked = false;
				isControllable = true;
				body.rigidbody.constraints = RigidbodyConstraints.None;// remove the lockdown
				
				if(LevelManager.has_selected_one_level){
					audioSource.Play();
				}
			}
			
			if(goodToGo) {
				
				// Time runs only outside the pinching, takeoff and finished states and only when a
				// limit exists. Each fixed step removes a flat 0.025, whatever the physics step
				// length, and stops at 0; 120 lasts 4800 steps.
				if(LevelScript.state != LevelScript.STATE_PINCHING &&
						LevelScript.state != LevelScript.STATE_TAKEOFF &&
						LevelScript.state != LevelScript.STATE_FINISHED &&
						timeAllowed > 0){
					timeLeft -= (0.025f);
					if(timeLeft < 0) timeLeft = 0;
				}
				
				// Every 100th fixed step during a countdown shows a warning, with alternating text
				// for even and odd counts, then decrements. Starting from 10 that gives 11
				// warnings, the last showing 0, and the drop to -1 crashes the level with the
				// out-of-bounds reason.
				if(fixedFrameCount % 100 == 0 && noFlyTimer > -1) {
					if(noFlyTimer % 2 == 0) {
						Persistent.Toast("Turn back! ("+ noFlyTimer + ")");
					} else {
						Persistent.Toast("No fly zone! ("+ noFlyTimer + ")");
					}
					noFlyTimer --;
					if(noFlyTimer == -1) {
						
						Persistent.crash_reason = Persistent.CRAASH_REASON_OOB;
						LevelManager.LevelCrash();
					}
				}
				
				// frameCount advances in Update, so the refresh can repeat on several fixed steps
				// in one frame; the collected count turns red once a hoop has been missed.
				if(frameCount % 10 == 0 || forceUpdateCounter) { // only test every 10th frame
					forceUpdateCounter = false;
					
					// highestId is treated as zero-based, so the total is one more.
					int numHoops = LoopScript.highestId+1;
					int numCollected = LoopScript.numCollectedAnyOrder;
					
					string collected = (LoopScript.missed_one_hoop)? TT.red(numCollected.ToString()) : TT.blue(numCollected.ToString());
					string colorstr = "Waypoints " +collected +"/"+numHoops;
					
					MooHud.setText( colorstr );
				}
				
				// Trails follow throttle edges: off on release, on on press, compared with the
				// previous step's state.
				if(lastThrottleDown && !ControlHandler.throttleDown){
					trail1.gameObject.SetActive(false);
					trail2.gameObject.SetActive(false);
				}
				if(ControlHandler.throttleDown && !lastThrottleDown){
					trail1.gameObject.SetActive(true);
					trail2.gameObject.SetActive(true);
				}
			}
			
			// Once crash is set, this class applies no more damping, thrust, steering, lift,
			// sensing, part animation or landing checks.
			if( !crash) {
				dampenPlane();
				doRotations();
			}
			
			if(jetWash != null) updateJetwash();
			// Recorded on every unpaused step, even while play is blocked, so a press held through
			// that time produces no later edge.
			lastThrottleDown = ControlHandler.throttleDown;
		}
		// Advances while paused as well.
		fixedFrameCount ++;
	} // end fixedupdate
	
	bool disabledJetwash = false;
	bool enabledJetwash = false;
	void updateJetwash () {
		if(!disabledJetwash){	
			// Jet wash is wanted above a quarter engine unless braking. The emitter and the two
			// inverse objects are switched only when the emitter state differs from that, and are
			// shown only when transparent water is enabled.
			enabledJetwash = (enginePercent > 0.25f) && !(ControlHandler.brakeDown);
			
			if(jetWash.enabled != enabledJetwash) {
				jetWash.enabled = enabledJetwash && Persistent.transparentWaterEnabled;
				inverseJetwash.gameObject.SetActive(!enabledJetwash && Persistent.transparentWaterEnabled );
				inverseJetwash2.gameObject.SetActive(!enabledJetwash && Persistent.transparentWaterEnabled );
			}
			
			// Particle speed and streak length scale with engine: at 1.0 the local z velocity is
			// -1 and the length scale 0.48.
			if(enabledJetwash) {
				jetWash.localVelocity = new Vector3(0, 0, -enginePercent);
				jetWashRenderer.lengthScale = 0.48f * enginePercent;
			}
			
			// After a crash the emitter is switched off for good, and disabledJetwash skips every
			// later update.
			if(crash) {
				disabledJetwash = true;
				jetWash.enabled = false;
				// we dont update trails here...
				// pitch is also controlled earlier, don't think we need to turn it off here
			}
		}
	} // end updateJetwash
	
	bool lastThrottleDown = false;
	
	/// <summary>
	/// Runs each fixed step before doRotations adds forces. Grounded this step and last keeps 96.8%
	/// of velocity, otherwise 95%, and angular velocity keeps 80% in both cases.
	/// </summary>
	void dampenPlane() {
		if(crash){
			body.angularVelocity *= 0.1f;
			body.velocity *= 0.1f;
		} else if(onGround && lastOnGround){
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.968f;
		}  else {
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.95f;
		}
		
	}
	
	/// <summary>
	/// Returns a handling factor for the selected aircraft id: 1 gives 0.95, 2 gives 0.85, 3 gives
	/// 0.8, 4 gives 0.75, and any other id gives 1.
	/// </summary>
	float planeControlpercent () {
		switch(AirportManager.selectedAirplaneId){
			
		// (!!) this is where the planes are currently being adjusted by percentage
		default: return 1f;
		case 1: return 0.95f;
		case 2: return 0.85f;
		case 3: return 0.8f;
		case 4: return 0.75f;
		}
	}
	
	/// <summary>
	/// Input and engine logic here use onGround and lastOnGround as left by the previous step,
	/// because sensing happens later in this method and the last* fields are stored at its end.
	/// </summary>
	void doRotations () {
		// Turning power grows with the square of engine output up to a cap: output 0.5 gives 0.25,
		// and 0.67 or more gives 0.45. At the cap, yaw is 0.236, roll 0.056 and pitch 0.034 before
		// sluggishnessOverride.
		float netForce = Mathf.Clamp(enginePercent * enginePercent, 0, 0.45f);
		
		float yawTorque = 0.35f * netForce * 1.5f * sluggishnessOverride;
		float rollTorque = 0.25f * netForce * 0.5f  * sluggishnessOverride;
		float pitchTorque = 0.15f * netForce * 0.5f  * sluggishnessOverride;
		
		aileronLtarg = 0;
		aileronRtarg = 0;
		rudderTarg = 0;
		elevatorsTarg = 0;
		
		float aileronMax = 40f;
		float elevatorMax = 20f;
		
		// On the ground throttle asks for 0.85 and brake for -0.4, with brake winning, both scaled
		// by throttleAmount. In the air the target is 0.25 plus 0.75 times throttleAmount, or 0.5
		// while braking. After finishing, the aircraft flies itself at full until it touches down.
		if(!hasFinished) {
			if(onGround) {
				engineTarg = 0.0f;
				
				if(ControlHandler.throttleDown) {
					engineTarg = 0.85f;
				}
				if(ControlHandler.brakeDown) {
					engineTarg = -0.4f;
				}
				engineTarg *= ControlHandler.throttleAmount;
			} else {
				engineTarg = 0.25f + 0.75f * ControlHandler.throttleAmount;
				if(ControlHandler.brakeDown) {
					engineTarg = 0.5f;
				}
				
			}
		} else {
			if(!onGround){
				engineTarg = 1.0f;
			} else {
				engineTarg = 0f;
			}
		}
		
		
		// Braking on the ground while the output is still positive adds an extra 1/440 of the gap
		// on top of the 1/400 step below, so the output falls faster.
		if(engineTarg < 0 && enginePercent > 0){
			enginePercent += (engineTarg - enginePercent)/(40*11);
		}
		// A non-zero target closes 1/400 of the gap per step, so from 0 toward 0.85 the first step
		// adds about 0.0021. With a zero target, output above 0.55 falls by 1/100 of itself per
		// step, from 0.1 to 0.55 by 1/50, and at or below 0.1 snaps to 0, which also ends any
		// reverse.
		if( engineTarg != 0) {
			enginePercent += (engineTarg - enginePercent) / 400f;
		} else {
			if(enginePercent > 0.55f){
				if(engineTarg < enginePercent) {
					enginePercent += (engineTarg - enginePercent) / 100f;
				} else {
					enginePercent += (engineTarg - enginePercent) / 400f;
				}
			} else if(enginePercent > 0.1f) {
				enginePercent += (engineTarg - enginePercent) / 50f;
			} else {
				enginePercent = 0;
			}
		}
		
		// Thrust along the nose scales with engine output and the fixed step length; negative
		// output pushes backwards.
		Vector3 forward = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent * 1;
		body.AddForce(forward);
		
		
		if(ControlHandler.leftDown || ControlHandler.rightDown) {
			// Left gives 1 and right -1; left wins when both are held.
			float mod = ControlHandler.leftDown? 1 : -1;
			if(!onGround) {
				// In the air, roll torque follows the gap between the current roll and a target of
				// up to 12 degrees: full left from level gives diff 1.2, and the push fades as the
				// roll nears the target. Small pitch and yaw terms are added alongside.
				float targRot = 12 * mod * Mathf.Abs(ControlHandler.horzAmount);
				float rollDegNow = getRollDegrees();
				float diff = (targRot - rollDegNow)/10;
				body.angularVelocity += Quaternion.identity * ((body.transform.forward * rollTorque) * diff);

				body.angularVelocity += Quaternion.identity * ((body.transform.right * -(pitchTorque*0.1f))	* ControlHandler.horzAmount * mod); // tail righter
				body.angularVelocity += Quaternion.identity * ((Vector3.up * (yawTorque*0.3f))	* ControlHandler.horzAmount * -mod);
			} else {
				// On the ground the aircraft steers by yaw alone, at a rate capped by engine
				// output at 0.2 and reversed when the engine runs backwards.
				float enginemod = 1;
				if(enginePercent < 0) {
					enginemod = -1;
				}
				body.angularVelocity += Quaternion.identity * (enginemod * Vector3.up * (0.3f) * -mod * Mathf.Clamp(Mathf.Abs(enginePercent), 0, 0.2f));
			}
			// Turning tilts the ailerons opposite ways by 20 degrees and the rudder by 4; pitching
			// below can override these.
			aileronLtarg = elevatorMax * mod;
			aileronRtarg = elevatorMax * -mod;
			rudderTarg = elevatorMax * 0.2f * mod;
		}
		
		
		// Pitch input works only with throttle above half held, or when off the ground this step
		// or last, so the nose cannot be raised while idling on the ground.
		if((ControlHandler.throttleDown && ControlHandler.throttleAmount > 0.5f) || (!onGround || !lastOnGround)) {
			
		if(ControlHandler.upDown || ControlHandler.downDown) {
				float mod = ControlHandler.upDown? 1 : -1;
				// Same gap-following scheme as roll, toward a pitch of up to 25 degrees scaled by
				// vertAmount.
				float targPitch = 25 * mod * Mathf.Abs(ControlHandler.vertAmount);
				float pitchDegNow = getPitchDegrees();
				float diff = (targPitch - pitchDegNow)/10;
				body.angularVelocity += Quaternion.identity * ((body.transform.right * pitchTorque) * diff);
				// While pitching, the aileron on the turning side moves the full 40 degrees and
				// the other only 20; without a turn both move 40.
				if(ControlHandler.leftDown){
					aileronLtarg = aileronMax * -mod;
					aileronRtarg = elevatorMax * -mod;
				} else if (ControlHandler.rightDown){
					aileronLtarg = elevatorMax * -mod;
					aileronRtarg = aileronMax * -mod;
				} else {
					aileronLtarg = aileronMax * -mod;
					aileronRtarg = aileronMax * -mod;
				}
				elevatorsTarg = elevatorMax * -mod;
			}
		}
		
		// Each surface closes a tenth of the gap per step, so a jump from 0 to 20 reads 2, then
		// 3.8, and so on.
		aileronLactual += (aileronLtarg - aileronLactual) / 10f;
		aileronRactual += (aileronRtarg - aileronRactual) / 10f;
		rudderActual += (rudderTarg - rudderActual) / 10f;
		elevatorsActual += (elevatorsTarg - elevatorsActual) / 10f;
		
		if(aileronL){ aileronL.transform.localEulerAngles = new Vector3( aileronLactual, aileronL.transform.localEulerAngles.y, aileronL.transform.localEulerAngles.z ); }
		if(aileronR){ aileronR.transform.localEulerAngles = new Vector3( aileronRactual, aileronR.transform.localEulerAngles.y, aileronR.transform.localEulerAngles.z ); }
		if(aileronLmid){ aileronLmid.transform.localEulerAngles = new Vector3( aileronLactual * 0.5f, aileronLmid.transform.localEulerAngles.y, aileronLmid.transform.localEulerAngles.z ); }
		if(aileronRmid){ aileronRmid.transform.localEulerAngles = new Vector3( aileronRactual * 0.5f, aileronRmid.transform.localEulerAngles.y, aileronRmid.transform.localEulerAngles.z ); }
		
		// The rudder's x and z are set to 0, unlike the other surfaces, which keep their own y and
		// z.
		if(rudder){ rudder.transform.localEulerAngles = new Vector3( 0, rudderActual, 0 ); }
		if(elevators){ elevators.transform.localEulerAngles = new Vector3( elevatorsActual, elevators.transform.localEulerAngles.y, elevators.transform.localEulerAngles.z ); }
		if(elevators2){ elevators2.transform.localEulerAngles = new Vector3( elevatorsActual, elevators2.transform.localEulerAngles.y, elevators2.transform.localEulerAngles.z ); }
		
		float rollDeg = getRollDegrees();
		float pitchDeg = getPitchDegrees();
		
		// With no input on an axis, roll or pitch beyond 2 degrees is pulled back toward level at
		// 1/16 of the error, gentler than the 1/10 used for input.
		if(!ControlHandler.leftDown && !ControlHandler.rightDown) {
			if(rollDeg < -2 || rollDeg > 2) {
				float targRot = 0f;
				float rollCur = getRollDegrees();
				float diff = (targRot - rollCur)/16;
				body.angularVelocity += Quaternion.identity * ((body.transform.forward * rollTorque) * diff);
			}
		}
		if(!ControlHandler.upDown && !ControlHandler.downDown) {
			if(pitchDeg < -2 || pitchDeg > 2) {
				float targPitch = 0f;
				float pitchCur = getPitchDegrees();
				float diff = (targPitch - pitchCur)/16;
				body.angularVelocity += Quaternion.identity * ((body.transform.right * pitchTorque) * diff);
			}
		}
		
		// Velocity in the aircraft's own frame: z is forward speed, and -y is downward speed, kept
		// for the hard-landing check on the next touchdown.
		Vector3 lVelocity = body.transform.InverseTransformDirection(body.velocity);
		forwardSpeed = lVelocity.z;
		fallingSpeed = -lVelocity.y;
		
        // Lift grows with forward speed up to maxSpeed and with engine output, capped at gravity's
        // 9.8. Speed 1.2 at output 0.5 gives 0.2 × 9.8 × 0.5 × 4.5 = 4.41; speed 3 at output 0.5
        // gives 11.0, capped to 9.8. Backward speed is not clamped and gives a downward force.
        float localSpeed = forwardSpeed;
		if(localSpeed > maxSpeed) localSpeed = maxSpeed;
		float localSpeedPercent = localSpeed / maxSpeed;
		float floatForce = localSpeedPercent * 9.8f * enginePercent * 4.5f;
		if(floatForce > 9.8f) floatForce = 9.8f;
		
		// onGround here is still last step's value; lift is skipped only once the level is
		// finished and the aircraft has touched down.
		if(!hasFinished || !onGround){
			body.AddForce(Vector3.up * floatForce, ForceMode.Acceleration);
		}
		
		// Each propeller turns by 100 degrees times engine output per fixed step, plus a tiny
		// random amount.
		if(propellor1) propellor1.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + (Random.value * 0.01f));
		if(propellor2) propellor2.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + (Random.value * 0.01f));
		if(propellor3) propellor3.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + (Random.value * 0.01f));
		if(propellor4) propellor4.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 + (Random.value * 0.01f));
		
		altitude = 0;
		
		// The altitude and water rays only hit layers 4, 10 and 12.
		int layerMask = 1<<4 | 1<<10 | 1<<12;
		
		onGround = false;
		overWater = false;
		onWater = false;
		
		// Each rear wheel casts 140 units straight down; a hit adds its distance to the altitude
		// sum and flags water by tag.
		if( Physics.Raycast( wheel_rear_right.transform.position, Vector3.up * -1, out hit, 140, layerMask ) ) {
			altitude += hit.distance;
			
			if(hit.collider != null && hit.collider.tag == "Water") {
				overWater = true;
			}
		}
		if( Physics.Raycast( wheel_rear_left.transform.position, Vector3.up * -1, out hit, 140, layerMask ) ) {
			altitude += hit.distance;
			
			if(hit.collider != null && hit.collider.tag == "Water") {
				overWater = true;
			}
		}
		
		// The sum is halved even when only one ray hit: hits of 1.0 and 1.2 give 1.05, a single
		// hit of 1.0 gives 0.45.
		altitude = altitude/2 - 0.05f;
		if(altitude < 0) altitude = 0;
		
		// The aircraft counts as grounded below 0.2 altitude or when any land wheel reports
		// contact, and a grounded aircraft has altitude 0.
		if(altitude < 0.2f) {
			onGround = true;
		}
		
		if( wheel_front_left.isGrounded ||
				wheel_front_right.isGrounded ||
				wheel_rear_left.isGrounded || 
				wheel_rear_right.isGrounded) {
			onGround = true;
		}
		
		if(onGround) {
			altitude = 0;
		}
		
		// Near the surface and not yet over water, the rear water wheels cast a second pair of
		// rays, each 130 plus its collider's half-height long.
		if(!overWater && altitude < 2.0f) {
			if(Physics.Raycast( waterWheel_rear_left.transform.position, Vector3.up * -1, out hit, 130 + waterWheel_rear_left.collider.bounds.extents.y, layerMask )) {
				if(hit.collider != null && hit.collider.tag == "Water") {
					overWater = true;
				}
			}
			if(Physics.Raycast( waterWheel_rear_right.transform.position, Vector3.up * -1, out hit, 130 + waterWheel_rear_right.collider.bounds.extents.y, layerMask )) {
				if(hit.collider != null && hit.collider.tag == "Water") {
					overWater = true;
				}
			}
		}
		// Riding on water needs water below, altitude under 0.44447 and some engine output, so an
		// idle aircraft over water does not count as on it.
		if(overWater && altitude < 0.44447f && enginePercent > 0.025f) {
			onWater = true;
		}
		if(onWater) {
			waterTrail1.gameObject.SetActive(true);
			waterTrail2.gameObject.SetActive(true);
			waterTrailMiddle.gameObject.SetActive(true);
		} else {
			waterTrail1.gameObject.SetActive(false);
			waterTrail2.gameObject.SetActive(false);
			waterTrailMiddle.gameObject.SetActive(false);
		}
		
		// On the step that ground or water is first touched, the previous step's downward speed
		// decides: above maxFallingSpeed the level crashes, otherwise a touch sound plays on
		// ground only.
		if( (onGround && !lastOnGround) ||
				(onWater && !lastOnWater) ) {
			if( lastFallingSpeed > maxFallingSpeed ) {
				LevelManager.LevelCrash();
			} else {
				if(!onWater)
					SoundHandler.playClip( SoundHandler.self.clip_touch );
			}
		}
		
		// Plays once per controller, the first time its world height drops below 0.2.
		if(base.transform.position.y < 0.2f && !playedSplashSound){
			SoundHandler.playClip( SoundHandler.self.clip_crash_2 );
			playedSplashSound = true;
		}
		
		// While the instructor is idle, the camera uses the left view during the starting state,
		// the raised view on the ground and for 10 fixed steps after leaving it, and the normal
		// chase view otherwise.
		if(!Instructor.isBusy){
			if( LevelScript.state == LevelScript.STATE_STARTING ){
				CameraFollow2D.self.camPosTarget = camTargPosLeft.transform;
			} else {
				if( onGround || timeOffGround < 10 ) {
					CameraFollow2D.self.camPosTarget = camTargPosUP.transform;
				} else {
					CameraFollow2D.self.camPosTarget = camTargPos.transform;
				}
			}
		}
		
		// Above 1.47 altitude the folds head for 90 degrees and the flaps for 0, gear tucked;
		// lower down the reverse. The eased values move toward last step's targets, which are set
		// just after.
		fold_actual += (fold_targ - fold_actual)/15;
		flap_actual += (flap_targ - flap_actual)/20;
		ramp_actual += (ramp_targ - ramp_actual)/15;
		
		if(altitude > 1.47f) {
			fold_targ = 90f;
			flap_targ = 0f;
			foldingIn = true;
			foldingOut = false;
		} else {
			fold_targ = 0f;
			flap_targ = 90f;
			foldingOut = true;
			foldingIn = false;
		}
		
		if(!crash){
			foreach(GameObject go in flap_left) {
				go.transform.localEulerAngles = new Vector3(0, 0, -flap_actual);
			}
			foreach(GameObject go in flap_right) {
				go.transform.localEulerAngles = new Vector3(0, 0, flap_actual);
			}
			foreach(GameObject go in flap_mid) {
				go.transform.localEulerAngles = new Vector3(flap_actual * 2, 0, 0);
			}
			
			foreach(GameObject go in fold_left) {
				go.transform.localEulerAngles = new Vector3(0, 0, fold_actual);
			}
			foreach(GameObject go in fold_right) {
				go.transform.localEulerAngles = new Vector3(0, 0, -fold_actual);
			}
			foreach(GameObject go in fold_mid) {
				go.transform.localEulerAngles = new Vector3(fold_actual, 0, 0);
			}
			
			// Lifts each raise_mid part in proportion to the fold: half folded at 45 degrees puts
			// it at 0.35.
			foreach(GameObject go in raise_mid) {
				go.transform.localPosition = new Vector3(0, 0.7f * (fold_actual / 90), 0);
			}
			
			foreach(GameObject go in ramp_rear) {
				go.transform.localEulerAngles = new Vector3(ramp_actual, 0, 0);
			}
			
			// Gear sounds fire only on the step the fold direction changes, compared with the
			// previous step.
			if(foldingIn && !lastFoldingIn) {
				SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.4f);	
			}
			if(foldingOut && !lastFoldingOut) {
				SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.4f);	
			}
			
		}
		
		lastFoldingIn = foldingIn;
		lastFoldingOut = foldingOut;
		
		// Dropping below 2.0 altitude after having been above 2.5, in the air and after 200 fixed
		// steps, starts a 51-step cycle. At 50, 30 and 10 the warning and stall sound start; at
		// 40, 20 and 0 they stop. No new cycle can begin until the timer is back at -1.
		if(!hasFinished && !hasCrashed) {
			
			if(low_alt_timer > -1) {
				low_alt_timer --;
				if(low_alt_timer == 50 || low_alt_timer == 30 || low_alt_timer == 10) {
					Persistent.Toast("Low Altitude!");
					
					SoundHandler.playClip( SoundHandler.self.clip_stall, true );
				}
				if(low_alt_timer == 40 || low_alt_timer == 20 || low_alt_timer == 0) {
					Persistent.Toast(" ");
					
					SoundHandler.playClip( SoundHandler.self.clip_stall, false );
				}
			} else {
				if(altitude > 2.5) {
					has_been_high = true;
				}
				if( has_been_high && 
				    altitude < 2.0 && 
				    last_altitude >= 2.0) {
					if(!onGround && fixedFrameCount > 200) {
						low_alt_timer = 51;
					}
				}
			}
			
		}
		
		// Counts fixed steps spent in the air; the camera uses it to keep the raised view just
		// after takeoff.
		if(!onGround) {
			timeOffGround ++;
		} else {
			timeOffGround = 0;
		}
		
		// On the step the aircraft first passes over water, the water wheels take over from the
		// land wheels; the reverse happens on the step it leaves water.
		if(overWater && !lastOverWater) {
			if(waterWheel_front_left != null) waterWheel_front_left.gameObject.SetActive(true);
			if(waterWheel_front_right != null) waterWheel_front_right.gameObject.SetActive(true);
			if(waterWheel_rear_left != null) waterWheel_rear_left.gameObject.SetActive(true);
			if(waterWheel_rear_right != null) waterWheel_rear_right.gameObject.SetActive(true);
			if(wheel_front_left != null) wheel_front_left.gameObject.SetActive(false);
			if(wheel_front_right != null) wheel_front_right.gameObject.SetActive(false);
			if(wheel_rear_left != null) wheel_rear_left.gameObject.SetActive(false);
			if(wheel_rear_right != null) wheel_rear_right.gameObject.SetActive(false);
			
			Debug.Log("over water");
		}
		
		if(!overWater && lastOverWater) {
			if(waterWheel_front_left != null) waterWheel_front_left.gameObject.SetActive(false);
			if(waterWheel_front_right != null) waterWheel_front_right.gameObject.SetActive(false);
			if(waterWheel_rear_left != null) waterWheel_rear_left.gameObject.SetActive(false);
			if(waterWheel_rear_right != null) waterWheel_rear_right.gameObject.SetActive(false);
			if(wheel_front_left != null) wheel_front_left.gameObject.SetActive(true);
			if(wheel_front_right != null) wheel_front_right.gameObject.SetActive(true);
			if(wheel_rear_left != null) wheel_rear_left.gameObject.SetActive(true);
			if(wheel_rear_right != null) wheel_rear_right.gameObject.SetActive(true);
			
			Debug.Log("not over water");
		}
		
		// Stored last so the next step's edge checks compare against this step's final values.
		lastOverWater = overWater;
		
		lastOnGround = onGround;
		
		lastFallingSpeed = fallingSpeed;
		
		lastOnWater = onWater;
		
		last_altitude = altitude;
		
	} // end doRotations
	
	bool lastOnGround = false;
	bool lastOnWater = false;
	
	/// <summary>
	/// Maps an angle to the range -180 to 180: 350 gives -10, 190 gives -170, and 180 stays 180.
	/// </summary>
	float fixDegrees(float iVal) {
		float fVal = iVal;
		while(fVal < 0) fVal += 360;
		while(fVal > 360) fVal -= 360;
		if(fVal > 180) fVal -= 360;
		return fVal;
	}
	
	/// <summary>
	/// True while the nose is within 25 degrees scaled by vertAmount, so with no vertical input it
	/// is always false.
	/// </summary>
	public bool validPitch() {
		float fVal = fixDegrees( body.transform.localEulerAngles.x );
		return Mathf.Abs(fVal) < 25 * Mathf.Abs(ControlHandler.vertAmount);
	}
	public bool validYaw() {
		float fVal = fixDegrees( body.transform.localEulerAngles.y );
		return Mathf.Abs(fVal) < 180;
	}
	/// <summary>
	/// True while the roll is within 12 degrees either side of level.
	/// </summary>
	public bool validRoll() {
		float fVal = fixDegrees( body.transform.localEulerAngles.z );
		return Mathf.Abs(fVal) < 12;
	}
	
	public float getYawDegrees() {
		return fixDegrees( body.transform.localEulerAngles.y );
	}
	public float getRollDegrees() {
		return fixDegrees( body.transform.localEulerAngles.z );
	}
	public float getPitchDegrees() {
		return fixDegrees( body.transform.localEulerAngles.x );
	}
	
	public bool onGround = false;
	public bool onWater = false;
	
	int timeOffGround = 0;
	
	float last_altitude = 0;
	bool overWater = false;
	bool lastOverWater = false;
	bool has_been_high = false;
	
}
