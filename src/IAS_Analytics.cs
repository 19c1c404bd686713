/*
 * Builds Google Analytics Measurement Protocol hits as GET URLs and hands them to
 * IAS_Manager.ProcessRequest: LogEvent sends event hits and LogError sends exception hits. Both
 * use values cached by the constructor, which reads IAS_Manager.Instance, so that manager must
 * exist before this class is created.
 */
using System;
using UnityEngine;

public class IAS_Analytics
{
	private string screenResolution;

	private string clientID;

	private string trackingID;

	private string bundleID;

	private string appVersion;

	private string language;

	public IAS_Analytics()
	{
		screenResolution = Screen.width + "x" + Screen.height;
		clientID = string.Empty;
		trackingID = WWW.EscapeURL("UA-00000000-0");
		bundleID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		appVersion = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		language = Application.systemLanguage.ToString().ToLower();
	}

	/// <summary>
	/// category, action, label and value become the event category, action, label and value; each string is URL-escaped
	/// so spaces or ampersands cannot split the query.
	/// </summary>
	public void LogEvent(string category, string action, string label = null, int value = 0)
	{
		category = WWW.EscapeURL(category);
		action = WWW.EscapeURL(action);
		label = WWW.EscapeURL(label);
		string url = string.Empty;
		url += "http://www.google-analytics.com/collect?v=1";
		url = url + "&ul=" + language;
		url += "&t=event";
		url = url + "&sr=" + screenResolution;
		// The bundle ID serves as both the app name and the app ID.
		url = url + "&an=" + bundleID;
		url = url + "&tid=" + trackingID;
		url = url + "&aid=" + bundleID;
		url = url + "&cid=" + clientID;
		url += "&_u=.sB";
		url = url + "&av=" + appVersion;
		url += "&_v=ma1b3";
		url = url + "&ec=" + category;
		url = url + "&ea=" + action;
		url = url + "&ev=" + value;
		url = url + "&el=" + label;
		url += "&qt=2500";
		url += "&z=185";
		IAS_Manager.Instance.ProcessRequest(url);
	}

	public void LogError(string description, bool fatal = false)
	{
		description = WWW.EscapeURL(description);
		string url = string.Empty;
		url += "http://www.google-analytics.com/collect?v=1";
		url = url + "&ul=" + language;
		url += "&t=exception";
		url = url + "&sr=" + screenResolution;
		url = url + "&an=" + bundleID;
		url = url + "&tid=" + trackingID;
		url = url + "&aid=" + bundleID;
		url = url + "&cid=" + clientID;
		url += "&_u=.sB";
		url = url + "&av=" + appVersion;
		url += "&_v=ma1b3";
		url = url + "&exd=" + description;
		// exf is 1 when the error is fatal, otherwise 0.
		url = url + "&exf=" + (fatal ? 1 : 0);
		url += "&qt=2500";
		url += "&z=185";
		IAS_Manager.Instance.ProcessRequest(url);
	}
}
