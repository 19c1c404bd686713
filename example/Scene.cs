/*
 * The host's scenes: scene 0 boots (RootLoader and its store children), scene 1 is the game world
 * with everything the scripts find by name, tag, type or static self. Art is blank: objects carry
 * the components the code looks up. The GUI (menus, HUD, controls) sits far from the world in
 * front of the orthographic MooCam, so a click ray through MooCam meets only the GUI's colliders.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example;

/// <summary>
/// Builds the host's scenes in code: Register maps scene indices to builder methods for Host to
/// load. Obj, Box, Mesh, Text, Control and Button make objects with reset local transforms and the
/// components the scripts read. World builds the cameras, managers, GUI and land, and sets fields
/// by hand before calling Fill. Fill then gives every field still unset a child named after it, so
/// it must come after the hand-set fields or it would fill them itself. Buttons lay themselves out
/// by counting the button siblings already present.
/// </summary>
public static class Scene {

	/// <summary>
	/// World x -10000 keeps the GUI far from the 8000-unit ground.
	/// </summary>
	public const float GX = -10000f;   // where the GUI sits (world x), at z 0 as the pause menu expects
	/// <summary>
	/// Neighbouring airports are 2R·sin(22.5°), about 1531 apart, and opposite ones 2R, 4000 apart.
	/// </summary>
	public const float R = 2000f;      // the airports lie on a ring of this radius, 1.5 to 4 km apart

	public static void Register() {
		Host.RegisterScene(0, Boot);
		Host.RegisterScene(1, World);
	}

	public static Vector3 AirportPos(int k) {
		// Eight airports at 45° steps: k 2 gives angle π/2 and position (0, 0, 2000).
		float a = k * Mathf.PI / 4;
		return new Vector3(R * Mathf.Cos(a), 0, R * Mathf.Sin(a));
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		// The parent is set before the local values, so the position is relative to it and any
		// change from reparenting is overwritten.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d, bool trigger = false) {
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		b.isTrigger = trigger;
		return b;
	}

	public static Renderer Mesh(GameObject go, string material = null) {
		var r = go.AddComponent<MeshRenderer>();
		// Without a material name, the material is named after the object.
		r.material = new Material(material ?? go.name);
		return r;
	}

	public static MooSubText Text(GameObject parent, string name, float x = 0, float y = 0, string text = "") {
		// z -0.5 puts the text just in front of the GUI plane, toward MooCam at z -10.
		var go = Obj(name, parent, x, y, -0.5f);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<MooSubText>();
	}

	/// <summary>A GUI control: a box to click in front of the GUI plane.</summary>
	static GameObject Control(GameObject parent, string name, float x, float y, float w, float h) {
		// Controls sit at z -1, in front of the texts, so the click ray meets their boxes first.
		var go = Obj(name, parent, x, y, -1);
		Box(go, w, h, 0.2f);
		Mesh(go);
		return go;
	}

	public static T Button<T>(GameObject parent, string myString, bool isDebug = false) where T : MooButton {
		return (T)Button(typeof(T), parent, myString, isDebug);
	}

	/// <summary>A button (RequireComponent brings its MooClick), in rows along the bottom of its menu.</summary>
	static MooButton Button(Type t, GameObject parent, string myString, bool isDebug = false, float w = 6, float h = 2) {
		// k counts the button siblings already present. Six go in a row: x = -17.5 + (k % 6)·7 and
		// y = -13 + (k / 6)·3, so the seventh button (k 6) lands at (-17.5, -10), a row above the
		// first.
		int k = 0;
		foreach (Transform c in parent.transform) if (c.GetComponent<MooButton>() != null) k++;
		var b = (MooButton)Control(parent, "btn_" + myString, -17.5f + k % 6 * 7, -13 + k / 6 * 3, w, h).AddComponent(t);
		b.myString = myString;
		b.isDebug = isDebug;
		return b;
	}

	/// <summary>
	/// Place overrides the grid position and keeps the control's z of -1.
	/// </summary>
	static T Place<T>(T c, float x, float y) where T : Component {
		c.transform.localPosition = new Vector3(x, y, -1);
		return c;
	}

	static MooJoystick Stick(GameObject parent, string name, float x, float y, bool vertical) {
		var go = Control(parent, name, x, y, vertical ? 3 : 6, 6);
		go.AddComponent<MooClick>();
		var j = go.AddComponent<MooJoystick>();
		j.verticalOnly = vertical;
		j.innerBit = Obj("innerBit", go);
		Mesh(j.innerBit);
		j.reset();
		return j;
	}

	static T Menu<T>(GameObject parent, string name, params string[] buttons) where T : MooMenu {
		var go = Obj(name, parent);
		// A leading "*" marks a debug button: "*morecash" gets the label morecash with isDebug
		// true.
		foreach (string b in buttons) Button<MooButton>(go, b.TrimStart('*'), b.StartsWith("*"));
		// menus are active at load, as MooMenu expects: Start runs (the shop numbers its buttons),
		// then each one not popped up by MooManager hides itself in its first Update
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Fills the unset public (and serialized) fields of a component with plain children named
	/// after the field: objects, texts, buttons, engine components, blank assets, and arrays of
	/// one of them. Transforms and the game's other types are left alone.
	/// </summary>
	public static T Fill<T>(T c) where T : Component {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
			// Non-public fields count only when they carry SerializeField.
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			object v = f.GetValue(c);
			// Unity objects use their implicit bool, so a destroyed one counts as unset; other
			// values count when null, so value-type fields are always skipped.
			if (v is UnityEngine.Object ? (UnityEngine.Object)v : v != null) continue;
			Type t = f.FieldType;
			// An array field gets a single element of its element type; when Make returns null the
			// field is left as it was.
			object made = t.IsArray ? Make(c.gameObject, f.Name, t.GetElementType()) : Make(c.gameObject, f.Name, t);
			if (made != null && t.IsArray) {
				Array a = Array.CreateInstance(t.GetElementType(), 1);
				a.SetValue(made, 0);
				made = a;
			}
			if (made != null) f.SetValue(c, made);
		}
		return c;
	}

	static object Make(GameObject parent, string name, Type t) {
		if (t == typeof(GameObject)) return Obj(name, parent);
		if (t == typeof(MooSubText)) return Text(parent, name);
		if (t == typeof(TextMesh)) return Text(parent, name).GetComponent<TextMesh>();
		// A btn_ prefix is removed for the label, so a field btn_play makes a button labelled
		// play.
		if (typeof(MooButton).IsAssignableFrom(t)) return Button(t, parent, name.StartsWith("btn_") ? name.Substring(4) : name);
		if (t == typeof(Material)) return new Material(name);
		if (t == typeof(AudioClip)) return new AudioClip(name);
		if (t == typeof(Texture)) return new Texture(name);
		if (t == typeof(UnityEngine.Mesh)) return new UnityEngine.Mesh { name = name };
		if (t == typeof(Renderer)) return Mesh(Obj(name, parent));
		if (t == typeof(Collider)) return Box(Obj(name, parent), 1, 1, 1);
		// Engine components qualify except Transform; of the game's own types only the three
		// listed are made, and abstract types are excluded because they cannot be added as
		// components.
		bool engine = t.Namespace == "UnityEngine" && t != typeof(Transform);
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (engine || t == typeof(MooClick) || t == typeof(MooJoystick) || t == typeof(MooCamPosHorz)))
			return Obj(name, parent).AddComponent(t);
		return null;
	}

	// ---- scene 0: the boot scene ----

	static void Boot() {
		var rl = Obj("RootLoader").AddComponent<RootLoader>();
		rl.gameObject.AddComponent<StayWithMeForever>();
		foreach (string s in new[] { "sub_safe", "sub_google", "sub_amazon", "sub_apple", "sub_testing", "sub_none" }) {
			var sub = Obj(s, rl.gameObject);
			// Only sub_safe starts active.
			sub.SetActive(s == "sub_safe");
			// Each child is stored by reflection in the RootLoader field of the same name.
			typeof(RootLoader).GetField(s).SetValue(rl, sub);
		}
		// the loading screen that Persistent clears away
		Obj("GUITexture_Loading").AddComponent<GUITexture>();
		Obj("CAM_Loading").AddComponent<Camera>();
	}

	// ---- scene 1: the game world ----

	static void World() {
		var ias = Obj("IAS_Manager").AddComponent<IAS_Manager>();
		Func<int, string> ad = n => "https://play.google.com/store/apps/details?id=com.example.ad" + n;
		// The main and back-screen lists each get three different URLs.
		ias.mainAdURLs = new[] { ad(1), ad(2), ad(3) };
		ias.backscreenAdURLs = new[] { ad(4), ad(5), ad(6) };

		var p = Obj("Persistent").AddComponent<Persistent>();
		p.gameObject.AddComponent<MoreGamesLink>();
		p.gameObject.AddComponent<PoolManager>();   // its Update hands back what PoolManager.unMake queues

		// cameras
		var main = Obj("Main Camera", null, 0, 3, -10);
		main.tag = "MainCamera";
		// The main camera starts at (0, 3, -10), looking at the origin.
		main.transform.LookAt(Vector3.zero);
		main.AddComponent<Camera>();
		main.AddComponent<Rigidbody>().isKinematic = true;
		main.AddComponent<Foggy>();
		var follow = main.AddComponent<CameraFollow2D>();
		follow.windEmitter = Obj("windEmitter", main);
		follow.m_particleEmitter = follow.windEmitter.AddComponent<ParticleEmitter>();
		follow.m_particleAnimator = follow.windEmitter.AddComponent<ParticleAnimator>();
		follow.m_particleRenderer = follow.windEmitter.AddComponent<ParticleRenderer>();
		follow.rainEmitter = Obj("rainEmitter", main);
		follow.rainEmitter.AddComponent<ParticleEmitter>();
		// The emitters are created first so CameraFollow2D holds them, then switched off; Show
		// reports rain and wind from whether they are active.
		follow.windEmitter.SetActive(false);
		follow.rainEmitter.SetActive(false);

		var skyCam = Obj("skybox_cam", null, 0, 3, -10);
		// Depth -1 draws the sky camera before cameras at the default depth.
		skyCam.AddComponent<Camera>().depth = -1;
		skyCam.AddComponent<CopyCat>().target = main.transform;
		var sky = Mesh(Obj("sky", skyCam), "sky");
		Obj("player_marker").AddComponent<FollowPlayer>();

		// MooCam at z -10 looks down +z at the GUI plane at z 0.
		var mooCam = Obj("MooCam", null, GX, 0, -10);
		var mc = mooCam.AddComponent<Camera>();
		mc.orthographic = true;
		mc.orthographicSize = 16;   // 42.7 x 32 units at 4:3
		mc.depth = 10;
		mooCam.AddComponent<MooCam>();
		mooCam.AddComponent<Moo_CamCaller>();

		// managers
		var sound = Obj("SoundHandler").AddComponent<SoundHandler>();
		sound.chatterClips = new[] { new AudioClip("chatter_1"), new AudioClip("chatter_2") };
		// chatterClips is set before Fill, which skips set fields, so the two clips are not
		// replaced by a single blank one.
		Fill(sound);
		Fill(Obj("TiltQuat").AddComponent<TiltQuat>());
		Fill(Obj("AirportManager").AddComponent<AirportManager>());
		var dn = Obj("DayNightManager").AddComponent<DayNightManager>();
		// The sky renderer is the one Show reads the material name from.
		dn.skyboxCam = sky;
		dn.dayMaterial = new Material("sky_day");
		dn.nightMaterial = new Material("sky_night");
		Fill(dn);
		Obj("LevelScript").AddComponent<LevelScript>();

		// the GUI
		var gui = Obj("gui_main", null, GX, 0, 0);
		var src = Obj("a_moo_sources", null, GX, 0, 0).AddComponent<Moo_Sources>();
		src.button_font_source = Text(src.gameObject, "button_font_source");
		// The font source stays hidden; Texts also skips it by name.
		src.button_font_source.gameObject.SetActive(false);
		Menus(Obj("MooManager", gui), p);
		// The back screen is built outside MooManager and then moved onto the GUI plane.
		var back = Menu<Moo_BackScreen>(null, "moo_backscreen", "yes", "no");
		back.transform.position = new Vector3(GX, 0, 0);
		for (int i = 1; i <= 3; i++) {
			var b = Button<MooAdvertButton>(back.gameObject, "advert" + i);
			b.isBackScreen = true;
			b.backScreenID = i;
			// The advert buttons are stored by reflection in fields btn1 to btn3.
			typeof(Moo_BackScreen).GetField("btn" + i).SetValue(back, b);
		}
		back.topBanner = true;
		// CurrentMenu returns this menu while the back screen shows.
		p.backScreen = back;
		Controls(gui);
		Hud(gui, p);

		var ins = Obj("Instructor", gui).AddComponent<Instructor>();
		ins.instructorText = Text(ins.gameObject, "instructorText", 0, 6);
		var arrows = new List<GameObject>();
		foreach (string a in new[] { "arrow_accel_up", "arrow_accel_down", "arrow_down", "arrow_brake", "tiltback", "waypoint" })
			arrows.Add(Obj(a, ins.gameObject));
		arrows[0].AddComponent<ArrowAnimator>();
		Obj("tip", arrows[0]);
		ins.arrowList = arrows.ToArray();
		Fill(ins);

		p.toast1 = Text(gui, "toast1", 0, 10);
		p.toast2 = Text(gui, "toast2", 0, 10);
		p.toast2.gameObject.SetActive(false);
		// Both toasts start hidden; Show prints toast1 only while it is active.
		p.toast1.gameObject.SetActive(false);
		p.gui_main = gui;
		// Land assigns the water objects by hand before Fill(p), so Fill leaves them alone.
		Land(p);
		Fill(p);
	}

	static void Menus(GameObject mgr, Persistent p) {
		mgr.AddComponent<MooManager>();

		var intro = Menu<Moo_Intro>(mgr, "moo_intro", "play", "shop", "moregames", "*morecash", "*lesscash", "*reseteverything");
		intro.topBanner = true;
		// Only the object is renamed; the label stays "advert", so "click advert" still finds it.
		Button<MooAdvertButton>(intro.gameObject, "advert").name = "adholder";
		Mesh(Obj("ias_banner", intro.gameObject)).gameObject.AddComponent<IAS_Handler>().bannerID = 2;
		Text(intro.gameObject, "tip", 0, 8, "Tip: fly through every waypoint for a bonus").gameObject.AddComponent<NumPlaysConditional>();
		Obj("info_box", intro.gameObject, 0, 4).AddComponent<ScaledConnector>().findObject = "infopoint";
		Fill(intro);
		p.introMenu = intro.gameObject;

		var vs = Menu<Moo_VSelect>(mgr, "moo_vselect", "prev", "next", "back", "shop");
		vs.botomBanner = true;
		vs.btn_play = Button<MooButton>(vs.gameObject, "play").gameObject;
		// Two buttons share the label play, the second marked debug; Find returns whichever comes
		// first under the current menu.
		vs.btn_debug_play = Button<MooButton>(vs.gameObject, "play", true).gameObject;
		vs.btn_buy = Button<MooButton>(vs.gameObject, "buy").gameObject;
		vs.displayPlanes = new GameObject[5];
		vs.sub_unavailable = Obj("sub_unavailable", vs.gameObject);
		vs.txt_unavailable = Text(vs.sub_unavailable, "txt_unavailable");
		vs.sub_cash = Obj("sub_cash", vs.gameObject);
		vs.txt_cash = Text(vs.sub_cash, "txt_cash");
		vs.hangar = Obj("hangar");
		// The hangar is a parentless world object and starts inactive.
		vs.hangar.SetActive(false);
		Fill(vs);

		var ls = Menu<Moo_LevelSelect>(mgr, "moo_levelselect", "back", "newroute", "fly", "shop");
		ls.topBanner = true;
		ls.panel_left = Obj("panel_left", ls.gameObject).AddComponent<MooCamPosHorz>();
		ls.panel_right = Obj("panel_right", ls.gameObject).AddComponent<MooCamPosHorz>();
		ls.panel_left.horzVal = -10;   // its x, which it keeps itself
		ls.panel_right.horzVal = 10;
		Fill(ls);

		var shop = Menu<Moo_Shop>(mgr, "moo_shop", "back", "refresh");
		shop.botomBanner = true;
		// Each kind gets its own row: eight airports at y 9, five planes at y 2 and six upgrades
		// at y -5.
		shop.airportButtons = Upgrades(shop.gameObject, "airport", 8, 9);
		shop.airplaneButtons = Upgrades(shop.gameObject, "plane", 5, 2);
		shop.upgradeButtons = Upgrades(shop.gameObject, "upgrade", 6, -5);
		Fill(shop);

		Fill(Menu<Moo_InfoMenu>(mgr, "moo_infomenu"));
		Fill(Menu<Moo_MessageBox>(mgr, "moo_messagebox"));

		var load = Menu<Moo_LoadingScreen>(mgr, "moo_loading");
		Fill(Obj("anim", load.gameObject).AddComponent<TwoFrameAnimation>());
		Fill(load);

		// Fill returns the menu itself, so topBanner can be set on the result.
		Fill(Menu<Moo_LevelPassed>(mgr, "moo_levelpassed", "next", "shop")).topBanner = true;
		Menu<Moo_LevelPassed_Last>(mgr, "moo_levelpassed_last", "moregames");
		Fill(Menu<Moo_LevelFailed>(mgr, "moo_levelfailed", "retry", "shop")).topBanner = true;

		var pause = Menu<Moo_PauseMenu>(mgr, "moo_pausemenu", "play", "restart", "exit");
		// The tilt checkbox carries the label cb_controls.
		pause.cb_tiltControls = CheckBox(pause.gameObject, "cb_controls");
		pause.cb_shadows = CheckBox(pause.gameObject, "cb_shadows");
		pause.cb_transparent_water = CheckBox(pause.gameObject, "cb_transparent_water");

		var brief = Menu<Moo_Brief>(mgr, "moo_brief", "global_exit");
		var reader = brief.gameObject.AddComponent<BriefReader>();
		// Titles and descriptions are paired by index.
		reader.t_src = new[] { "Training", "First Flight", "Night Run" };
		reader.d_src = new[] { "Learn the controls.", "Take your first passengers to their destination. Fly through the waypoints and land gently on the runway.", "Fly in the dark." };
		Fill(reader);

		Menu<Moo_RateScreen>(mgr, "moo_ratescreen", "yes", "no");
	}

	static MooUpgradeButton[] Upgrades(GameObject shop, string kind, int n, float y) {
		var group = Obj(kind + "s", shop);
		var list = new MooUpgradeButton[n];
		for (int i = 0; i < n; i++)
			list[i] = Place((MooUpgradeButton)Button(typeof(MooUpgradeButton), group, kind + "_" + i, false, 4, 3), -17.5f + i * 5, y);
		return list;
	}

	static MooCheckBox CheckBox(GameObject parent, string myString) {
		var cb = Button<MooCheckBox>(parent, myString);
		// The checkbox gets a MeshFilter alongside the two named meshes it holds.
		cb.gameObject.AddComponent<MeshFilter>();
		cb.mesh_on = new UnityEngine.Mesh { name = "on" };
		cb.mesh_off = new UnityEngine.Mesh { name = "off" };
		return cb;
	}

	static void Controls(GameObject gui) {
		var ch = Obj("ControlHandler", gui).AddComponent<ControlHandler>();
		var go = ch.gameObject;
		// A two-axis stick on the right and a vertical-only throttle on the left, both along the
		// bottom.
		ch.joystick = Stick(go, "joystick", 14, -9, false);
		ch.throttleStick = Stick(go, "throttleStick", -16, -9, true);
		ch.btnOtherBrake = Control(go, "btnOtherBrake", 0, -12, 4, 3).AddComponent<MooClick>();
		ch.camButton = Control(go, "camButton", 18, 13, 3, 2).AddComponent<MooClick>();
		// The three global buttons are moved out of the bottom grid into a column at the upper
		// left.
		ch.btnOptions = Place(Button<MooButton>(go, "global_options"), -18, 13);
		ch.btnExit = Place(Button<MooButton>(go, "global_exit"), -18, 10);
		ch.btnRestart = Place(Button<MooButton>(go, "global_restart"), -18, 7);
		Fill(ch);
	}

	static void Hud(GameObject gui, Persistent p) {
		var hud = Obj("MooHud", gui).AddComponent<MooHud>();
		hud.topText = Text(hud.gameObject, "topText", 0, 14);
		hud.radarPlacement = Obj("radarPlacement", hud.gameObject, 15, 8);
		// The radar map is parentless and sits at z 0.5, just behind the GUI plane.
		hud.radarMap = Obj("radarMap", null, GX + 15, 8, 0.5f);
		// The chained assignment gives Persistent and MooHud the same radar object.
		p.radar_quad = hud.radar_quad = Fill(Obj("radar_quad", null, GX + 15, 8).AddComponent<MeshRadar>()).gameObject;
		p.velo_quad = hud.velo_quad = Fill(Obj("velo_quad", null, GX - 15, -2).AddComponent<MeshVelo>()).gameObject;
		p.altimeter_quad = hud.altimeter_quad = Fill(Obj("altimeter_quad", null, GX - 15, 3).AddComponent<MeshAltimeter>()).gameObject;
	}

	static void Land(Persistent p) {
		// The ground's top is at y 0 (centre -0.5, height 1), and it spans ±4000, past every
		// airport.
		Box(Obj("ground", null, 0, -0.5f, 0), 8000, 1, 8000).gameObject.layer = 10;

		// a lake off the hangar, its top just above the ground
		var water = Obj("water", null, -700, -0.45f, 700);
		water.layer = 4;
		water.tag = "Water";
		Box(water, 500, 1, 500);
		p.water_solid = Obj("water_solid", water);
		Mesh(p.water_solid);
		p.water_trans = Obj("water_trans", water);
		var mw = p.water_trans.AddComponent<MovingWater>();
		mw.SelfMaterial = Mesh(p.water_trans, "water").material;
		mw.SelfMaterial.color = new Color(0.2f, 0.4f, 0.8f, 0.7f);
		Obj("boat", null, -700, 0.3f, 700).AddComponent<BoatScript>().angle = 5;

		// The infopoint sits over airport 0; the intro menu's info box looks it up by name.
		Obj("infopoint", null, R, 10, 0).tag = "infopoint";

		Vector3[] dirs = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
		for (int k = 0; k < 8; k++) {
			Vector3 c = AirportPos(k);
			Obj("airport_" + k + "_dyn", null, c.x, 0, c.z);
			var terrain = Obj("A_terrain_" + k, null, c.x, 0, c.z);
			for (int i = 0; i < 4; i++) {
				// start points at the runway ends facing along it; end points where a landing
				// comes in over the n/e/s/w end, their up pointing back the way the plane came
				var s = Obj("start_" + k + "_" + "abcd"[i]);
				// A start point lies 150 back from the centre, 1.6 up, facing along dirs[i]: k 0
				// and i 0 give (2000, 1.6, -150), facing +z.
				s.transform.position = c - dirs[i] * 150 + Vector3.up * 1.6f;
				s.transform.rotation = Quaternion.LookRotation(dirs[i]);
				var e = Obj("end_" + k + "_" + "nesw"[i]);
				// An end point lies 100 out from the centre: k 0 and i 1 (e) give (2100, 0, 0),
				// its forward pointing down and its up pointing east.
				e.transform.position = c + dirs[i] * 100;
				e.transform.rotation = Quaternion.LookRotation(Vector3.down, dirs[i]);
				// Only start_0_a gets a mesh and a StartPoint.
				if (k == 0 && i == 0) { Mesh(s); s.AddComponent<StartPoint>(); }
			}
			Box(Obj("tower_" + k, terrain, 40, 20, 40), 20, 40, 20);   // a control tower off the runways, something to hit
			if (k == 0) {
				// The sign, lights and grass exist only at airport 0.
				Obj("sign", terrain, 30, 10, 0).AddComponent<Billboarder>();
				var lights = Obj("runway_lights", terrain, 10, 0.1f, 0);
				Mesh(lights);
				lights.AddComponent<Blinky>();
				var grass = Obj("grass", terrain, 40, 0, 40);
				grass.AddComponent<ParticleEmitter>();
				grass.AddComponent<ParticleRenderer>();
				var fg = grass.AddComponent<FastGrass>();
				fg.packedGrassCount = 3;
				// Three grass positions, matching packedGrassCount.
				fg.xPositions = new List<float> { 0, 1, 2 };
				fg.yPositions = new List<float> { 0, 0, 0 };
				fg.zPositions = new List<float> { 0, 1, 2 };
			}
		}

		// the level select's cameras, each on a stand that eases over the chosen airport
		for (int i = 0; i < 2; i++) {
			string n = i == 0 ? "start" : "end";
			var stand = Obj("cam_center_" + n);
			stand.AddComponent<Lerper>();
			// 120 up and 120 back with a 45° pitch, so the camera looks straight at its stand,
			// since tan 45° = 120/120.
			var cam = Obj("cam_airport_" + n, stand, 0, 120, -120);
			cam.transform.localEulerAngles = new Vector3(45, 0, 0);
			cam.AddComponent<Camera>().enabled = false;
			// The start camera gets the scaler, and the end camera hides while the back screen
			// shows.
			if (i == 0) cam.AddComponent<minicam_scaler>().xPos = -0.25f;
			else cam.AddComponent<HideInBackScreen>();
		}
	}
}
