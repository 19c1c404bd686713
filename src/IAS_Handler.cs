using UnityEngine;
using System;

public class IAS_Handler : MonoBehaviour {

	public int bannerID;
	public bool backscreen_ad;
	public bool isGUITexture;
	
	private bool textureSet;

	void Start() {
		if (!textureSet) { LoadTexture(); }
	}

	void Update() {
		if (!textureSet) { LoadTexture(); }
	}

	// Reset the ad texture so it is loaded again when the object is re-enabled.
	void OnDisable() {
		textureSet = false;
	}

	void LoadTexture() {
		if (backscreen_ad && !IAS_Manager.Instance.Backscreen_IASReady || !backscreen_ad && !IAS_Manager.Instance.Main_IASReady) {
			return;
		}

		Texture adtexture = IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad);

		if (adtexture != null) {
			if (isGUITexture) {
				guiTexture.texture = adtexture;
			} else {
				renderer.material.mainTexture = adtexture;
			}
			textureSet = true;
		}
	}
	
	// Called when the game object this script is attached to is clicked.
	void OnClick() {
		if (backscreen_ad && !IAS_Manager.Instance.Backscreen_IASReady || !backscreen_ad && !IAS_Manager.Instance.Main_IASReady) {
			return;
		}

		string url = IAS_Manager.Instance.GetAdURL(bannerID, backscreen_ad);	// Get url for platform

		// Log the click for statistics
		IAS_Manager.Instance.IAS_Log.LogEvent("IAS Clicks", StaticBits.bundleID + " " + (backscreen_ad ? "(backscreen)" : "(main)"), url.Replace("https://play.google.com/store/apps/details?id=", string.Empty), 0);

		// If ad url is set open it.
	    if (url != string.Empty) {
			Application.OpenURL(url);	// Open url on android or Apple store
		}
	}
}
