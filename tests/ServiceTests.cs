/*
 * Ads, cross-promotion, analytics, Serialiser and NativeTools (jobs 14-16, 18, 19), then the rules
 * they rest on: the banner state, the interstitial cycle, the analytics URL, Serialiser's gaps.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServiceTests {
	/// <summary>
	/// Every ad assertion reads the one shared AdmobAd instance, so counts and flags carry over
	/// from earlier tests and are compared against values taken first.
	/// </summary>
	static AdmobAd Ad { get { return AdmobAd.Instance(); } }

	/// <summary>Undoes the ad stand-in's held or failing loads and the ad flags after a test.</summary>
	static void AdsBack() {
		AdmobAd.failLoads = null;
		AdmobAd.holdLoads = false;
		// Delivers any load still held, so the next test does not start with a banner or
		// interstitial pending.
		AdmobAd.Deliver();
		Persistent.disableAds = false;
		Persistent.disableIAS = false;
	}

	/// <summary>
	/// Returns the trimmed "ads: …" line of a show dump, or an empty string when the dump has no
	/// such line.
	/// </summary>
	static string Ads(string show) { return Regex.Match(show, "ads: [^\n]*").Value.Trim(); }

	/// <summary>
	/// Pulls the ad id shown on a button: "[advert1 ad com.example.ad2]" gives "com.example.ad2"; a
	/// button with no ad, or no such button, gives an empty string. The button name goes into the
	/// pattern as it stands.
	/// </summary>
	static string AdOn(string show, string button) { return Regex.Match(show, "\\[" + button + " ad ([^\\]]*)\\]").Groups[1].Value; }

	[Fact]
	public void MenusShowTheirBannersInterstitialsCycleAndNoneWhenDisabled() {
		World.Start();
		try {
			// Two play clicks in a row expect different layouts, bottom and then top.
			Assert.Contains("banner shown BottomCenter", World.Do("click play\nshow"));
			Assert.Contains("banner shown TopCenter", World.Do("click play\nshow"));
			Assert.Contains("banner shown BottomCenter", World.Do("click shop\nframes 20\nshow"));
			// The interstitial count only rises across the shared world, so the test checks the
			// step against this snapshot.
			int shown = Ad.interstitialsShown;
			string s = World.Do("click back\ncall LevelManager.doNextLevelAndInvokeRateScreen\nframes 20\nshow");
			Assert.Equal(shown + 1, Ad.interstitialsShown);
			Assert.Contains("interstitial loaded", s);   // reloaded after the dismissal
			Assert.Contains("banner hidden", World.Do("call Persistent.disableAds true\nclick back\nshow"));
			Assert.False(AdHandler.bannerIsShowing);
			// failLoads makes each load fail with that message; with holdLoads off, the preload
			// fails at once and reports through analytics.
			World.Do("call Persistent.disableAds false\ncall AdmobAd.failLoads \"no fill\"\ncall AdHandler.destroyAdvertAndPreload");
			Assert.Contains("analytics error: Failed to recieve AdMob Banner: no fill", World.Do("show"));
			Assert.False(AdHandler.bannerIsReady);
		} finally { AdsBack(); }
	}

	[Fact]
	public void BannerStateFollowsReadyShowingShouldShowAndLarge() {
		World.Start();
		try {
			AdHandler.showAdvert(true);
			// From here loads stay pending until Deliver, so the test can see the states between
			// request and arrival.
			AdmobAd.holdLoads = true;
			AdHandler.hideAdvert();
			// Hiding keeps the banner loaded and ready; only its visibility changes.
			Assert.True(AdHandler.bannerIsReady && !AdHandler.bannerIsShowing && !Ad.bannerVisible);
			AdHandler.showAdvert(false);   // a ready banner moves and shows, no new load
			Assert.True(Ad.bannerLoaded && Ad.bannerVisible && AdHandler.bannerIsShowing);
			Assert.Equal(AdmobAd.AdLayout.BottomCenter, Ad.bannerLayout);

			AdHandler.destroyAdvertAndPreload();   // preloads a hidden top banner
			Assert.False(AdHandler.bannerIsReady || AdHandler.bannerIsShowing || Ad.bannerLoaded);
			AdmobAd.Deliver();
			Assert.True(AdHandler.bannerIsReady && Ad.bannerLoaded && !Ad.bannerVisible && !AdHandler.bannerIsShowing);

			AdHandler.destroyAdvertAndPreload();
			// A hide issued while the load is pending wins: the banner arrives ready but stays
			// hidden.
			AdHandler.showAdvert(true);   // asked for while loading, then no banner wanted when it arrives
			AdHandler.hideAdvert();
			AdmobAd.Deliver();
			Assert.True(AdHandler.bannerIsReady && !Ad.bannerVisible && !AdHandler.bannerIsShowing);

			AdmobAd.holdLoads = false;
			// The offset becomes 50, not 51, so the fraction is dropped rather than rounded.
			AdHandler.showLargeBanner(50.7f);
			Assert.True(AdHandler.lastWasBig && AdHandler.bannerIsShowing && Ad.bannerVisible);
			Assert.Equal(AdmobAd.BannerAdType.SmartBanner, Ad.bannerType);
			Assert.Equal(AdmobAd.AdLayout.MiddleLeft, Ad.bannerLayout);
			Assert.Equal(50, Ad.bannerOffsetX);
			// Loads held again: if the next call reloaded, bannerLoaded would turn false, so a
			// true value proves only a move.
			AdmobAd.holdLoads = true;
			AdHandler.showLargeBanner(20);   // a ready large banner is only moved
			Assert.True(Ad.bannerLoaded && Ad.bannerVisible);
			Assert.Equal(20, Ad.bannerOffsetX);
			AdHandler.showAdvert(true);   // after a large banner: a standard one is loaded
			Assert.False(AdHandler.lastWasBig);
			Assert.Equal(AdmobAd.BannerAdType.Standard, Ad.bannerType);
			Assert.Equal(AdmobAd.AdLayout.TopCenter, Ad.bannerLayout);
			// Lets the pending standard banner arrive before ads are switched off.
			AdmobAd.Deliver();

			// With ads disabled, none of the next three calls changes the banner: it stays loaded,
			// standard and at offset 0.
			Persistent.disableAds = true;
			AdHandler.destroyAdvertAndPreload();
			AdHandler.showAdvert(true);
			AdHandler.showLargeBanner(5);
			Assert.True(Ad.bannerLoaded && Ad.bannerType == AdmobAd.BannerAdType.Standard && Ad.bannerOffsetX == 0);
		} finally { AdsBack(); }
	}

	[Fact]
	public void InterstitialLoadsOnceShowsWhenReadyAndReloads() {
		World.Start();
		try {
			// The boot frames in World.Start leave an interstitial loaded and ready.
			Assert.True(AdHandler.interstitialReady);
			AdmobAd.holdLoads = true;
			int shown = Ad.interstitialsShown;
			AdHandler.showInterstitialIfReady();   // shown, dismissed, a reload starts
			Assert.Equal(shown + 1, Ad.interstitialsShown);
			Assert.True(AdHandler.interstitialLoading && !AdHandler.interstitialReady);
			// While the reload is pending, none of these three calls shows anything, and a second
			// load is not started.
			AdHandler.showInterstitialIfReady();
			AdHandler.showInterstitial(false);
			AdHandler.showInterstitial(true);
			Assert.Equal(shown + 1, Ad.interstitialsShown);
			AdmobAd.Deliver();
			Assert.True(AdHandler.interstitialReady && !AdHandler.interstitialLoading && Ad.interstitialLoaded);
			AdHandler.showInterstitial(true);   // ready: no second load
			Assert.True(AdHandler.interstitialReady && !AdHandler.interstitialLoading);

			AdmobAd.failLoads = "timeout";
			// Ready again, so this shows (the second show counted at the end) and starts a reload
			// that fails.
			AdHandler.showInterstitial(false);
			AdmobAd.Deliver();
			// A failed load clears both flags, so the next request starts a fresh load.
			Assert.False(AdHandler.interstitialReady || AdHandler.interstitialLoading);
			Assert.Contains("analytics error: Failed to recieve AdMob Interstitial: timeout", World.Do("show"));
			AdmobAd.failLoads = null;
			AdHandler.showInterstitial(false);   // not ready: loads instead
			AdmobAd.Deliver();
			Assert.True(AdHandler.interstitialReady);
			Assert.Equal(shown + 2, Ad.interstitialsShown);
		} finally { AdsBack(); }
	}

	[Fact]
	public void AdvertButtonsGetAdsRotateAndOpenThemOnClick() {
		World.Start();
		try {
			// Escape opens the back screen; 30 frames let its three advert buttons fill.
			string s = World.Do("key Escape\nframes 30\nshow");
			string[] ads = { AdOn(s, "advert1"), AdOn(s, "advert2"), AdOn(s, "advert3") };
			// Each slot must hold a different cross-promotion id.
			Assert.Equal(3, ads.Where(a => a.StartsWith("com.example.ad")).Distinct().Count());
			s = World.Do("click advert1\nshow");
			// A click opens the store page of that slot's ad and logs an IAS click tagged
			// "(backscreen)".
			Assert.Contains("urls: https://play.google.com/store/apps/details?id=" + ads[0], s);
			Assert.Contains("analytics event: IAS Clicks / " + StaticBits.bundleID + " (backscreen) / " + ads[0], s);
			// "no" closes the back screen; reopening it moves each slot to the next ad.
			s = World.Do("click no\nframes 30\nkey Escape\nframes 30\nshow");
			Assert.Equal(ads[1], AdOn(s, "advert1"));   // the slots moved on

			World.Do("click no\nframes 30");
			// The message goes straight to the object, so the main slot's own click handling runs.
			GameObject.Find("ias_banner").SendMessage("OnClick");   // the main slot's second ad
			s = World.Do("show");
			Assert.Matches("cross-promotion: ias_banner ad com.example.ad[123]\n", s);
			string main = AdOn(s, "advert");
			Assert.Matches("urls: https://play.google.com/store/apps/details\\?id=com.example.ad[123]\n", s);
			// The opened page is for an ad other than the one shown on the "advert" button.
			Assert.DoesNotContain("id=" + main + "\n", s);
			Assert.Contains("IAS Clicks / " + StaticBits.bundleID + " (main)", s);

			Persistent.disableIAS = true;   // emptied buttons stay empty, time after time
			var back = (Moo_BackScreen)Persistent.self.backScreen;
			// Clearing textures with IAS disabled checks that reopening the back screen twice does
			// not refill the buttons.
			foreach (MooAdvertButton b in new[] { back.btn1, back.btn2, back.btn3 }) b.renderer.material.mainTexture = null;
			s = World.Do("key Escape\nframes 40\nclick no\nframes 30\nkey Escape\nframes 40\nshow");
			Assert.Contains("[advert1] [advert2] [advert3]", s);
			// Leaves the back screen closed for later tests.
			World.Do("click no\nframes 30");
		} finally { AdsBack(); }
	}

	[Fact]
	public void GameEventsBecomeAnalyticsRequests() {
		World.Start();
		string s = World.Do("click moregames\nkey Escape\nframes 30\nclick no\nframes 10\nshow");
		Assert.Contains("analytics event: Game / MoreGames button Click:0", s);
		// numPlays is read after the commands, so the logged count must match its current value.
		Assert.Contains("analytics event: Game / Exit Screen: Gameplays:" + LevelManager.numPlays, s);
		Assert.Contains("analytics event: Game / User returned to game from backscreen. Gameplays: " + LevelManager.numPlays, s);
	}

	/// <summary>
	/// Checks the endpoint prefix, then maps each field to its URL-decoded value. An unescaped
	/// &amp; or = inside a value would split it, and the asserted values would not match; a
	/// repeated key makes ToDictionary throw.
	/// </summary>
	static System.Collections.Generic.Dictionary<string, string> Query(string url) {
		Assert.StartsWith("http://www.google-analytics.com/collect?v=1&", url);
		return url.Split('?')[1].Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
	}

	[Fact]
	public void AnalyticsUrlHasItsFieldsEscaped() {
		World.Start();
		// The &, = and ? in the action test that field values are escaped.
		GoogleAnalytics.LogEvent("Level 1 & more=yes?");
		GoogleAnalytics.LogError("bad #1 / x&y", true);
		GoogleAnalytics.LogError("minor", false);
		// The last three requests belong to the three calls above, in order.
		var q = Host.requests.Skip(Host.requests.Count - 3).Select(Query).ToArray();
		foreach (var f in q) {
			// Fields every request carries, whatever its type.
			Assert.Equal("1024x768", f["sr"]);
			Assert.Equal(StaticBits.bundleID, f["an"]);
			Assert.Equal(StaticBits.bundleID, f["aid"]);
			Assert.Equal(StaticBits.appVersion, f["av"]);
			Assert.Equal("english", f["ul"]);
			Assert.Equal("UA-00000000-0", f["tid"]);
		}
		// An event gets category Game, value 0 and an empty label.
		Assert.Equal(new[] { "event", "Game", "Level 1 & more=yes?", "0", "" }, new[] { q[0]["t"], q[0]["ec"], q[0]["ea"], q[0]["ev"], q[0]["el"] });
		// exf follows the second argument: 1 for true here, 0 for the next call.
		Assert.Equal(new[] { "exception", "bad #1 / x&y", "1" }, new[] { q[1]["t"], q[1]["exd"], q[1]["exf"] });
		Assert.Equal("0", q[2]["exf"]);
		// Errors are also printed, besides being sent.
		Assert.Contains("analytics error: bad #1 / x&y", World.Do("show"));
	}

	[Fact]
	public void SerialiserUnitTestPassesFromTheExample() {
		World.Start();
		Assert.Contains("Unit test probably passed", World.Do("call Serialiser.UnitTest"));
		Assert.Equal(new[] { 9f, 8f, 7f }, Serialiser.loadFloatArray("floatsOne").Take(3));
		Assert.Equal("zero", Serialiser.loadStringArray("stringsOne")[9]);
		// The shorter list replaces the old one under the same name: loading gives two items, not
		// the old length.
		Serialiser.serialiseIntArray("intsOne", new[] { 1, 2 });   // a shorter list under the same name
		Assert.Equal(new[] { 1, 2 }, Serialiser.loadIntArray("intsOne"));
	}

	[Fact]
	public void SerialiserLoadsUpToTheHighestIndexWithGaps() {
		World.Start();
		Serialiser.serialiseIntArray("g", new[] { 5, 6 });
		// Written straight to index 4, leaving indices 2 and 3 unset.
		PlayerPrefs.SetInt(Serialiser.prefix + "g4", 9);
		// The length is the highest index plus one, here 4 + 1 = 5, and unset gaps load as 0.
		Assert.Equal(new[] { 5, 6, 0, 0, 9 }, Serialiser.loadIntArray("g"));
		Assert.Equal(new[] { 5, 6 }, Serialiser.loadIntArray("g", 4));   // index 4 is past max
		PlayerPrefs.SetString(Serialiser.prefix + "s2", "c");
		// Gaps in a string array load as null; index 2 alone gives length 3.
		Assert.Equal(new[] { null, null, "c" }, Serialiser.loadStringArray("s"));
		PlayerPrefs.SetFloat(Serialiser.prefix + "f1", 2.5f);
		Assert.Equal(new[] { 0f, 2.5f }, Serialiser.loadFloatArray("f"));
		// A name with no keys loads as an empty array.
		Assert.Empty(Serialiser.loadIntArray("none"));
		Serialiser.serialiseIntArray("g", null);   // warns, keeps what was there
		// Still 5, so a null array leaves the stored keys alone.
		Assert.Equal(5, Serialiser.loadIntArray("g").Length);
	}

	/// <summary>
	/// Calls each NativeTools method once, then dumps what was printed.
	/// </summary>
	const string Calls = "call NativeTools.goNative hi\ncall NativeTools.getPackages\ncall NativeTools.runGarbageCollector\ncall NativeTools.setWakeLock\n"
		+ "call NativeTools.clearWakeLock\ncall NativeTools.simClick\ncall NativeTools.setContext\ncall NativeTools.doToast \"hello there\"\ncall NativeTools.getDate\nshow";

	[Fact]
	public void NativeToolsReachTheDeviceOnAndroidAndSkipOnDesktop() {
		World.Start();
		string s;
		try {
			// The platform is set inside try so a failing call still restores the desktop player.
			Host.platform = RuntimePlatform.Android;
			s = World.Do(Calls);
		} finally { Host.platform = RuntimePlatform.WindowsPlayer; }
		string android = Regex.Match(s, "android: [^\n]*").Value;
		foreach (string c in new[] { ".quickLog(java.lang.String)", ".getPackages()", ".runGarbageCollector()", ".setWakeLock()", ".clearWakeLock()", ".simClick(0)",
				".setContext(com.unity3d.player.UnityPlayer.currentActivity)", "new java.lang.String(hello there)", "currentActivity.runOnUiThread(runnable)",
				"android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, java.lang.String, 0) android.widget.Toast.makeText().show()",
				"new android.app.DatePickerDialog(com.unity3d.player.UnityPlayer.currentActivity, proxy, " + DateTime.Now.Year, "android.app.DatePickerDialog.show()" })
			Assert.Contains(c, android);
		// Five .setContext( entries, though Calls names setContext once: the other calls add their
		// own.
		Assert.Equal(5, Regex.Matches(android, "\\.setContext\\(").Count);

		s = World.Do(Calls);   // a desktop player: the mobile-only calls skip
		Assert.Contains("= Skipping package check...", s);
		foreach (string c in new[] { "getPackages", "setWakeLock", "clearWakeLock", "simClick", "setContext", "runGarbageCollector" })
			Assert.DoesNotContain(c, s);
		try {
			// In the editor the toast is skipped with a log line instead of a native call.
			Host.platform = RuntimePlatform.WindowsEditor;
			s = World.Do(Calls);
		} finally { Host.platform = RuntimePlatform.WindowsPlayer; }
		Assert.Contains("Skipping Toast: hello there", s);
		Assert.DoesNotContain("Toast.makeText", s);
	}
}
