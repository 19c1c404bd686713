/*
 * Stand-in for the AdMob ad plug-in. AdmobAd keeps the state of one banner and one interstitial
 * for the host to print; a load succeeds at once with a blank ad and raises the matching
 * AdmobAdAgent "receive" event, showing raises OnAdShown, and a shown interstitial is dismissed
 * straight away (OnDismissScreenInterstitial). No network, nothing drawn.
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

	public void LoadBannerAd(BannerAdType inType, AdLayout inLayout, bool hideOnLoad) {
		bannerType = inType;
		bannerLayout = inLayout;
		bannerOffsetX = 0;
		bannerOffsetY = 0;
		bannerLoaded = true;
		bannerVisible = !hideOnLoad;
		AdmobAdAgent.RaiseReceiveAd();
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
		interstitialLoaded = true;
		AdmobAdAgent.RaiseReceiveAdInterstitial();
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

	internal static void RaiseDismissScreenInterstitial() {
		if (OnDismissScreenInterstitial != null) {
			OnDismissScreenInterstitial();
		}
	}
}
