/*
 * Stand-in for the AdMob ad plug-in. AdmobAd keeps the state of one banner and one interstitial
 * for the host to print; a load succeeds at once with a blank ad and raises the matching
 * AdmobAdAgent "receive" event, showing (or a banner load not hidden) raises OnAdShown, and a
 * shown interstitial is dismissed straight away (OnDismissScreenInterstitial). The host may make
 * loads fail (failLoads, the error text) or wait until it delivers them (holdLoads, Deliver).
 * No network, nothing drawn.
 */
using System;

public class AdmobAd {

	public enum AdLayout {
		TopCenter,
		BottomCenter,
		MiddleLeft
	}

	public enum BannerAdType {
		Standard,
		SmartBanner
	}

	private static AdmobAd instance;

	public static AdmobAd Instance() {
		if (instance == null) {
			instance = new AdmobAd();
		}
		return instance;
	}

	public bool bannerLoaded;
	public bool bannerVisible;
	public BannerAdType bannerType;
	public AdLayout bannerLayout;
	public int bannerOffsetX;
	public int bannerOffsetY;

	public bool interstitialLoaded;
	public bool interstitialVisible;
	public int interstitialsShown;

	/// <summary>Set by the host: loads fail with this error; held loads wait for Deliver.</summary>
	public static string failLoads;
	public static bool holdLoads;
	static Action held;

	public static void Deliver() {
		Action a = held;
		held = null;
		if (a != null) a();
	}

	static void load(Action done, Action<string> failed) {
		Action a = () => { if (!string.IsNullOrEmpty(failLoads)) failed(failLoads); else done(); };
		if (holdLoads) held += a; else a();
	}

	public void LoadBannerAd(BannerAdType inType, AdLayout inLayout, bool hideOnLoad) {
		bannerType = inType;
		bannerLayout = inLayout;
		bannerOffsetX = 0;
		bannerOffsetY = 0;
		bannerLoaded = false;
		bannerVisible = false;
		load(() => {
			bannerLoaded = true;
			bannerVisible = !hideOnLoad;
			AdmobAdAgent.RaiseReceiveAd();
			if (bannerVisible) AdmobAdAgent.RaiseAdShown();
		}, AdmobAdAgent.RaiseFailedToReceiveAd);
	}

	public void ShowBannerAd() {
		if (bannerLoaded) {
			bannerVisible = true;
			AdmobAdAgent.RaiseAdShown();
		}
	}

	public void HideBannerAd() {
		bannerVisible = false;
	}

	public void DestroyBannerAd() {
		bannerLoaded = false;
		bannerVisible = false;
	}

	public void RepositionBannerAd(AdLayout inLayout) {
		RepositionBannerAd(inLayout, 0, 0);
	}

	public void RepositionBannerAd(AdLayout inLayout, int inOffsetX, int inOffsetY) {
		bannerLayout = inLayout;
		bannerOffsetX = inOffsetX;
		bannerOffsetY = inOffsetY;
	}

	public void LoadInterstitialAd(bool hideOnLoad) {
		load(() => {
			interstitialLoaded = true;
			AdmobAdAgent.RaiseReceiveAdInterstitial();
		}, AdmobAdAgent.RaiseFailedToReceiveAdInterstitial);
	}

	public void ShowInterstitialAd() {
		if (interstitialLoaded) {
			interstitialLoaded = false;
			interstitialVisible = true;
			interstitialsShown++;
			AdmobAdAgent.RaiseAdShown();
			interstitialVisible = false;
			AdmobAdAgent.RaiseDismissScreenInterstitial();
		}
	}
}

public static class AdmobAdAgent {

	public static event Action OnReceiveAd;
	public static event Action OnAdShown;
	public static event Action OnReceiveAdInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action<string> OnFailedToReceiveAd;
	public static event Action<string> OnFailedToReceiveAdInterstitial;

	internal static void RaiseReceiveAd() {
		if (OnReceiveAd != null) {
			OnReceiveAd();
		}
	}

	internal static void RaiseAdShown() {
		if (OnAdShown != null) {
			OnAdShown();
		}
	}

	internal static void RaiseReceiveAdInterstitial() {
		if (OnReceiveAdInterstitial != null) {
			OnReceiveAdInterstitial();
		}
	}

	internal static void RaiseFailedToReceiveAd(string err) {
		if (OnFailedToReceiveAd != null) {
			OnFailedToReceiveAd(err);
		}
	}

	internal static void RaiseFailedToReceiveAdInterstitial(string err) {
		if (OnFailedToReceiveAdInterstitial != null) {
			OnFailedToReceiveAdInterstitial(err);
		}
	}

	internal static void RaiseDismissScreenInterstitial() {
		if (OnDismissScreenInterstitial != null) {
			OnDismissScreenInterstitial();
		}
	}
}
