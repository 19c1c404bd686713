/*
 * Pins single game rules under the flight: level states, hoop order, touchdown speed, ground
 * braking, the no-fly zone, low-altitude warnings, instructor hints, camera orbit, tilt dead zones
 * and heading wrap. Most tests start from the shared Fly helper and place the plane with Put,
 * PutAt or PutNearEnd. They then advance the simulation through World.Do frame commands and read
 * static game state or the text that show returns. Many asserts rest on exact frame counts, so a
 * timing change inside the game moves which of them pass.
 */
using UnityEngine;
using Xunit;
using static FlightTests;

/// <summary>The rules the flight jobs rest on.</summary>
public class FlightRuleTests {

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LevelScriptGoesFromTakeoffThroughFlightAndLandingToFinished(bool tutorial) {
		// The tutorial flag decides whether hasFinishedTutorial starts false, which keeps the
		// tutorial run in the takeoff state after 60 frames while the other run is already in
		// flight.
		Fly(tutorial);
		World.Do("frames 60");
		Assert.Equal(tutorial ? LevelScript.STATE_TAKEOFF : LevelScript.STATE_FLIGHT, LevelScript.state);
		LevelScript.state = LevelScript.STATE_FLIGHT;   // as the editor's jump does
		// At rest on the destination runway, a non-tutorial run finishes within the next 90 frames
		// with no input, while the tutorial run waits on a brake hint and finishes only after
		// LeftAlt is held.
		PutNearEnd();
		string s = World.Do("frames 60\nshow");
		if (tutorial) {
			Assert.Equal(LevelScript.STATE_FLIGHT, LevelScript.state);
			Assert.Contains("hint: Hit the brake! (arrow_brake)", s);
			Assert.False(LevelManager.hasFinishedTutorial);
			World.Do("hold LeftAlt 10");
		}
		World.Do("frames 30");
		Assert.Equal(LevelScript.STATE_FINISHED, LevelScript.state);
		// Both flags must be set in both cases; in the tutorial case it is the finish that sets
		// hasFinishedTutorial.
		Assert.True(LevelManager.hasFinishedTutorial && Motorcycle_Controller.hasFinished);
	}

	[Fact]
	public void HoopsCountInOrderAndASkippedOneIsFlagged() {
		Fly();
		// Hoop 0 is the one expected next, so it counts in order: currentId moves to 1 and the HUD
		// shows 1 of 6.
		PutAt("PlaneHoop:0");
		World.Do("frames 40");   // the HUD count is refreshed on every 10th frame that has a fixed step
		Assert.Equal(1, LoopScript.currentId);
		Assert.Equal(1, LoopScript.numCollected);
		Assert.False(LoopScript.missed_one_hoop);
		Assert.Equal("Waypoints " + TT.blue("1") + "/6", MooHud.self.topText.text);
		// Jumping to hoop 2 skips hoop 1, so the skip is flagged and currentId moves to 3. The
		// in-order count stays 1, only the any-order count rises to 2, and the HUD count switches
		// from the TT.blue form to the TT.red form.
		PutAt("PlaneHoop:2");
		World.Do("frames 40");
		Assert.True(LoopScript.missed_one_hoop);
		Assert.Equal(3, LoopScript.currentId);
		Assert.Equal(1, LoopScript.numCollected);
		Assert.Equal(2, LoopScript.numCollectedAnyOrder);
		Assert.Equal("Waypoints " + TT.red("2") + "/6", MooHud.self.topText.text);
		// A second visit to hoop 2 must not count again, and show no longer lists it.
		PutAt("PlaneHoop:2");
		World.Do("frames 12");
		Assert.Equal(2, LoopScript.numCollectedAnyOrder);
		Assert.DoesNotContain("PlaneHoop:2", World.Do("show"));
	}

