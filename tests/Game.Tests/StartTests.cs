/*
 * Drives the game's start-up, a full example level and the ad and partner services through their
 * recording classes. Their static call lists are cleared before each check so only the calls under
 * test are compared. Also checks two small scene scripts: moving to a clicked point and playing an
 * animation after a delay.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashSetsTheFrameRateAsksForTheMenuAndStartsTheServices()
	{
		// The call lists are static, so calls left by earlier tests are cleared first.
		GoogleMobileAds.Api.InterstitialAd.calls.Clear();
		GoogleMobileAds.Api.BannerView.calls.Clear();
		Program.Splash();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("UIMain", Application.loadedLevelName);
		Assert.True(AdManager.isBannerLoaded);
		Assert.Contains("sendContentRequest game_launch", Upsight.calls);
		Assert.Contains("YOUR_TAPJOY_CONNECT_APP_ID", TapjoyPlugin.connects);
		Assert.NotNull(GameObject.FindGameObjectWithTag("UpsightManager"));
		Assert.Equal(new[] { "LoadAd YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" }, GoogleMobileAds.Api.InterstitialAd.calls);
		// The banner is loaded and then hidden at once.
		Assert.Equal(new[] { "LoadAd YOUR_ADMOB_BANNER_AD_UNIT_ID", "Hide YOUR_ADMOB_BANNER_AD_UNIT_ID" }, GoogleMobileAds.Api.BannerView.calls);

		// Engine and statics are reset so the second splash starts fresh. AdsRemoved is set after
		// ResetStatics, because the reset would put it back.
		Engine.Reset();
		ResetStatics();
		Constant.AdsRemoved = true;
		GoogleMobileAds.Api.BannerView.calls.Clear();
		Program.Splash();
		Assert.Empty(GoogleMobileAds.Api.BannerView.calls);
	}

	[Fact]
	public void TheExampleLevelEndsOnTheResultScreenWithTheKillsAndCoinsTheGameComputed()
	{
		PreferenceManager.setHasTutorialPlayed();
		// Play runs episode 1 level 1 to its end, writing its messages into log.
		LevelCompleteScript result = Program.Play(1, 1, log.Add);
		Assert.NotNull(result);
		Assert.Contains(log, l => l.StartsWith("result shown"));
		// Score is 10 per kill. Coins are the rounded-up getCoinsWon result on a win and zero on a
		// loss.
		Assert.Equal((int)Constant.EnemyDeathCount * 10, result.Score);
		int coins = result.isWon ? (int)Mathf.Ceil(Constant.getCoinsWon(result.Score, 1, 0)) : 0;
		Assert.Equal(coins, PreferenceManager.GetCoins());
	}
}

public class AdAndPartnerTests : GameTest
{
	[Fact]
	public void AnInterstitialNotLoadedIsRequestedAgainAndNothingIsAskedOnceAdsAreRemoved()
	{
		GoogleMobileAds.Api.InterstitialAd.calls.Clear();
		// The second show, with the first ad not loaded, destroys it and loads again, giving load,
		// destroy, load.
		AdManager.ShowAdmonInterstitial();
		AdManager.ShowAdmonInterstitial();
		Assert.Equal(new[] { "LoadAd YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", "Destroy YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", "LoadAd YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" }, GoogleMobileAds.Api.InterstitialAd.calls);

		Constant.AdsRemoved = true;
		Upsight.calls.Clear();
		TapjoyPlugin.connects.Clear();
		// With ads removed none of these calls record anything, so the interstitial list stays at
		// 3.
		AdManager.ShowAdmonInterstitial();
		AdManager.ShowMopubInterstitial();
		AdManager.ShowPHContent("level_complete");
		AdManager.initTapJoy();
		Assert.Equal(3, GoogleMobileAds.Api.InterstitialAd.calls.Count);
		Assert.Empty(Upsight.calls);
		Assert.Empty(TapjoyPlugin.connects);
	}

	[Fact]
	public void UpsightOpensTheAppAtStartAndOnResume()
	{
		Upsight.calls.Clear();
		Build.Add<UpsightAdmanager>(Build.Obj("Upsight", null, 0, 0, 0, "UpsightManager"), u => u.androidAppToken = "token");
		Engine.Step();
		// A pause and then a resume adds a second requestAppOpen after init.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Assert.Equal(new[] { "init token", "requestAppOpen", "requestAppOpen" }, Upsight.calls);

		// On iPhone the iOS token is used, and it shows up as the fourth recorded call.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Build.Add<UpsightAdmanager>(Build.Obj("UpsightIos"), u => { u.androidAppToken = "token"; u.iosAppToken = "ios token"; });
		Engine.Step();
		Assert.Equal("init ios token", Upsight.calls[3]);
	}

	[Fact]
	public void TapjoyHandlersRunOnThePluginsEventsUntilDisabled()
	{
		CustomTapJoyScript tapjoy = Build.Add<CustomTapJoyScript>(Build.Obj("Tapjoy"));
		Engine.Step();
		Assert.Contains("YOUR_TAPJOY_APP_ID", TapjoyPlugin.connects);
		Assert.Contains("C#: HandleTapjoyConnectFailed", log);
		// Once the script is disabled, its handler no longer logs on a fresh connect attempt.
		tapjoy.enabled = false;
		log.Clear();
		TapjoyPlugin.RequestTapjoyConnect("again", "key");
		Assert.DoesNotContain("C#: HandleTapjoyConnectFailed", log);
	}

	[Fact]
	public void SponsorPayStartsWithTheDevicesAndroidIdAsUserId()
	{
		Build.Add<SponsorPayPluginMonoBehaviour>(Build.Obj("SponsorPayPlugin"));
		CustomSponsoryPayScript sponsorPay = Build.Add<CustomSponsoryPayScript>(Build.Obj("SponsorPay"));
		Engine.Step();
		// Build.Get reads the named fields. The user id is the device id, and the token is the app
		// id, a slash and the device id.
		Assert.Equal(AndroidJNI.deviceId, Build.Get<string>(sponsorPay, "userId"));
		Assert.Equal("YOUR_APP_ID/" + AndroidJNI.deviceId, Build.Get<string>(sponsorPay, "credentialsToken"));
	}
}

public class SmallPartsTests : GameTest
{
	[Fact]
	public void MoveToClickedPostionMovesItsObjectToTheClickedPoint()
	{
		GameObject marker = Build.Obj("Marker", null, 10, 10, 5);
		Build.Add<MoveToClickedPostion>(marker);
		Input.SetMouse(true, new Vector3(120, 340, 0));
		Engine.Step();
		// The marker takes the click point exactly, z included, which goes from 5 to 0.
		Assert.Equal(new Vector3(120, 340, 0), marker.transform.position);
	}

	[Fact]
	public void PlayAnimationAfterDelayPlaysOnlyAfterItsDelay()
	{
		GameObject go = Build.Obj("Animated");
		Animation animation = Build.Add<Animation>(go);
		Build.Add<PlayAnimationAfterDelay>(go, p => p.delay = 1);
		// At 0.9 s nothing plays; by 1.1 s, past the 1 s delay, the Default clip plays.
		Run(0.9f);
		Assert.Null(animation.playing);
		Run(0.2f);
		Assert.Equal("Default", animation.playing);
	}
}
