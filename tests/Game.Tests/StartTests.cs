using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashSetsTheFrameRateAsksForTheMenuAndStartsTheServices()
	{
		Program.Splash();
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("UIMain", Application.loadedLevelName);
		Assert.True(AdManager.isBannerLoaded);
		Assert.Contains("sendContentRequest game_launch", Upsight.calls);
		Assert.Contains("YOUR_TAPJOY_CONNECT_APP_ID", TapjoyPlugin.connects);
		Assert.NotNull(GameObject.FindGameObjectWithTag("UpsightManager"));
	}

	[Fact]
	public void TheExampleLevelEndsOnTheResultScreenWithTheKillsAndCoinsTheGameComputed()
	{
		PreferenceManager.setHasTutorialPlayed();
		LevelCompleteScript result = Program.Play(1, 1, log.Add);
		Assert.NotNull(result);
		Assert.Contains(log, l => l.StartsWith("result shown"));
		Assert.Equal((int)Constant.EnemyDeathCount * 10, result.Score);
		int coins = result.isWon ? (int)Mathf.Ceil(Constant.getCoinsWon(result.Score, 1, 0)) : 0;
		Assert.Equal(coins, PreferenceManager.GetCoins());
	}
}
