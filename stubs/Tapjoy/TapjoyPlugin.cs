// Stand-in for the Tapjoy plugin: a plain stand-in of the partner service. It logs the connect
// request; with no network every connect fails through connectCallFailed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TapjoyPlugin
{
	/// <summary>Stand-in only: the app ids asked to connect, in order.</summary>
	public static readonly List<string> connects = new List<string>();
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;

	public static void RequestTapjoyConnect(string appID, string secretKey) { RequestTapjoyConnect(appID, secretKey, null); }

	public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
	{
		connects.Add(appID);
		Debug.Log("[tapjoy stand-in] connect " + appID + " (no network)");
		if (connectCallFailed != null) connectCallFailed();
	}
}
