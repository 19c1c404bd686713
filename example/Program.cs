/*
 * The engine host's part: `dotnet run --project example [-- --platform NAME] [--prefs FILE]`.
 * Registers the scenes and prefabs, boots scene 0 and plays frames with a player's input, one
 * command a line on standard input (see Help). `show` prints the screen as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Example;

/// <summary>
/// Drives the game from standard input, one command per line, and prints what the player would see.
/// Main reads the options, loads the prefs file, boots scene 0, then splits each line with Words
/// and hands it to Run until a quit command, the end of input or a quit request from the game. The
/// input helpers set the host's key, mouse, touch and tilt state and then advance frames. Click and
/// TouchControl find their collider through Find, which prefers one under the menu that CurrentMenu
/// reports. Show reads the game's static state, prints it and empties the host's records.
/// </summary>
public static class Program {

	/// <summary>
	/// Printed with the usage text when an option is bad, and again for any unknown command.
	/// </summary>
	const string Help = "commands: frames N | key K | hold K N | click NAME | touch NAME DX DY N | tilt X Y Z | call Type.Method [args] | show | quit";

	static int Main(string[] args) {
		string prefs = "game.prefs";
		for (int i = 0; i < args.Length; i++) {
			// The platform name is matched ignoring case, so "--platform android" selects Android;
			// an unknown name throws here, before the command loop's handler exists.
			if (args[i] == "--platform" && i + 1 < args.Length) Host.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
			else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else { Console.Error.WriteLine("usage: example [--platform NAME] [--prefs FILE]\n" + Help); return 2; }
		}
		// The path is made absolute against the start-up directory, and the prefs are loaded
		// before Boot so saved values are in place when scene 0 is built.
		PlayerPrefs.filePath = Path.GetFullPath(prefs);
		PlayerPrefs.Load();
		Boot();

		string line;
		// The quit request is checked before each read, so a quit raised during a command's frames
		// ends the loop without reading another line.
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			string[] a = Words(line);
			// Blank lines and lines starting with # are skipped without being echoed.
			if (a.Length == 0 || a[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try {
				if (!Run(a)) break;
			} catch (Exception e) {
				// Call runs game code through reflection, which wraps its exceptions in
				// TargetInvocationException, so the inner exception is reported instead; only the
				// first stack line is printed and the loop goes on.
				e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.WriteLine("! " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
			}
		}
		if (Host.quitRequested) Console.WriteLine("quit requested");
		// Prefs are saved on every normal exit, whether by quit, end of input or a quit request,
		// but not after the usage error's early return.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Registers the scenes and prefabs and loads scene 0 (tests start the game this way too).</summary>
	public static void Boot() {
		// Scenes and prefabs are registered before LoadScene, so the scene builders and any prefab
		// names they load already exist.
		Scene.Register();
		Prefabs.Register();
		Host.LoadScene(0);
	}

	/// <summary>A command line's words; a quoted argument is one word.</summary>
	public static string[] Words(string line) {
		// A match is either a double-quoted run or a run of non-spaces, with the quotes then
		// trimmed: `call A.B "x y" 2` gives call, A.B, x y and 2, and "" gives an empty word.
		return Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
	}

	/// <summary>One command, split into words; false for quit.</summary>
	public static bool Run(string[] a) {
		// A missing argument throws IndexOutOfRangeException, and a malformed number throws a
		// format error; Main's handler reports either one and reads the next line.
		switch (a[0]) {
			case "frames": Host.Frames(Int(a[1])); break;
			// A key tap lasts exactly one frame, then a release frame follows.
			case "key": Hold(Key(a[1]), 1); break;
			case "hold": Hold(Key(a[1]), Int(a[2])); break;
			case "click": Click(a[1]); break;
			case "touch": TouchControl(a[1], Float(a[2]), Float(a[3]), Int(a[4])); break;
			// The tilt stays in force until the next tilt command.
			case "tilt": Host.acceleration = new Vector3(Float(a[1]), Float(a[2]), Float(a[3])); break;
			case "call": Call(a[1], a.Skip(2).ToArray()); break;
			case "show": Show(); break;
			case "quit": return false;
			default: Console.WriteLine("! " + Help); break;
		}
		return true;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same in every locale.
	/// </summary>
	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

	/// <summary>
	/// The key is down for n frames, then released, plus one more frame so the release is seen;
	/// "hold Space 3" runs four frames in all.
	/// </summary>
	static void Hold(KeyCode k, int n) {
		Host.SetKey(k, true);
		Host.Frames(n);
		Host.SetKey(k, false);
		Host.Frame();
	}

	/// <summary>
	/// Phones get touches; every other platform gets the mouse button.
	/// </summary>
	static bool Mobile {
		get { return Host.platform == RuntimePlatform.Android || Host.platform == RuntimePlatform.IPhonePlayer; }
	}

	/// <summary>The active MooButton whose myString is the name, else an active object of that name, with a collider; the current menu's first.</summary>
	static Collider Find(string name) {
		// Only active objects with a collider are candidates.
		var all = Host.AllObjects().Where(g => g.activeInHierarchy && g.collider != null).ToList();
		var found = all.Where(g => g.GetComponent<MooButton>() != null && g.GetComponent<MooButton>().myString == name).Select(g => g.collider).ToList();
		// A button label beats an object name, and names are searched only when no label matches.
		if (found.Count == 0) found = all.Where(g => g.name == name).Select(g => g.collider).ToList();
		MooMenu menu = CurrentMenu();
		// Each candidate's parent chain is walked, and the first candidate under the current menu
		// wins; with no menu the loop body never runs and the first match is returned.
		foreach (Collider c in found)
			for (Transform t = c.transform; t != null && menu; t = t.parent)
				if (t == menu.transform) return c;
		return found.FirstOrDefault();
	}

	public static void Click(string name) {
		Collider c = Find(name);
		if (c == null) { Console.WriteLine("! no active button " + name); return; }
		// let a sliding menu settle, and the button's own 20-frame guard after a click run out
		FieldInfo timer = typeof(MooClick).GetField("clickTimer", BindingFlags.NonPublic | BindingFlags.Instance);
		MooClick click = c.GetComponent<MooClick>();
		// At most 120 frames: a frame ends the wait when the collider's centre moved less than
		// 0.01 units (squared distance under 1e-4) and the timer, if there is one, is below zero.
		// After 120 frames the press happens anyway.
		for (int i = 0; i < 120; i++) {
			Vector3 was = c.bounds.center;
			Host.Frame();
			if ((c.bounds.center - was).sqrMagnitude < 1e-4f && (click == null || (int)timer.GetValue(click) < 0)) break;
		}
		// A click is a press at the centre held for three frames, so four down frames, with two
		// idle frames on each side.
		Press(c, 0, 0, 3, 2);
	}

	/// <summary>A finger (or the mouse) on a control: down at its centre, then held at an offset in its half-extents.</summary>
	public static void TouchControl(string name, float dx, float dy, int n) {
		Collider c = Find(name);
		if (c == null) { Console.WriteLine("! no active control " + name); return; }
		Press(c, dx, dy, n, 1);
	}

	/// <summary>
	/// Idle frames (so a button first sees nothing pressed), down on the collider's centre, held
	/// at the offset for n frames, released, idle frames; aimed anew each frame, as menus move.
	/// </summary>
	static void Press(Collider c, float dx, float dy, int n, int idle) {
		// at(0) is the collider's centre and at(1) the centre moved by dx and dy half-extents, so
		// dx 1 is the right edge; the point is projected through MooCam each time it is called.
		Func<float, Vector3> at = k => {
			Bounds b = c.bounds;
			return MooCam.cam.WorldToScreenPoint(b.center + new Vector3(k * dx * b.extents.x, k * dy * b.extents.y, 0));
		};
		Host.mousePosition = at(0);
		Host.Frames(idle);
		// The press covers n+1 frames: frame 0 is Began at the centre, the rest are Moved at the
		// offset.
		for (int i = 0; i <= n; i++) {
			Vector3 p = Host.mousePosition = at(i == 0 ? 0 : 1);
			if (Mobile) {
				Host.touches.Clear();
				Host.touches.Add(new Touch(0, p, i == 0 ? TouchPhase.Began : TouchPhase.Moved));
			} else Host.SetMouseButton(0, true);
			Host.Frame();
		}
		// A touch ends with an Ended frame and is then cleared. The mouse button is released
		// without a frame of its own, so the trailing idle frames are where the release is seen.
		if (Mobile) {
			Host.touches.Clear();
			Host.touches.Add(new Touch(0, Host.mousePosition, TouchPhase.Ended));
			Host.Frame();
			Host.touches.Clear();
		} else Host.SetMouseButton(0, false);
		Host.Frames(idle);
	}

	/// <summary>A public static method of a game type, its args converted; or a static field or property, read or set.</summary>
	public static void Call(string target, string[] args) {
		// The split is at the last dot, so "A.B.C" means member C of type A.B.
		int dot = target.LastIndexOf('.');
		Assembly game = typeof(Persistent).Assembly;
		// The type is looked up in the game's assembly, first as written and then with a
		// UnityEngine prefix.
		Type t = dot < 0 ? null : game.GetType(target.Substring(0, dot)) ?? game.GetType("UnityEngine." + target.Substring(0, dot));
		if (t == null) { Console.WriteLine("! no type in " + target); return; }
		string name = target.Substring(dot + 1);
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
		// The first overload, in GetMethods order, whose name matches and whose parameter count
		// fits is used; trailing optional parameters take their defaults.
		foreach (MethodInfo m in t.GetMethods(flags)) {
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != name || args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
			object[] vals = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			object r = m.Invoke(null, vals);
			// The result is printed through string concatenation, so a null result prints "= "
			// alone.
			if (m.ReturnType != typeof(void)) Console.WriteLine("= " + r);
			return;
		}
		// When no method fits, a field or property of that name is used: one argument sets it, and
		// the value is printed either way.
		FieldInfo f = t.GetField(name, flags);
		PropertyInfo pr = t.GetProperty(name, flags);
		if (f == null && pr == null) { Console.WriteLine("! no public static " + target + " taking " + args.Length + " args"); return; }
		if (args.Length == 1 && f != null) f.SetValue(null, Convert(args[0], f.FieldType));
		if (args.Length == 1 && pr != null) pr.SetValue(null, Convert(args[0], pr.PropertyType));
		Console.WriteLine("= " + (f != null ? f.GetValue(null) : pr.GetValue(null)));
	}

	/// <summary>
	/// Enums match ignoring case, strings and objects pass through as they are, and anything else
	/// goes through ChangeType, so "true" becomes a bool and "3" an int.
	/// </summary>
	static object Convert(string s, Type t) {
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(string) || t == typeof(object)) return s;
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// ---- the screen as text ----

	static MooMenu CurrentMenu() {
		// The back screen, while it shows, overrides MooManager's current menu; the implicit bool
		// on a Unity object is false for a destroyed one too.
		if (Persistent.inBackScreen && Persistent.self) return Persistent.self.backScreen;
		return MooManager.self ? MooManager.self.currentMenu : null;
	}

	static string Plain(string s) {
		// Tags are removed lazily and line breaks become slashes: "<b>Cash</b>\nNow" becomes "Cash
		// / Now".
		return Regex.Replace(s ?? "", "<.*?>", "").Replace("\n", " / ").Trim();
	}

	/// <summary>
	/// Pre-order and depth-first; an inactive object hides its whole subtree.
	/// </summary>
	static IEnumerable<GameObject> Active(GameObject root) {
		if (!root.activeInHierarchy) yield break;
		yield return root;
		foreach (Transform t in root.transform)
			foreach (GameObject g in Active(t.gameObject)) yield return g;
	}

	/// <summary>The texts (the shop's price tags go with their buttons) and the buttons, checkbox states and price tags.</summary>
	static string Texts(GameObject root) {
		// Texts that are empty once tags are removed, and the hidden font source, are left out.
		return string.Join(" | ", Active(root).Where(g => g.GetComponent<TextMesh>() != null && Plain(g.GetComponent<TextMesh>().text) != ""
			&& !g.name.StartsWith("button_font_source")).Select(g => g.name + ": " + Plain(g.GetComponent<TextMesh>().text)));
	}

	/// <summary>
	/// Each button prints as its label, with "on" or "off" for a checkbox, its price text for an
	/// upgrade, and its ad for an advert: "[cb_shadows off]".
	/// </summary>
	static string Buttons(GameObject root) {
		return string.Join(" ", Active(root).Select(g => g.GetComponent<MooButton>()).Where(b => b != null).Select(b => "[" + b.myString
			+ (b is MooCheckBox ? (((MooCheckBox)b).myState ? " on" : " off") : "")
			+ (b is MooUpgradeButton && ((MooUpgradeButton)b).myText ? " " + Plain(((MooUpgradeButton)b).myText.text) : "")
			+ (b is MooAdvertButton ? Ad(b.renderer) : "") + "]"));
	}

	/// <summary>" ad " and the ad a cross-promotion texture shows, or nothing when it has none.</summary>
	static string Ad(Renderer r) {
		// The part after the texture name's last '=' is shown, or the whole name when it has no
		// '='.
		return r.material.mainTexture ? " ad " + r.material.mainTexture.name.Split('=').Last() : "";
	}

	public static void Show() {
		Action<string> say = l => Console.WriteLine("  " + l);
		MooMenu menu = CurrentMenu();
		// The header names the menu and its state, or "none".
		Console.WriteLine("frame " + Time.frameCount + ", menu: " + (menu ? menu.name + " (" + menu.state + ")" : "none") + (Persistent.inBackScreen ? ", back screen" : ""));
		if (menu) {
			string texts = Texts(menu.gameObject), buttons = Buttons(menu.gameObject);
			if (texts != "") say("texts: " + texts);
			if (buttons != "") say("buttons: " + buttons);
			// Only cross-promotion slots whose renderer has a texture are listed.
			string ias = string.Join(" ", Active(menu.gameObject).Where(g => g.GetComponent<IAS_Handler>() && Ad(g.renderer) != "").Select(g => g.name + Ad(g.renderer)));
			if (ias != "") say("cross-promotion: " + ias);
		}
		if (Moo_VSelect.isShowing && Moo_VSelect.currentPlane) say("preview: " + Moo_VSelect.currentPlane.name);
		if (MooHud.self && MooHud.self.topText.gameObject.activeInHierarchy && Plain(MooHud.self.topText.text) != "")
			say("hud: " + Plain(MooHud.self.topText.text));
		if (ControlHandler.self) {
			var shown = new List<string>();
			foreach (Transform t in ControlHandler.self.transform)
				if (t.gameObject.activeInHierarchy && t.GetComponent<Collider>() != null) shown.Add(t.name);
			if (shown.Count > 0) say("controls: " + string.Join(" ", shown) + ", tilt " + (ControlHandler.tilt_enabled ? "on" : "off"));
		}
		if (Persistent.self && Persistent.self.toast1.gameObject.activeInHierarchy && Plain(Persistent.self.toast1.text) != "")
			say("toast: " + Plain(Persistent.self.toast1.text));
		if (Instructor.self && Instructor.self.instructorText.gameObject.activeInHierarchy) {
			string arrows = string.Join(" ", Instructor.self.arrowList.Where(g => g && g.activeSelf).Select(g => g.name));
			say("hint: " + Plain(Instructor.self.instructorText.text) + (arrows != "" ? " (" + arrows + ")" : ""));
		}
		// Cash and bonus are printed on every call.
		say("cash " + UpgradeManager.totalCash + ", bonus " + UpgradeManager.pricePerCustomer + (LevelManager.loading ? ", loading" : ""));

		var plane = Motorcycle_Controller.self;
		if (LevelManager.playing && plane) {
			Vector3 pos = plane.transform.position;
			// The distance to the current end point is cut down to whole units.
			string to = AirportManager.currentEndPoint ? ", to end " + Mathf.FloorToInt((AirportManager.currentEndPoint.transform.position - pos).magnitude) : "";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
				"  flight: state {0}, pos ({1:F0}, {2:F1}, {3:F0}), alt {4:F1}, speed {5:F1}, engine {6:F2}, throttle {7:F2}{8}{9}, hoops {10}/{11} next {12}{13}",
				LevelScript.state, pos.x, pos.y, pos.z, Motorcycle_Controller.altitude, plane.body.velocity.magnitude,
				plane.enginePercent, ControlHandler.throttleAmount, plane.onGround ? ", on ground" : "", plane.onWater ? ", on water" : "",
				LoopScript.numCollectedAnyOrder, LoopScript.highestId + 1, LoopScript.currentId, to));
		}
		// The crash or finish line shows only with no menu up or one whose name starts
		// "moo_level".
		if (plane && (Motorcycle_Controller.hasCrashed || Motorcycle_Controller.hasFinished) && (!menu || menu.name.StartsWith("moo_level")))
			say("plane: " + (Motorcycle_Controller.hasCrashed ? "crashed" : "finished"));
		if (LevelManager.playing && DayNightManager.self)
			say("sky: " + DayNightManager.self.skyboxCam.material.name + ", light " + DayNightManager.self.dayNight.ToString("0.00", CultureInfo.InvariantCulture)
				+ (CameraFollow2D.self.rainEmitter.activeSelf ? ", rain" : "") + (CameraFollow2D.self.windEmitter.activeSelf ? ", wind" : ""));
		var radar = MeshRadar.targetList.Where(g => g).Select(g => g.name).ToList();
		if (radar.Count > 0) say("radar: " + string.Join(" ", radar));

		AdmobAd ad = AdmobAd.Instance();
		say("ads: banner " + (ad.bannerLoaded ? (ad.bannerVisible ? "shown " : "hidden ") + ad.bannerLayout : "none")
			+ ", interstitial " + (ad.interstitialLoaded ? "loaded" : "none") + ", " + ad.interstitialsShown + " shown");

		// Each record list is named by its index in names; list 1, the requests, is decoded by
		// Request and printed one per line.
		List<string>[] rec = Host.TakeRecords();
		string[] names = { "urls", "requests", "sounds", "android" };
		for (int i = 0; i < rec.Length; i++) {
			// Repeats that follow each other collapse, so a, a, a, b prints "a x3 b".
			var runs = new List<string>();   // repeats in a row as one "name xN"
			string last = null;
			int n = 0;
			// Requests are decoded before they are compared, so analytics hits that differ only in
			// other parameters still collapse into one run.
			foreach (string r in rec[i].Select(i == 1 ? (Func<string, string>)Request : s => s)) {
				if (r == last) runs[runs.Count - 1] = r + " x" + ++n;
				else { runs.Add(last = r); n = 1; }
			}
			if (runs.Count > 0) say(names[i] + ": " + string.Join(i == 1 ? "\n    " : " ", runs));
		}
	}

	/// <summary>An analytics hit as its event or error; any other request as it is.</summary>
	static string Request(string url) {
		// q reads one query parameter, URL-decoded, or the empty string when it is absent.
		Func<string, string> q = k => WebUtility.UrlDecode(Regex.Match(url, "[?&]" + k + "=([^&]*)").Groups[1].Value);
		if (!url.Contains("google-analytics.com/collect")) return url;
		if (q("t") == "exception") return "analytics error: " + q("exd");
		// For example t=event, ec=level and ea=start give "analytics event: level / start"; the
		// label is appended only when el is present.
		return "analytics " + q("t") + ": " + q("ec") + " / " + q("ea") + (q("el") != "" ? " / " + q("el") : "");
	}
}
