/*
 * Lays the waypoint hoops of the current flight plan along a cubic Bezier curve: from the start
 * point, leaving along its forward, to the end point, arriving along minus its up (the way the
 * plane faces when it lands there), with the two inner control points lifted to flying height.
 * The hoops come from PoolManager, evenly spaced by distance along the curve and facing along it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Bezier {

	public const int HOOP_COUNT = 6;

	/// <summary>
	/// How far above the higher end the inner control points sit; the curve peaks at three
	/// quarters of this between two ends of the same height.
	/// </summary>
	public const float FLYING_HEIGHT = 20f;

	/// <summary>
	/// How far out from each end its control point sits, as a share of the distance between ends.
	/// </summary>
	public const float REACH = 0.4f;

	private const int SAMPLES = 100;

	private static List<GameObject> hoops = new List<GameObject>();

	public static void createBeziers() {
		clearBeziers();

		GameObject start = AirportManager.currentStartPoint;
		GameObject end = AirportManager.currentEndPoint;
		if (start == null || end == null) {
			Debug.LogError("Bezier.createBeziers: no flight plan. Start: " + start + " End: " + end);
			return;
		}

		Vector3[] p = controlPoints(start.transform.position, start.transform.forward, end.transform.position, end.transform.up);

		// Lengths along the curve at each sample, so the hoops can be spaced by distance
		float[] lengths = new float[SAMPLES + 1];
		Vector3 last = p[0];
		for (int s = 1; s <= SAMPLES; s++) {
			Vector3 next = pointAt(p, (float)s / SAMPLES);
			lengths[s] = lengths[s - 1] + (next - last).magnitude;
			last = next;
		}

		int sample = 0;
		for (int i = 0; i < HOOP_COUNT; i++) {
			float target = lengths[SAMPLES] * (i + 1) / (HOOP_COUNT + 1);
			while (sample < SAMPLES - 1 && lengths[sample + 1] < target) {
				sample++;
			}
			float span = lengths[sample + 1] - lengths[sample];
			float part = span > 0 ? (target - lengths[sample]) / span : 0;
			float t = (sample + part) / SAMPLES;

			GameObject hoop = PoolManager.make("planehoop");
			if (hoop == null) {
				Debug.LogError("Bezier.createBeziers: couldn't make hoop " + i);
				continue;
			}
			hoop.transform.position = pointAt(p, t);
			Vector3 tangent = tangentAt(p, t);
			if (tangent.sqrMagnitude > 0) {
				hoop.transform.forward = tangent.normalized;
			}

			LoopScript loop = hoop.GetComponent<LoopScript>();
			if (loop != null) {
				loop.init(i);
			} else {
				Debug.LogError("Bezier.createBeziers: hoop has no LoopScript");
			}
			hoops.Add(hoop);
		}
	}

	public static void clearBeziers() {
		foreach (GameObject hoop in hoops) {
			if (hoop != null) {
				PoolManager.unMake(hoop);
			}
		}
		hoops.Clear();
	}

	/// <summary>
	/// Wraps an angle in degrees into -180..180, so 190 becomes -170 and -270 becomes 90.
	/// </summary>
	public static float fixAngle(float a) {
		a = a % 360f;
		if (a > 180f) {
			a -= 360f;
		}
		if (a < -180f) {
			a += 360f;
		}
		return a;
	}

	/// <summary>
	/// Logs points of a sample curve: from the origin heading north (+z) to a point 300 east and
	/// 300 north, arriving heading east.
	/// </summary>
	public static void bezierTest() {
		Vector3[] p = controlPoints(Vector3.zero, new Vector3(0, 0, 1), new Vector3(300, 0, 300), new Vector3(-1, 0, 0));
		string s = "Bezier test:";
		for (int i = 0; i <= 10; i++) {
			float t = i / 10f;
			Vector3 point = pointAt(p, t);
			s += "\n t=" + t.ToString("0.0") + " (" + point.x.ToString("0.0") + ", " + point.y.ToString("0.0") + ", " + point.z.ToString("0.0") + ")";
		}
		Debug.Log(s);
	}

	private static Vector3[] controlPoints(Vector3 inStart, Vector3 inStartForward, Vector3 inEnd, Vector3 inEndUp) {
		float reach = (inEnd - inStart).magnitude * REACH;
		float height = Mathf.Max(inStart.y, inEnd.y) + FLYING_HEIGHT;

		Vector3 p1 = inStart + inStartForward * reach;
		p1.y = height;
		Vector3 p2 = inEnd + inEndUp * reach;
		p2.y = height;

		return new Vector3[] { inStart, p1, p2, inEnd };
	}

	private static Vector3 pointAt(Vector3[] p, float t) {
		float u = 1 - t;
		return p[0] * (u * u * u) + p[1] * (3 * u * u * t) + p[2] * (3 * u * t * t) + p[3] * (t * t * t);
	}

	private static Vector3 tangentAt(Vector3[] p, float t) {
		float u = 1 - t;
		return (p[1] - p[0]) * (3 * u * u) + (p[2] - p[1]) * (6 * u * t) + (p[3] - p[2]) * (3 * t * t);
	}
}
