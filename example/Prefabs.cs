/*
 * The prefabs the scripts load by name: the level (lev_1), the five planes, the waypoint hoop,
 * the radar dots and the wing explosion. Blank art: objects with the components the code reads.
 */
using UnityEngine;
using static Example.Scene;

namespace Example;

public static class Prefabs {

	public static readonly string[] Planes = { "plane_jet", "plane_BAE146", "plane_707", "plane_a320", "plane_747" };

	public static void Register() {
		Host.RegisterPrefab("lev_1", Level);
		foreach (string n in Planes) {
			string name = n;
			Host.RegisterPrefab(name, () => Plane(name));
		}
		Host.RegisterPrefab("planehoop", Hoop);
		Host.RegisterPrefab("radarsphere", () => Dot("radarsphere"));
		Host.RegisterPrefab("radarsphere_arrow", () => Dot("radarsphere_arrow"));
		Host.RegisterPrefab("explosion_wing", () => {
			var g = Obj("explosion_wing");
			g.AddComponent<ParticleEmitter>();
			g.AddComponent<ParticleRenderer>();
			return g;
		});
	}

	static GameObject Dot(string name) {
		var g = Obj(name);
		Mesh(g);
		return g;
	}

	/// <summary>The level: its settings, an exit area over the middle of each airport (its end points, not its start points), a pickup area at the hangar, the world's edge, a wind.</summary>
	static GameObject Level() {
		var lev = Obj("lev_1");
		lev.AddComponent<DeleteTestStuff>().dayNight = 0.8f;
		for (int k = 0; k < 8; k++) {
			Vector3 c = AirportPos(k);
			var exit = Obj("exit_area_" + k, lev, c.x, 5, c.z);
			exit.tag = "Boarding_2";
			Box(exit, 250, 10, 250, true);
			var beacon = Obj("beacon_" + k, exit, 0, 10, 0);
			exit.AddComponent<BoardingTriggers>().beacons = new[] { beacon };
			if (k == 0) {   // its mesh shows once the level starts
				Mesh(beacon).enabled = false;
				beacon.AddComponent<UnHideMesh>();
			}
		}
		var pickup = Obj("pickup_area", lev, R, 5, -260);
		pickup.tag = "Boarding_1";
		Box(pickup, 40, 10, 40, true);
		Mesh(pickup);
		pickup.AddComponent<HideMesh>();
		pickup.AddComponent<BoardingTriggers>().beacons = new GameObject[0];
		for (int i = 0; i < 4; i++) {
			float x = i == 0 ? 3300 : i == 1 ? -3300 : 0, z = i == 2 ? 3300 : i == 3 ? -3300 : 0;
			var oob = Obj("oob_" + i, lev, x, 100, z);
			oob.tag = "OOBTrigger";
			Box(oob, x != 0 ? 600 : 7200, 400, z != 0 ? 600 : 7200, true);
		}
		var wind = Obj("area_windPoint", lev, 0, 20, 0);
		wind.transform.rotation = Quaternion.LookRotation(Vector3.right);
		wind.transform.localScale = new Vector3(0.5f, 1, 1);
		return lev;
	}