	/// <summary>A touchdown crashes when the plane was sinking faster than 0.8; a gentle one does not.</summary>
	[Theory]
	[InlineData(0.1f, -3, true)]
	[InlineData(0.01f, 0, false)]
	public void TouchdownCrashesByFallingSpeed(float height, float down, bool crashes) {
		Fly();
		Transform start = AirportManager.currentStartPoint.transform;
		Vector3 rest = Plane.transform.position;
		// Lifting 3 above the resting point and waiting up to 20 single frames makes sure the
		// plane has left the ground, so the next touchdown is a fresh contact rather than a plane
		// already resting.
		Put(rest + Vector3.up * 3, start.eulerAngles, Vector3.zero);
		for (int i = 0; i < 20 && Plane.onGround; i++) World.Do("frames 1");
		Assert.False(Plane.onGround);
		// The first case, 0.1 up and sinking at 3, is faster than the 0.8 limit and crashes; the
		// second, 0.01 up with no sinking, does not. Both carry 12 forward along the start point's
		// facing.
		Put(rest + Vector3.up * height, start.eulerAngles, start.forward * 12 + Vector3.up * down);
		World.Do("frames 30");
		Assert.True(Plane.onGround);
		Assert.Equal(crashes, Motorcycle_Controller.hasCrashed);
	}

	/// <summary>On the ground the other brake pushes against the gear: reverse thrust going forwards, forward thrust in reverse.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OtherBrakePushesAgainstTheGear(bool forwards) {
		Fly();
		// The gear direction is set directly; holding btnOtherBrake for 60 frames must drive
		// enginePercent to the sign opposite that gear.
		ControlHandler.gear_forwards = forwards;
		World.Do("touch btnOtherBrake 0 0 60");
		Assert.True(forwards ? Plane.enginePercent < 0 : Plane.enginePercent > 0);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NoFlyZoneCountsDownToACrashUnlessLeft(bool stay) {
		Fly();
		Vector3 home = Plane.transform.position;
		// At x 3300 and the current height the plane is in the no-fly zone; after 240 frames the
		// toast must show a countdown at 8 or 9.
		Put(new Vector3(3300, home.y, 0), Vector3.zero, Vector3.zero);
		World.Do("frames 240");
		Assert.Matches("(No fly zone!|Turn back!) \\([89]\\)", Toast);
		if (!stay) {
			// Returning home during the countdown must switch the toast to Safe Zone within 3
			// frames.
			Put(home, Vector3.zero, Vector3.zero);
			World.Do("frames 3");
			Assert.Equal("Safe Zone", Toast);
		}
		// 1200 more frames let the countdown run out. Staying ends in a crash with
		// CRAASH_REASON_OOB and the failed menu, while leaving ends in no crash.
		string s = World.Do("frames 1200\nshow");
		Assert.Equal(stay, Motorcycle_Controller.hasCrashed);
		if (stay) {
			Assert.Equal(Persistent.CRAASH_REASON_OOB, Persistent.crash_reason);
			Assert.Contains("menu: moo_levelfailed", s);
		}
	}

	[Fact]
	public void LowAltitudeWarnsAfterBeingHigh() {
		Fly();
		// The 250-frame stretch comes before the drop to 4 above the current position; the warning
		// is expected only after that earlier stretch.
		World.Do("frames 250");
		Put(Plane.transform.position + Vector3.up * 4, Plane.transform.eulerAngles, Vector3.zero);
		string s = "";
		// Polls one frame at a time, up to 150, gathering output and the current toast until the
		// warning appears, because the toast line holds only its latest text.
		for (int i = 0; i < 150 && !s.Contains("Low Altitude!"); i++) s += World.Do("frames 1") + Toast;
		s += World.Do("frames 10\nshow");
		Assert.Contains("Low Altitude!", s);
		Assert.Contains("clip_stall", s);
	}

