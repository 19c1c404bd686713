/*
 * Drives whole flights through the scripted World host. Each test starts a fresh world, clicks
 * through the menus into a level, moves time with frame and hold commands, and checks both static
 * game state and the text that show dumps. The helpers here are shared with the rule tests by
 * static import: Fly loads a level, Put and PutAt place the plane, PutNearEnd sets it on the
 * destination runway, and Toast reads the first toast line. Tests that change global state, such
 * as the platform, held keys, level settings or the quit request, put it back in finally so later
 * tests do not inherit it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The flight jobs (loading, flying, landing, crash, pause, back screen, weather, sound, editor keys, world scripts), each from the example.</summary>
public class FlightTests {
	/// <summary>
	/// Reads Motorcycle_Controller.self on every access, so it follows whichever instance the
	/// current level holds.
	/// </summary>
	internal static Motorcycle_Controller Plane { get { return Motorcycle_Controller.self; } }

	/// <summary>A new player at the intro, then play, play, fly and the level loaded; tutorial on or off.</summary>
	internal static string Fly(bool tutorial = false) {
		World.Start();
		// The flag is set before the clicks, so the value the level reads at load decides whether
		// the tutorial runs.
		LevelManager.hasFinishedTutorial = !tutorial;
		// The two play clicks pass plane select and route select, fly starts loading, and 100
		// frames let loading finish; the returned output lets callers check text printed on the
		// way.
		return World.Do("click play\nclick play\nclick fly\nframes 100");
	}

	/// <summary>Puts the plane somewhere, as a script would.</summary>
	internal static void Put(Vector3 p, Vector3 euler, Vector3 v) {
		Plane.transform.position = p;
		Plane.transform.eulerAngles = euler;
		// Velocity and spin are reset together with the pose, so the body does not carry motion
		// from before the move.
		Plane.body.velocity = v;
		Plane.body.angularVelocity = Vector3.zero;
	}

	internal static void PutAt(string name, float up = 0) {
		// Finds the target by scene name and keeps the plane's current rotation while stopping it;
		// for an unknown name GameObject.Find returns null and the call throws.
		Put(GameObject.Find(name).transform.position + Vector3.up * up, Plane.transform.eulerAngles, Vector3.zero);
	}

	/// <summary>Puts the plane at rest on the destination's runway, facing along it.</summary>
	internal static void PutNearEnd() {
		Transform end = AirportManager.currentEndPoint.transform;
		// Offsets 5 along the end point's up axis and raises by the plane's present height;
		// forward is set afterwards to the negative of that axis, overriding the zero rotation.
		Put(end.position + end.up * 5 + Vector3.up * Plane.transform.position.y, Vector3.zero, Vector3.zero);
		Plane.transform.forward = -end.up;
	}

	internal static string Toast { get { return Persistent.self.toast1.text; } }

	[Fact]
	public void LoadingShowsTheScreenThenThePlaneHudControlsRadarAndHoops() {
		World.Start();
		int plays = LevelManager.numPlays;
		// Only 5 frames after fly, loading must still be in progress with its menu showing.
		string s = World.Do("click play\nclick play\nclick fly\nframes 5\nshow");
		Assert.Contains("menu: moo_loading", s);
		Assert.True(LevelManager.loading);
		s = World.Do("frames 100\nshow");
		Assert.True(LevelManager.playing && !LevelManager.loading);
		// Once loading ends, the plane must sit at the start point's x to one decimal place.
		Assert.Equal(AirportManager.currentStartPoint.transform.position.x, Plane.transform.position.x, 1);
		Assert.Contains("controls: joystick throttleStick", s);
		Assert.Equal(plays + 1, LevelManager.numPlays);
		Assert.Contains("Num Plays: " + (plays + 1), s);
		Assert.Matches("radar: end_\\d_. PlaneHoop:1", s);
		Assert.NotNull(GameObject.Find("PlaneHoop:0"));
		// The HUD waypoint count appears only after 10 more frames.
		Assert.Contains("hud: Waypoints 0/6", World.Do("frames 10\nshow"));
	}

	[Fact]
	public void FlyingFollowsTheThrottleStickHintsAndCameraButton() {
		// The tutorial's first hint asks for full throttle; holding Space for 330 frames then
		// moves the plane and brings the takeoff hint.
		string s = Fly(tutorial: true) + World.Do("frames 60\nshow");
		Assert.Contains("hint: Push the throttle to full. (arrow_accel_up)", s);
		s = World.Do("hold Space 330\nshow");
		Assert.Contains("hint: Tilt back to take off!", s);
		Assert.True(Plane.enginePercent > 0.28f && Plane.transform.position != AirportManager.currentStartPoint.transform.position);
		Assert.Equal(1, ControlHandler.throttleAmount);
		float pitch = Plane.getPitchDegrees();
		s = World.Do("hold DownArrow 60\nshow");
		// Pitch must drop by more than 3 degrees, so in getPitchDegrees the nose going up reads as
		// a smaller value.
		Assert.True(Plane.getPitchDegrees() < pitch - 3, "stick back lifts the nose");
		Assert.DoesNotContain("hint:", s);
		// camButton alternates between Pilot, with the fixed camera, and Rear, without it.
		Assert.Contains("View:Pilot", World.Do("click camButton\nshow"));
		Assert.True(CameraFollow2D.doFixedCam);
		Assert.Contains("View:Rear", World.Do("click camButton\nshow"));
		Assert.False(CameraFollow2D.doFixedCam);
	}

	[Fact]
	public void LandingInTheExitAreaBanksTheProfitThenNextGoesToTheShop() {
		Fly();
		// The next level's badges are set before the finish, so the test shows that finishing
		// leaves them at 3.
		PlayerPrefs.SetInt("badges_2", 3);   // the next level's badges, earned before
		PutNearEnd();
		// From rest near the end, 60 frames with no input are enough to finish and show the passed
		// menu.
		string s = World.Do("frames 60\nshow");
		Assert.Equal(LevelScript.STATE_FINISHED, LevelScript.state);
		Assert.Contains("menu: moo_levelpassed", s);
		Assert.Contains("txt_waypoints: 0/6", s);
		Assert.Matches("banked\\) \\| info_cash: \\$[\\d,]+", s);
		Assert.True(UpgradeManager.totalCash > 2000);
		// After this first pass, levelMax is 2.
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal(3, PlayerPrefs.GetInt("badges_2"));
		// The interstitial count is read before next, so the move to the shop can be shown to add
		// exactly one.
		int shown = AdmobAd.Instance().interstitialsShown;
		Assert.Contains("menu: moo_shop", World.Do("click next\nframes 30\nshow"));
		Assert.Equal(shown + 1, AdmobAd.Instance().interstitialsShown);
	}

	[Fact]
	public void HittingATowerBreaksThePlaneThenRetryAndShop() {
		Fly();
		// The start and end names are kept, so the retry can be checked to fly the same route.
		string route = AirportManager.currentStartPoint.name + AirportManager.currentEndPoint.name;
		GameObject left = Plane.leftWing;
		PutAt("tower_0");
		string s = World.Do("frames 3\nshow");
		Assert.True(Motorcycle_Controller.hasCrashed);
		// The crash detaches the left wing and gives it a Rigidbody of its own.
		Assert.Null(left.transform.parent);
		Assert.NotNull(left.GetComponent<Rigidbody>());
		Assert.Contains("menu: moo_levelfailed", s);
		Assert.Contains("buttons: [retry] [shop]", s);
		Assert.Contains("clip_crash", s);
		int plays = LevelManager.numPlays;
		s = World.Do("click retry\nframes 100\nshow");
		Assert.True(LevelManager.playing && !Motorcycle_Controller.hasCrashed);
		Assert.Equal(route, AirportManager.currentStartPoint.name + AirportManager.currentEndPoint.name);
		Assert.Equal(plays + 1, LevelManager.numPlays);
		// LevelCrash is called directly to reach the failed menu again, this time for its shop
		// button.
		World.Do("call LevelManager.LevelCrash\nframes 30");
		Assert.Contains("menu: moo_shop", World.Do("click shop\nframes 30\nshow"));
	}

	[Fact]
	public void PauseMenuFreezesTogglesSavedResumesRestartsAndExits() {
		Fly();
		string s = World.Do("click btn_global_options\nframes 30\nshow");
		Assert.Contains("[cb_controls on] [cb_shadows on] [cb_transparent_water on]", s);
		// Time.timeScale 0 is the freeze; the plane's position is then checked unchanged after 5
		// more frames.
		Assert.Equal(0, Time.timeScale);
		Vector3 at = Plane.transform.position;
		s = World.Do("click cb_controls\nclick cb_shadows\nclick cb_transparent_water\nframes 5\nshow");
		Assert.Contains("[cb_controls off] [cb_shadows off] [cb_transparent_water off]", s);
		Assert.False(Persistent.self.light_shadow.activeSelf || Persistent.self.water_trans.activeSelf);
		// Both settings must be saved as 0; because the default is 1, the sum is nonzero if either
		// key is missing.
		Assert.Equal(0, PlayerPrefs.GetInt("shadows_enabled", 1) + PlayerPrefs.GetInt("transparent_water_enabled", 1));
		Assert.Equal(at, Plane.transform.position);
		// Shadows and water go back on before resuming while controls stay off, which the saved
		// tilt_enabled of 0 then shows; setTilt(true, false) turns tilt back on for the later
		// steps.
		World.Do("click cb_shadows\nclick cb_transparent_water\nclick play\nframes 60");
		Assert.False(Moo_PauseMenu.inPauseMenu);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("tilt_enabled", 1));
		ControlHandler.setTilt(true, false);
		int plays = LevelManager.numPlays;
		// A restart from the pause menu counts as a new play.
		World.Do("click btn_global_options\nclick restart\nframes 100");
		Assert.Equal(plays + 1, LevelManager.numPlays);
		Assert.True(LevelManager.playing);
		Assert.Contains("menu: moo_intro", World.Do("click btn_global_options\nclick exit\nframes 30\nshow"));
		Assert.False(LevelManager.playing);
	}

	[Fact]
	public void EscapeShowsTheBackScreenNoResumesYesQuits() {
		Fly();
		// Escape in flight opens the back screen with yes, no and three advert buttons, and stops
		// time.
		string s = World.Do("key Escape\nframes 5\nshow");
		Assert.Contains("back screen", s);
		Assert.Matches("buttons: \\[yes\\] \\[no\\] \\[advert1.*\\[advert2.*\\[advert3", s);
		Assert.Equal(0, Time.timeScale);
		s = World.Do("click no\nframes 5\nshow");
		Assert.False(Persistent.inBackScreen);
		// The no button resumes: the flight line shows state 3 and a Level Continued message.
		Assert.Contains("flight: state 3", s);
		Assert.Contains("Level Continued", s);
		// From the intro, Escape opens the same screen; yes there requests a quit, and finally
		// clears that flag.
		World.Do("call Moo_Intro.show\nframes 40");
		Assert.Contains("back screen", World.Do("frames 20\nkey Escape\nframes 5\nshow"));
		try {
			World.Do("click yes");
			Assert.True(Host.quitRequested);
		} finally { Host.quitRequested = false; }
	}

	[Fact]
	public void NightRainAndLightningFromTheLevel() {
		World.Start();
		// The level prefab's component is edited in place, so finally restores day sky, no rain
		// and 0.8. The last Fly checks that this default shows as sky_day with light 0.85.
		var level = ((GameObject)Resources.Load("lev_1")).GetComponent<DeleteTestStuff>();
		try {
			level.skyDay = false; level.skyNight = true; level.enableRain = true; level.dayNight = 0.2f;
			string s = Fly() + World.Do("show");
			// With dayNight at 0.2, the sky line reads light 0.40.
			Assert.Contains("sky: sky_night, light 0.40, rain", s);
			// Lightning lifts dayNight to 0.65 within 2 frames; 30 frames later it is back at 0.4
			// and the thunder clip has played.
			World.Do("call DayNightManager.doLightning\nframes 2");
			Assert.Equal(0.65f, DayNightManager.self.dayNight, 3);
			s = World.Do("frames 30\nshow");
			Assert.Contains("clip_thunder", s);
			Assert.Equal(0.4f, DayNightManager.self.dayNight, 3);
		} finally { level.skyDay = true; level.skyNight = false; level.enableRain = false; level.dayNight = 0.8f; }
		Assert.Contains("sky: sky_day, light 0.85", Fly() + World.Do("show"));
	}

	[Fact]
	public void SoundsPlayAtTheirMomentsAndPauseSetsEveryPitch() {
		// Holding Space for 30 frames plays the touch clip and the jet engine sound.
		string s = Fly() + World.Do("hold Space 30\nshow");
		Assert.Contains("clip_touch plane_jet_engine", s);
		World.Do("click btn_global_options\nframes 5");
		// Pausing sets the pitch of every AudioSource on the sound handler to 0, and resuming sets
		// each back to 1.
		Assert.All(SoundHandler.self.GetComponents<AudioSource>(), a => Assert.Equal(0, a.pitch));
		World.Do("click play\nframes 5");
		Assert.All(SoundHandler.self.GetComponents<AudioSource>(), a => Assert.Equal(1, a.pitch));
		Assert.Matches("chatter_\\d", World.Do("call SoundHandler.playChatter\nshow"));
	}

	[Fact]
	public void EditorDebugKeys() {
		World.Start();
		// The debug keys are exercised under the editor platform; finally restores the player
		// platform and releases LeftShift.
		Host.platform = RuntimePlatform.WindowsEditor;
		try {
			World.Do("key F8");
			// F8 adds 4822447 to the 2000 starting cash, and F8 with LeftShift held puts it back
			// to 2000.
			Assert.Equal(2000 + 4822447, UpgradeManager.totalCash);
			Host.SetKey(KeyCode.LeftShift, true);
			World.Do("key F8");
			Host.SetKey(KeyCode.LeftShift, false);
			Assert.Equal(2000, UpgradeManager.totalCash);
			Assert.Contains("UpgradeManager: cash=2000", World.Do("key F9"));
			Assert.Contains("Bezier test:", World.Do("key F6"));
			Assert.Contains("menu: moo_shop", World.Do("key I\nframes 20\nshow"));
			Assert.Equal(3000, UpgradeManager.totalCash);
			World.Do("key J");
			Assert.Equal(2000, UpgradeManager.totalCash);
			Assert.Contains("menu: moo_pausemenu", World.Do("call Moo_Intro.show\nframes 30\nkey F7\nframes 20\nshow"));
			// The pause flag is cleared by hand so the next Fly starts unpaused.
			Moo_PauseMenu.inPauseMenu = false;

			Fly();
			World.Do("key T");
			// T raises enginePercent above 4. Y turns the plane round, checked as 180 whole
			// degrees of yaw through fixAngle so wrapping past 180 does not matter.
			Assert.True(Plane.enginePercent > 4);
			float yaw = Plane.getYawDegrees();
			World.Do("key Y");
			Assert.Equal(180f, Mathf.Abs(Bezier.fixAngle(yaw - Plane.getYawDegrees())), 0);
			// C finishes the level at once.
			Assert.Contains("menu: moo_levelpassed", World.Do("key C\nframes 20\nshow"));
			Fly();
			Func<bool> near = () => (AirportManager.currentEndPoint.transform.position - Plane.transform.position).magnitude < 10;
			// Each B moves the plane toward the end point; at most 3 presses must bring it within
			// 10 units.
			for (int i = 0; i < 3 && !near(); i++) World.Do("key B");
			Assert.True(near());
		} finally { Host.platform = RuntimePlatform.WindowsPlayer; Host.SetKey(KeyCode.LeftShift, false); }
	}

	[Fact]
	public void WorldAndHudScriptsRunWithoutFault() {
		// A long run under full throttle and stick back, after which the output is scanned for
		// exception and error text.
		string s = Fly() + World.Do("hold Space 200\nhold DownArrow 200\nframes 200\nshow");
		Assert.DoesNotContain("Exception", s);
		Assert.DoesNotContain("Error", s);
		Assert.Contains("radar: ", s);
		// Both instrument needles must have turned away from zero.
		Assert.NotEqual(0f, MeshVelo.self.needleHolder.transform.localEulerAngles.z);
		Assert.NotEqual(0f, MeshAltimeter.self.needleHolder.transform.localEulerAngles.z);
		s = World.Do("call LevelManager.LevelCrash\nframes 30\nclick retry\nframes 100\nshow");
		Assert.DoesNotContain("Exception", s);
		// After a crash and retry, exactly 6 hoops are active and exactly one object carries
		// Boarding_1, so a retry does not duplicate them.
		Assert.Equal(6, Host.AllObjects().Count(g => g.activeInHierarchy && g.name.StartsWith("PlaneHoop")));   // the last flight's hoops went back
		Assert.Single(GameObject.FindGameObjectsWithTag("Boarding_1"));
	}
}
