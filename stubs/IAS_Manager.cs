/*
 * Stand-in for the cross-promotion ad service's client. Placed in the scene, it serves the ads
 * its inspector fields list (store URLs for the main slot and the back-screen slot, filled by the
 * host), each with a blank texture named after its URL; the Reset calls move each slot on to its
 * next ad. Its IAS_Log builds analytics hits that ProcessRequest sends as a GET through the
 * engine's WWW (recorded by the engine stand-in, no network).
 */
using UnityEngine;

public class IAS_Manager : MonoBehaviour {

	public static IAS_Manager Instance;

	public string[] mainAdURLs = new string[0];
	public string[] backscreenAdURLs = new string[0];

	private IAS_Analytics _log;

	private Texture[] mainTextures = new Texture[0];
	private Texture[] backscreenTextures = new Texture[0];

	private int mainOffset = 0;
	private int backscreenOffset = 0;

	void Awake() {
		Instance = this;
		mainTextures = makeTextures(mainAdURLs);
		backscreenTextures = makeTextures(backscreenAdURLs);
		_log = new IAS_Analytics();
	}

	public IAS_Analytics IAS_Log {
		get {
			return _log;
		}
	}

	public string BundleID {
		get {
			return StaticBits.bundleID;
		}
	}

	public string AppVersion {
		get {
			return StaticBits.appVersion;
		}
	}

	public bool Main_IASReady {
		get {
			return mainTextures.Length > 0;
		}
	}

	public bool Backscreen_IASReady {
		get {
			return backscreenTextures.Length > 0;
		}
	}

	/// <summary>
	/// The texture of ad number inID (1 is the slot's current ad, 2 the one after it, and so on).
	/// </summary>
	public Texture GetAdTexture(int inID, bool inBackscreen) {
		Texture[] textures = inBackscreen ? backscreenTextures : mainTextures;
		if (textures.Length == 0) {
			return null;
		}
		return textures[adIndex(inID, inBackscreen, textures.Length)];
	}

	public string GetAdURL(int inID, bool inBackscreen) {
		string[] urls = inBackscreen ? backscreenAdURLs : mainAdURLs;
		Texture[] textures = inBackscreen ? backscreenTextures : mainTextures;
		if (textures.Length == 0) {
			return string.Empty;
		}
		return urls[adIndex(inID, inBackscreen, textures.Length)];
	}

	public void ResetMainBanners() {
		if (mainTextures.Length > 0) {
			mainOffset = (mainOffset + 1) % mainTextures.Length;
		}
	}

	public void ResetBackscreenBanners() {
		if (backscreenTextures.Length > 0) {
			backscreenOffset = (backscreenOffset + 1) % backscreenTextures.Length;
		}
	}

	public void ProcessRequest(string url) {
		new WWW(url);
	}

	private int adIndex(int inID, bool inBackscreen, int inCount) {
		int offset = inBackscreen ? backscreenOffset : mainOffset;
		return ((inID - 1 + offset) % inCount + inCount) % inCount;
	}

	private static Texture[] makeTextures(string[] inURLs) {
		if (inURLs == null) {
			return new Texture[0];
		}
		Texture[] textures = new Texture[inURLs.Length];
		for (int i = 0; i < inURLs.Length; i++) {
			textures[i] = new Texture(inURLs[i]);
		}
		return textures;
	}
}
