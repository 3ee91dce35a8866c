/*
 * Tests for the level result screen and the pause panel, run in a quiet level built by QuietLevel.
 * Show sets the episode, level and win flag, asks the level control to show the fail/complete
 * screen, steps once and returns the newest LevelCompleteScript. Close destroys that screen and
 * clears isLevelCompleteFailShown so the next Show can build a fresh one. The tests read labels,
 * press tk2dButtons and advance time with Run to check payouts, saved progress, the rate-us
 * rotation, the continue countdown and scene changes. PauseTests covers the pause button, the
 * Escape key, content callbacks and the main menu exit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
	GameScene scene;

	public ResultTests()
	{
		// Every ResultTests case starts in episode 1, level 3.
		scene = QuietLevel(1, 3);
	}

	/// <summary>
	/// Last picks the newest result screen when more than one is in the hierarchy.
	/// </summary>
	LevelCompleteScript Show(bool won, int episode = 1, int level = 3)
	{
		Constant.CURRENT_EP = episode;
		Constant.CURRENT_LVL = level;
		scene.control.isWon = won;
		scene.control.showLevelFailCompleteScreen();
		Engine.Step();
		return scene.root.GetComponentsInChildren<LevelCompleteScript>().Last();
	}

	void Close(LevelCompleteScript result)
	{
		Object.Destroy(result.gameObject);
		// The flag must be cleared, because a second show request while it is set adds no new
		// screen.
		scene.control.isLevelCompleteFailShown = false;
		Engine.Step();
	}

	static string Label(LevelCompleteScript result, string name) { return result.WinTextPanel.transform.Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// button is a path relative to the result screen, such as "ButtonsRateUs/BtnSkip".
	/// </summary>
	static void Click(LevelCompleteScript result, string button) { result.transform.Find(button).GetComponent<tk2dButton>().Click(); }

	[Fact]
	public void AWonLevelPaysOnceSavesItsStarsAndShowsItsMedalsAndLabels()
	{
		// 8 of 10 kills earn 3 stars.
		Constant.GroundEnemyCount = 10;
		Constant.EnemyDeathCount = 8;
		LevelCompleteScript result = Show(true);
		// A repeated request while the screen is up must not add a second screen.
		scene.control.showLevelFailCompleteScreen();
		Assert.Single(scene.root.GetComponentsInChildren<LevelCompleteScript>());
		Assert.True(Constant.isPaused());
		// The coin payout is the ceiling of getCoinsWon(80, 3, 0), where 80 is the enemy-killed
		// value shown on the screen. The cash payout is getCashWon of those coins.
		int coins = (int)Mathf.Ceil(Constant.getCoinsWon(80, 3, 0));
		Assert.Equal(coins, PreferenceManager.GetCoins());
		Assert.Equal((int)Constant.getCashWon(coins), PreferenceManager.GetCash());
		Assert.Equal(3, PreferenceManager.GetLevelCompleteStatus(1, 3));
		Assert.Equal(new[] { "medal-gold", "medal-gold", "medal-gold" }, Enumerable.Range(1, 3).Select(i => result.StarsPanel.transform.Find("Star" + i).GetComponent<tk2dSprite>().CurrentSprite.name));
		Assert.Equal(coins.ToString(), Label(result, "TotalValue"));
		Assert.Equal("80", Label(result, "EnemyKilledValue"));
		Assert.Equal("Bomb", result.CompleteDialog.transform.Find("Weapon").GetComponent<TextMesh>().text);
		Close(result);

		// Winning the same level again pays nothing and shows a total of "0".
		result = Show(true);
		Assert.Equal(coins, PreferenceManager.GetCoins());
		Assert.Equal("0", Label(result, "TotalValue"));
	}

	[Fact]
	public void LevelTenCompletesTheEpisodeOnce()
	{
		// Winning level 10 of episode 1 moves CURRENT_EP to 2, marks the episode complete and sets
		// Plane1's health upgrade to 3. It also reports the episode achievement and shows the
		// story panel.
		LevelCompleteScript result = Show(true, 1, 10);
		Assert.Equal(2, Constant.CURRENT_EP);
		Assert.True(PreferenceManager.getEpisodeCompleted(1));
		Assert.Equal(3, PreferenceManager.GetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.Health));
		Assert.Contains("ACHIEVEMENT_ID_EPISODE_ONE", Social.reports.Select(r => r.Key));
		Assert.True(result.stroyLinePanel.activeSelf);
		Close(result);
		// The upgrade is lowered before replaying, so the replay must not grant it again.
		PreferenceManager.SetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.Health, 1);
		Show(true, 1, 10);
		Assert.Equal(1, PreferenceManager.GetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.Health));
	}

	[Fact]
	public void TheFirstLevelOfEpisodesTwoToFourOffersTheTrialJet()
	{
		// Level 1 of episode 2 shows the trial jet offer at a price of 50, using the same
		// player_02U1 sprite as the hangar.
		LevelCompleteScript result = Show(true, 2, 1);
		Assert.True(result.discountedPlaneOffer.activeSelf);
		Assert.Equal("50", result.discountedPlaneOffer.transform.Find("Price").GetComponent<TextMesh>().text);
		Assert.Equal("player_02U1", result.discountedPlaneOffer.transform.Find("Plane").GetComponent<tk2dSprite>().CurrentSprite.name);
	}

	[Fact]
	public void TheContinueOfferCountsDownOnRealTimeAndEscapeClosesItThenLeaves()
	{
		// The counter is bumped first, and the test then expects the level-fail button row.
		PreferenceManager.incrementLevelCompleteScreenCounter();
		LevelCompleteScript result = Show(false);
		Assert.True(result.ContinueDialog.activeSelf && result.FailText.activeSelf);
		Assert.True(result.transform.Find("ButtonsLevelFail").gameObject.activeSelf);
		Assert.Equal("Shield", result.CompleteDialog.transform.Find("Weapon").GetComponent<TextMesh>().text);
		// The game is paused while the screen is up, yet the timer reads "6" after 4 s, counting
		// down from 10. After 10.1 s in total the dialog closes.
		Run(4);
		Assert.Equal("6", result.TimerText.text);
		Run(6.1f);
		Assert.False(result.ContinueDialog.activeSelf);
		Close(result);

		result = Show(false);
		// The first Escape closes the continue dialog. The key is released for a step between two
		// separate presses, and the second press shows BGWait and loads UIMain about 2 s later.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Assert.False(result.ContinueDialog.activeSelf);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Step();
		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Assert.True(result.transform.Find("BGWait").gameObject.activeSelf);
		Run(2.1f);
		Assert.Equal("UIMain", Application.loadedLevelName);
	}

	[Fact]
	public void SurvivalShowsScoreBestScoreBossesAndPaysItsLevel()
	{
		// In survival, 5 kills score 50, plus BOSS_SCORE per boss. The asserted coin payout uses
		// 50 plus a single BOSS_SCORE, times ScoreToCoinsMod and 15. Cash is those coins times
		// CoinsToCashMod, truncated.
		Constant.isSurvival = true;
		Constant.BossKilledCount = 2;
		Constant.EnemyDeathCount = 5;
		LevelCompleteScript result = Show(false);
		int score = 50 + Constant.BOSS_SCORE * 2;
		Assert.Equal(score.ToString(), Label(result, "1-ScoreValue"));
		Assert.Equal(score, PreferenceManager.GetBestScore());
		Assert.Equal("2", Label(result, "4-BossKilledValue"));
		int coins = (int)Mathf.Ceil((50 + Constant.BOSS_SCORE) * result.ScoreToCoinsMod * 15);
		Assert.Equal(coins, PreferenceManager.GetCoins());
		Assert.Equal(((int)(coins * result.CoinsToCashMod)).ToString(), Label(result, "6-CashValue"));
		Assert.False(result.transform.Find("ButtonsRateUs").gameObject.activeSelf);
	}

	[Fact]
	public void EveryThirdScreenShowsTheRateUsRowWithWhatWasDoneGreyed()
	{
		// With rated-us already set, the rate button is disabled while Facebook stays enabled.
		// Skip swaps the rate-us row for the level-complete row. The next two screens lack the
		// row, and the fourth shows it again.
		PreferenceManager.SetHasRatedUs();
		LevelCompleteScript result = Show(true);
		Transform rateUs = result.transform.Find("ButtonsRateUs");
		Assert.True(rateUs.gameObject.activeSelf);
		Assert.False(result.transform.Find("ButtonsLevelComplete").gameObject.activeSelf);
		Assert.False(rateUs.Find("BtnRateUs").GetComponent<tk2dButton>().enabled);
		Assert.True(rateUs.Find("BtnFacebook").GetComponent<tk2dButton>().enabled);
		Click(result, "ButtonsRateUs/BtnSkip");
		Assert.True(result.transform.Find("ButtonsLevelComplete").gameObject.activeSelf && !rateUs.gameObject.activeSelf);
		Engine.Step();
		for (int i = 0; i < 2; i++)
		{
			Close(result);
			result = Show(true);
			Engine.Step();
			Assert.False(result.transform.Find("ButtonsRateUs").gameObject.activeSelf);
		}
		Close(result);
		Assert.True(Show(true).transform.Find("ButtonsRateUs").gameObject.activeSelf);
	}

	[Fact]
	public void RateUsAndTheFacebookLikePayOnceAndOpenTheirPages()
	{
		LevelCompleteScript result = Show(false);
		// Each reward is paid only once, but every press opens its page, so each address appears
		// twice.
		result.RateUsButtonPressed();
		result.RateUsButtonPressed();
		result.FaceBookLikeBtnPressed();
		result.FaceBookLikeBtnPressed();
		Assert.Equal(Constant.RATE_US_CASH_REWARD + Constant.FB_LIKE_CASH_REWARD, PreferenceManager.GetCash());
		Assert.Equal(new[] { Constant.APP_URL, Constant.APP_URL, "https://www.facebook.com/examplestudio", "https://www.facebook.com/examplestudio" }, Application.openedURLs);
	}

	/// <summary>
	/// Each row starts from level 10 of episode 2. It gives the button, the win flag, the wait
	/// before the scene loads, the expected scene and the CURRENT_LVL afterwards. For example,
	/// BtnMainMenu loads nothing by 1.9 s, loads UIMain by 2.2 s, and leaves the level at 10.
	/// </summary>
	[Theory]
	[InlineData("ButtonsLevelComplete/BtnNext", true, 0.1f, "SceneEpiSelect", 1)]
	[InlineData("ButtonsLevelComplete/BtnNextMission", true, 2.1f, "UIMain", 1)]
	[InlineData("ButtonsLevelComplete/BtnMainMenu", true, 2.1f, "UIMain", 10)]
	[InlineData("ButtonsLevelComplete/BtnStore", true, 2.1f, GameData.Scene.Arsenal, 10)]
	[InlineData("ButtonsLevelFail/BtnRetry", false, 1.1f, "IntermediateScene", 10)]
	public void EachButtonLeadsToItsScene(string button, bool won, float wait, string scene, int level)
	{
		LevelCompleteScript result = Show(won, 2, 10);
		Click(result, button);
		Run(wait - 0.2f);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.3f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(level, Constant.CURRENT_LVL);
	}

	[Fact]
	public void ARefusedContinueResumesTheCountdownAndAPaidOneBringsTheShipBack()
	{
		// After 3 s the timer reads 7. Pressing continue without payment resumes the countdown,
		// which reads "2" 5 s later with the dialog still open.
		LevelCompleteScript result = Show(false);
		Run(3);
		Click(result, "ContinueDialog/BtnContinue");
		Engine.Step();
		Assert.Equal("7", result.TimerText.text);
		Run(5);
		Assert.Equal("2", result.TimerText.text);
		Assert.True(result.ContinueDialog.activeSelf);

		// A paid continue destroys the screen, which Unity's equality reports as null. It also
		// clears the shown flag, unpauses the game and refills the damaged ship's health.
		StoreBilling.SetPaying(true);
		scene.health.damagePlayer(30);
		Click(result, "ContinueDialog/BtnContinue");
		Engine.Step();
		Assert.True(result == null);
		Assert.False(scene.control.isLevelCompleteFailShown || Constant.isPaused());
		Assert.Equal(scene.health.getMaxHealth(), scene.health.getCurrentHealth());

		result = Show(false);
		Click(result, "ContinueDialog/BtnClose");
		Assert.False(result.ContinueDialog.activeSelf);
	}

	[Fact]
	public void TheTutorialsEndJumpsToTheMainMenuAndIsNotPlayedAgain()
	{
		// With prefs wiped, level 1 starts the tutorial. A fatal 500 damage ends it, records it as
		// played, and loads UIMain after about 2 s.
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		scene = GameScene.Load(1);
		Engine.Step();
		Assert.True(Constant.IS_CURRENTLY_PLAYING_TUTORIAL);
		scene.health.damagePlayer(500);
		Assert.False(Constant.IS_CURRENTLY_PLAYING_TUTORIAL);
		Assert.True(PreferenceManager.getHasTutorialPlayed());
		Run(2.1f);
		Assert.Equal("UIMain", Application.loadedLevelName);
	}
}

/// <summary>
/// Checks what pauses the game and the main menu exit from the pause panel.
/// </summary>
public class PauseTests : GameTest
{
	GameScene scene;

	public PauseTests()
	{
		Program.Splash();
		// The level name is cleared after the splash so that later checks for "" mean no scene was
		// loaded.
		Application.loadedLevelName = "";
		scene = QuietLevel();
	}

	[Fact]
	public void ThePauseButtonTheBackKeyAndUpsightContentPauseTheGame()
	{
		scene.gui.transform.Find("BtnPause").GetComponent<tk2dButton>().Click();
		Assert.True(scene.pausePanel.activeSelf && Constant.isPaused());
		// While paused, the ship's height must not change over 1 s, to two decimal places.
		Vector3 ship = scene.ship.transform.position;
		Run(1);
		Assert.Equal(ship.y, scene.ship.transform.position.y, 2);
		scene.pausePanel.transform.Find("BtnResume").GetComponent<tk2dButton>().Click();
		Assert.False(scene.pausePanel.activeSelf || Constant.isPaused());

		Input.SetKey(KeyCode.Escape, true);
		Engine.Step();
		Assert.True(scene.pausePanel.activeSelf && Constant.isPaused());
		scene.pausePanel.GetComponent<PausePanelScript>().onResumePressed();
		// The content callback pauses the game again after a resume.
		scene.pause.onWillDisplayContent(1);
		Assert.True(Constant.isPaused());
		scene.pausePanel.GetComponent<PausePanelScript>().onResumePressed();

		// While the level complete screen is active, the pause click does nothing.
		Constant.IS_LEVEL_COMPLETE_SCREEN_ACTIVE = true;
		scene.pause.onPauseClicked();
		Assert.False(scene.pausePanel.activeSelf || Constant.isPaused());
	}

	[Fact]
	public void MainMenuShowsAnAdWaitsRestoresHealthAndLeaves()
	{
		// The recorded ad calls are cleared so that only the calls from this press are compared.
		GoogleMobileAds.Api.InterstitialAd.calls.Clear();
		scene.health.damagePlayer(40);
		scene.pause.onPauseClicked();
		scene.pausePanel.transform.Find("BtnMainMenu").GetComponent<tk2dButton>().Click();
		Assert.Equal(new[] { "Destroy YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", "LoadAd YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" }, GoogleMobileAds.Api.InterstitialAd.calls);
		Assert.True(scene.pausePanel.transform.Find("BGWait").gameObject.activeSelf);
		// Main menu restores full health and disables the ship's collider. The scene is still
		// unloaded at 1.9 s and is UIMain by 2.1 s.
		Assert.Equal(scene.health.getMaxHealth(), scene.health.getCurrentHealth());
		Assert.False(scene.ship.GetComponent<Collider>().enabled);
		Run(1.9f);
		Assert.Equal("", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("UIMain", Application.loadedLevelName);
	}
}
