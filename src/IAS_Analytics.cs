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
	private string SWH;

	private string DID;

	private string PID;

	private string BID;

	private string AVR;

	private string SLA;

	public IAS_Analytics()
	{
		SWH = Screen.width + "x" + Screen.height;
		DID = string.Empty;
		PID = WWW.EscapeURL("UA-00000000-0");
		BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		SLA = Application.systemLanguage.ToString().ToLower();
	}

	/// <summary>
	/// C, A, L and V become the event category, action, label and value; each string is URL-escaped
	/// so spaces or ampersands cannot split the query.
	/// </summary>
	public void LogEvent(string C, string A, string L = null, int V = 0)
	{
		C = WWW.EscapeURL(C);
		A = WWW.EscapeURL(A);
		L = WWW.EscapeURL(L);
		string text = string.Empty;
		text += "http://www.google-analytics.com/collect?v=1";
		text = text + "&ul=" + SLA;
		text += "&t=event";
		text = text + "&sr=" + SWH;
		// The bundle ID serves as both the app name and the app ID.
		text = text + "&an=" + BID;
		text = text + "&tid=" + PID;
		text = text + "&aid=" + BID;
		text = text + "&cid=" + DID;
		text += "&_u=.sB";
		text = text + "&av=" + AVR;
		text += "&_v=ma1b3";
		text = text + "&ec=" + C;
		text = text + "&ea=" + A;
		text = text + "&ev=" + V;
		text = text + "&el=" + L;
		text += "&qt=2500";
		text += "&z=185";
		IAS_Manager.Instance.ProcessRequest(text);
	}

	public void LogError(string D, bool F = false)
	{
		D = WWW.EscapeURL(D);
		string text = string.Empty;
		text += "http://www.google-analytics.com/collect?v=1";
		text = text + "&ul=" + SLA;
		text += "&t=exception";
		text = text + "&sr=" + SWH;
		text = text + "&an=" + BID;
		text = text + "&tid=" + PID;
		text = text + "&aid=" + BID;
		text = text + "&cid=" + DID;
		text += "&_u=.sB";
		text = text + "&av=" + AVR;
		text += "&_v=ma1b3";
		text = text + "&exd=" + D;
		// exf is 1 when the error is fatal, otherwise 0.
		text = text + "&exf=" + (F ? 1 : 0);
		text += "&qt=2500";
		text += "&z=185";
		IAS_Manager.Instance.ProcessRequest(text);
	}
}
