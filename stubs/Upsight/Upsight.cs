// Stand-in for the Upsight plugin: a plain stand-in of the partner content service. It logs and
// keeps what was asked; no content is shown.
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
	/// <summary>Stand-in only: every call made, in order.</summary>
	public static readonly List<string> calls = new List<string>();

	public static void init(string appToken, string appSecret, string gcmProjectNumber) { Record("init " + appToken); }
	public static void requestAppOpen() { Record("requestAppOpen"); }
	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
	{
		Record("sendContentRequest " + placementID);
	}

	static void Record(string call)
	{
		calls.Add(call);
		Debug.Log("[upsight stand-in] " + call);
	}
}