	/// <summary>
	/// A plane: the controller and its body rigidbody and engine sound on the root, wheels and
	/// water wheels, breakable parts (colliders off until a crash), body triggers, a detector
	/// for the boarding areas, camera targets, trails (grandchildren, as the plane select looks
	/// for them) and jet wash. It rests with its root 0.6 above the ground.
	/// </summary>
	static GameObject Plane(string name) {
		var p = Obj(name, null, 0, 0.6f, 0);
		var mc = p.AddComponent<Motorcycle_Controller>();
		mc.body = p.AddComponent<Rigidbody>();
		var engine = p.AddComponent<AudioSource>();
		engine.clip = new AudioClip(name + "_engine");
		engine.playOnAwake = false;

		var wheels = Obj("wheels", p);
		var floats = Obj("water_wheels", p);
		string[] corners = { "front_left", "front_right", "rear_left", "rear_right" };
		for (int i = 0; i < 8; i++) {   // the wheels, then the water wheels (off until over water)
			string n = (i < 4 ? "wheel_" : "waterWheel_") + corners[i % 4];
			var w = Obj(n, i < 4 ? wheels : floats, (i % 2 == 0 ? -1 : 1) * (i % 4 < 2 ? 0.4f : 1), -0.4f, i % 4 < 2 ? 1.2f : -0.3f).AddComponent<WheelCollider>();
			w.radius = 0.2f;
			w.gameObject.SetActive(i < 4);
			typeof(Motorcycle_Controller).GetField(n).SetValue(mc, w);
		}

		mc.leftWing = Part(p, "leftWing", -2, 3, 1);
		mc.rightWing = Part(p, "rightWing", 2, 3, 1);
		mc.centerBit = Part(p, "centerBit", 0, 1, 4);
		Box(mc.centerBit, 0.6f, 1.2f, 1).enabled = false;
		mc.otherBits = Part(p, "otherBits", 0, 2, 1);
		mc.otherBits.transform.localPosition = new Vector3(0, 0.8f, -1.8f);

		Trigger(p, "trigger_body", 0, 1, 4.2f, false, false);
		Trigger(p, "trigger_wing_left", -2.2f, 2.6f, 1, true, false);
		Trigger(p, "trigger_wing_right", 2.2f, 2.6f, 1, false, true);
		var detector = Obj("detector", p);
		Box(detector, 1, 1, 1, true);
		detector.AddComponent<BoardingTriggers>().isDetectorTrigger = true;

		var cams = Obj("cam_targets", p);
		mc.camTargPosFixed = Obj("camTargPosFixed", cams, 0, 0.6f, 1);
		mc.camTargPosFixed.tag = "Motorcycle";
		mc.camTargPos = Obj("camTargPos", cams, 0, 1.2f, 0);
		mc.camTargPosUP = Obj("camTargPosUP", cams, 0, 2, 0);
		mc.camTargPosDrop = Obj("camTargPosDrop", cams, 0, 1, -2);
		mc.camTargPosLeft = Obj("camTargPosLeft", cams, -2, 1, 0);
		mc.camtargPosRight = Obj("camtargPosRight", cams, 2, 1, 0);

		var trails = Obj("trails", p);
		mc.trail1 = Obj("trail1", trails, -2.5f, 0.3f, -0.5f);
		mc.trail2 = Obj("trail2", trails, 2.5f, 0.3f, -0.5f);
		mc.waterTrail1 = Obj("waterTrail1", trails, -1, -0.5f, 0);
		mc.waterTrail2 = Obj("waterTrail2", trails, 1, -0.5f, 0);
		mc.waterTrailMiddle = Obj("waterTrailMiddle", trails, 0, -0.5f, 0);

		var wash = Obj("jetWash", p, 0, 0.3f, -2.2f);
		mc.jetWash = wash.AddComponent<ParticleEmitter>();
		mc.jetWashRenderer = wash.AddComponent<ParticleRenderer>();
		mc.inverseJetwash = Obj("inverseJetwash", wash);
		mc.inverseJetwash2 = Obj("inverseJetwash2", wash);
		Fill(mc);
		return p;
	}

	static GameObject Part(GameObject parent, string name, float x, float w, float d) {
		var g = Obj(name, parent, x, 0.3f, 0);
		Mesh(g);
		Box(g, w, 0.3f, d).enabled = false;
		return g;
	}

	static void Trigger(GameObject parent, string name, float x, float w, float d, bool left, bool right) {
		var g = Obj(name, parent, x, 0.35f, 0);
		Box(g, w, 0.4f, d, true);
		var b = g.AddComponent<BodyTrigger>();
		b.isLeftWing = left;
		b.isRightWing = right;
	}

	/// <summary>A waypoint hoop: its trigger, tagged HoopTrigger, on the same object as its LoopScript.</summary>
	static GameObject Hoop() {
		var h = Obj("planehoop");
		h.tag = "HoopTrigger";
		Box(h, 12, 12, 2, true);
		var l = h.AddComponent<LoopScript>();
		var ring = Obj("ring", h);
		Mesh(ring);
		l.hoopQuads = new[] { ring };
		l.go_enabled = Obj("enabled", h);
		l.go_disabled = Obj("disabled", h);
		l.arrows = new[] { Obj("arrow", h, 0, 8, 0) };
		return h;
	}
}
