// Stand-in for the SponsorPay (Fyber) plugin: a plain stand-in of the offer-wall service. It logs
// what was asked; Start gives a credentials token built from its arguments.
using UnityEngine;

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		public bool logging;
		public void EnableLogging(bool shouldEnableLogging) { logging = shouldEnableLogging; }

		public string Start(string appId, string userId, string securityToken)
		{
			string token = appId + "/" + userId;
			if (logging) Debug.Log("[sponsorpay stand-in] start " + token);
			return token;
		}
	}
}

/// <summary>The plugin's scene object: it makes the plugin instance when it wakes.</summary>
public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	public static SponsorPay.SponsorPayPlugin PluginInstance;

	void Awake() { PluginInstance = new SponsorPay.SponsorPayPlugin(); }
}
