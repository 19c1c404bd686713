/*
 * Values about the app itself that menus, adverts and analytics share: its package id, its
 * version, the "more games" link (MoreGamesLink may replace it) and the store page to rate it on.
 */
using UnityEngine;

public static class StaticBits {

	public static string bundleID = "com.example.airliner";

	public static string appVersion = "1.0";

	public static string moreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Studio";

	public static void RateMe() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleID);
	}
}
