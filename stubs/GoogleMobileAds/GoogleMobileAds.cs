// Stand-in for the Google Mobile Ads plugin (legacy API): a plain stand-in of the ad service. It
// logs what was asked; with no network no ad (interstitial or banner) ever finishes loading.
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

	public class BannerView
	{
		/// <summary>Stand-in only: every call made, in order.</summary>
		public static readonly List<string> calls = new List<string>();
		readonly string adUnitId;

		public BannerView(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { InterstitialAd.Record(calls, "LoadAd " + adUnitId); }
		public void Show() { InterstitialAd.Record(calls, "Show " + adUnitId); }
		public void Hide() { InterstitialAd.Record(calls, "Hide " + adUnitId); }
	}

	public class InterstitialAd
	{
		/// <summary>Stand-in only: every call made, in order.</summary>
		public static readonly List<string> calls = new List<string>();
		readonly string adUnitId;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { Record(calls, "LoadAd " + adUnitId); }
		public bool IsLoaded() { return false; }
		public void Show() { Record(calls, "Show " + adUnitId); }
		public void Destroy() { Record(calls, "Destroy " + adUnitId); }

		internal static void Record(List<string> calls, string call)
		{
			calls.Add(call);
			Debug.Log("[ads stand-in] " + call);
		}
	}
}
