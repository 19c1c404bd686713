/*
 * The frame's unscaled time, for things that must keep moving while Time.timeScale is 0 (the
 * pause menu sliding in). Worked out from Time.realtimeSinceStartup once per frame; when frames
 * went by unread, the real time since the last read is shared out evenly over them.
 */
using UnityEngine;

public static class SolidTime {

	private static int lastFrame = 0;
	private static float lastRealTime = 0;
	private static float _deltaTime = 0;

	public static float deltaTime {
		get {
			int frame = Time.frameCount;
			if (frame != lastFrame) {
				float now = Time.realtimeSinceStartup;
				if (frame > lastFrame) {
					_deltaTime = (now - lastRealTime) / (frame - lastFrame);
				} else {
					_deltaTime = 0;
				}
				lastFrame = frame;
				lastRealTime = now;
			}
			return _deltaTime;
		}
	}
}
