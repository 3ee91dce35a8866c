// Stand-in for the Google Mobile Ads plugin (legacy API): a plain stand-in of the ad service. It
// logs what was asked; with no network an interstitial never finishes loading.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView { }

	public class InterstitialAd
	{
		/// <summary>Stand-in only: every call made, in order.</summary>
		public static readonly List<string> calls = new List<string>();
		readonly string adUnitId;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { Record("LoadAd " + adUnitId); }
		public bool IsLoaded() { return false; }
		public void Show() { Record("Show " + adUnitId); }

		static void Record(string call)
		{
			calls.Add(call);
			Debug.Log("[ads stand-in] " + call);
		}
	}
}