	[Fact]
	public void InstructorTimedHintsEndAndIndefiniteOnesStay() {
		Fly();
		// A timed hint freezes the plane body while it shows and frees it once it has run out
		// within 30 frames.
		Instructor.flashTimed("Timed", 10);
		Assert.Equal(RigidbodyConstraints.FreezeAll, Plane.body.constraints);
		Assert.Contains("hint: Timed", World.Do("frames 2\nshow"));
		Assert.DoesNotContain("hint:", World.Do("frames 30\nshow"));
		Assert.Equal(RigidbodyConstraints.None, Plane.body.constraints);

		// With doubleNextDuration set, the next flash's textCount is 288; the hint still shows
		// after 300 frames and is gone 100 frames later.
		Instructor.doubleNextDuration = true;
		Instructor.flash("Short");
		Assert.Equal(288, Instructor.self.textCount);
		Assert.Contains("hint: Short", World.Do("frames 300\nshow"));
		Assert.DoesNotContain("hint:", World.Do("frames 100\nshow"));

		// An indefinite hint keeps Instructor busy and stays through 600 frames until
		// hideAllInstruction clears it.
		Instructor.flashIndefinite("Stay", "arrow_brake");
		Assert.True(Instructor.isBusy);
		Assert.Contains("hint: Stay (arrow_brake)", World.Do("frames 600\nshow"));
		Instructor.hideAllInstruction();
		Assert.DoesNotContain("hint:", World.Do("frames 30\nshow"));
	}

	[Fact]
	public void CameraOrbitIsClampedAndSpringsBack() {
		Fly();
		// Six steps of -60 drag 360 left and clamp the orbit target at 88; six steps of +100 then
		// clamp it at -88. The finally releases the button so a failed assert does not leave it
		// held for later tests.
		Host.mousePosition = new Vector3(600, 500, 0);
		Host.SetMouseButton(0, true);
		try {
			World.Do("frames 2");
			for (int i = 0; i < 6; i++) { Host.mousePosition += new Vector3(-60, 0, 0); World.Do("frames 1"); }
			Assert.Equal(88, CameraFollow2D.orbitOffsetTarg);
			for (int i = 0; i < 6; i++) { Host.mousePosition += new Vector3(100, 0, 0); World.Do("frames 1"); }
			Assert.Equal(-88, CameraFollow2D.orbitOffsetTarg);
		} finally { Host.SetMouseButton(0, false); }
		// After release the target holds at -88 for 10 frames and is back at 0 after 300 more.
		World.Do("frames 10");
		Assert.Equal(-88, CameraFollow2D.orbitOffsetTarg);
		World.Do("frames 300");
		Assert.Equal(0, CameraFollow2D.orbitOffsetTarg);
	}

	[Theory]
	[InlineData(0.1f, 45, 0, 0)]
	[InlineData(0.31f, 40, 0.5f, 0)]
	[InlineData(0, 70, 0, -0.5714f)]
	public void TiltHasDeadZones(float x, float angle, float outX, float outY) {
		World.Start();
		// Smoothing is off so the reading after 3 frames is the direct result; finally restores it
		// and zeroes the acceleration so later tests see neither.
		TiltQuat.self.m_smoothLerp = false;
		try {
			// x is the sideways part and y and z come from the angle. At 45 degrees with 0.1
			// sideways both outputs stay 0; 0.31 sideways at 40 degrees gives 0.5; 70 degrees with
			// none sideways gives -0.5714 vertically, each checked to three decimals.
			Vector3 a = new Vector3(x, -Mathf.Sin(angle * Mathf.Deg2Rad), -Mathf.Cos(angle * Mathf.Deg2Rad));
			// InvariantCulture writes the numbers with a dot under any current culture.
			World.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tilt {0} {1} {2}\nframes 3", a.x, a.y, a.z));
			Assert.Equal(outX, TiltQuat.self.xPos, 3);
			Assert.Equal(outY, TiltQuat.self.yPos, 3);
		} finally { TiltQuat.self.m_smoothLerp = true; Host.acceleration = Vector3.zero; }
	}

	[Theory]
	[InlineData(190f, -170f)]
	[InlineData(-190f, 170f)]
	[InlineData(725f, 5f)]
	public void HeadingDifferencesWrapIntoHalfATurn(float angle, float wrapped) {
		// Each case expects whole turns removed until the angle lies within half a turn: 190 - 360
		// = -170, -190 + 360 = 170, and 725 - 720 = 5.
		Assert.Equal(wrapped, Bezier.fixAngle(angle), 3);
	}
}
