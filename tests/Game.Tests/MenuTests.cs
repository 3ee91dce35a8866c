/*
 * Tests for the daily gift panel, the hangar screen where the player picks a jet, and a set of
 * game-wide rules. Each class derives from GameTest, builds its objects with the Build helpers and
 * drives them through direct calls, SendMessage or Engine steps. DailyGiftTests fakes the last
 * login by writing a timestamp to PlayerPrefs before each GetDailyGift call. HangarTests rebuilds
 * the hangar per test in Open and reads back saved selections and unlocks through
 * PreferenceManager. RuleTests checks saved defaults, upgrade effects, star thresholds, pausing
 * and the layout of every level file.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the seven-day streak payouts, same-day and missed-day logins, and the exit panel.
/// </summary>
public class DailyGiftTests : GameTest
{
	readonly DailyGiftManager gift;
	readonly GameObject loadPanel, exitPanel;

	public DailyGiftTests()
	{
		// The root starts inactive so the tests can see that GetDailyGift and showDailyGiftOnExit
		// switch it on.
		GameObject go = Build.Obj("DailyGift", active: false);
		exitPanel = Build.Obj("Exit", go);
		loadPanel = Build.Obj("Load", go);
		// The test reads these children back by name through Text and transform.Find, so the names
		// must stay in step with those lookups.
		Build.Text(loadPanel, "DayText");
		Build.Text(loadPanel, "GiftCount");
		Build.Sprite(Build.Obj("GiftSprite", loadPanel), "coin");
		gift = Build.Add<DailyGiftManager>(go, g => { g.DailyGiftExitPanel = exitPanel; g.DailyGiftLoadPanel = loadPanel; });
	}

	/// <summary>
	/// Writes a round-trip ("o") invariant-culture timestamp under LastLoginDate. For example, 1
	/// makes the next call look like a login on the following day, and 2 makes it look like a
	/// skipped day.
	/// </summary>
	static void LastLogin(int daysAgo)
	{
		PlayerPrefs.SetString("LastLoginDate", DateTime.Now.AddDays(-daysAgo).ToString("o", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Returns the TextMesh text of the named child of the load panel.
	/// </summary>
	string Text(string name) { return loadPanel.transform.Find(name).GetComponent<TextMesh>().text; }

	[Fact]
	public void ConsecutiveDaysPayTheStreakAndShowThePanel()
	{
		// With no saved date, the first call gives no gift and leaves the panel hidden, but it
		// still stores today as the last login.
		gift.GetDailyGift();
		Assert.Equal(Constant.DAILY_GIFT.NONE, gift.todayGift);
		Assert.False(gift.gameObject.activeSelf);
		Assert.Equal(DateTime.Now.Date, PreferenceManager.getLastLoginDate().Date);

		// These are inclusive payout ranges for days 1 to 6, indexed by day minus 1. Days 3 and 5
		// (8–11 and 14–16) are cash, and the rest are coins. Day 7 has no entry because it pays an
		// item.
		int[] low = { 80, 100, 8, 140, 14, 200 }, high = { 99, 119, 11, 159, 16, 219 };
		for (int day = 1; day <= 7; day++)
		{
			int coins = PreferenceManager.GetCoins(), cash = PreferenceManager.GetCash();
			// The date is rewound before every call so each iteration reads as a login exactly one
			// day after the previous one.
			LastLogin(1);
			gift.GetDailyGift();
			Assert.Equal("On Day " + day, Text("DayText"));
			Assert.True(gift.gameObject.activeSelf && loadPanel.activeSelf && !exitPanel.activeSelf);
			if (day == 7)
			{
				// A bomb count plus shield inventory of 1 shows that exactly one of the two items
				// was given. The sprite must match whichever one todayGift reports.
				Assert.Equal(1, PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb) + Constant.SHEILD_INVETORY_COUNT);
				string sprite = gift.todayGift == Constant.DAILY_GIFT.BOMB ? "Bomb" : "Shield";
				Assert.Equal(sprite, loadPanel.transform.Find("GiftSprite").GetComponent<tk2dSprite>().CurrentSprite.name);
				continue;
			}
			bool isCash = day == 3 || day == 5;
			// The payout is the change in cash or coins measured against the snapshot taken at the
			// top of this iteration.
			int won = isCash ? PreferenceManager.GetCash() - cash : PreferenceManager.GetCoins() - coins;
			Assert.InRange(won, low[day - 1], high[day - 1]);
			// Cash is shown with a "$" prefix and coins as a bare number. For example, 9 cash
			// shows "$9".
			Assert.Equal(isCash ? "$" + won : won.ToString(), Text("GiftCount"));
			Assert.Equal(isCash ? "cash-icon" : "icon-coins", loadPanel.transform.Find("GiftSprite").GetComponent<tk2dSprite>().CurrentSprite.name);
		}
	}

	[Fact]
	public void ASecondLoginTheSameDayPaysNothingAndAMissedDayRestartsTheStreak()
	{
		// A one-day gap makes this call pay day 1 of the streak.
		LastLogin(1);
		gift.GetDailyGift();
		int coins = PreferenceManager.GetCoins();
		// todayGift is cleared before the second call on the same day. That call must then add no
		// coins and leave the day count at 1.
		gift.todayGift = Constant.DAILY_GIFT.NONE;
		gift.GetDailyGift();
		Assert.Equal(coins, PreferenceManager.GetCoins());
		Assert.Equal(1, PreferenceManager.getDayCount());

		// A two-day gap breaks the streak. The count drops to 0 and no coins are paid.
		LastLogin(2);
		gift.GetDailyGift();
		Assert.Equal(0, PreferenceManager.getDayCount());
		Assert.Equal(coins, PreferenceManager.GetCoins());
	}

	[Fact]
	public void TheExitPanelShowsAndClosePutsItAway()
	{
		// The exit path shows only the exit child. Closing hides the whole root.
		gift.showDailyGiftOnExit();
		Assert.True(gift.gameObject.activeSelf && exitPanel.activeSelf && !loadPanel.activeSelf);
		gift.OnCloseButtonPressed();
		Assert.False(gift.gameObject.activeSelf);
	}
}

/// <summary>
/// Checks the trial jet, the fallback from a locked jet, selection, price display, purchase and the
/// saved secondary weapon.
/// </summary>
public class HangarTests : GameTest
{
	PlaneSelectionHandler hangar;
	GameObject cameraObject, unlockUI, inAppScreen, disableUpgrades, trialPopUp, attributes;
	/// <summary>
	/// Holds one button handler per jet, indexed by the PlayerPlane value.
	/// </summary>
	PlaneSelectionButtonHandler[] jets = new PlaneSelectionButtonHandler[4];

	/// <summary>
	/// Builds the whole hangar for the given episode inside a BeginScene/EndScene pair. It then
	/// runs half a second of game time before the test looks at it.
	/// </summary>
	void Open(int episode = 1)
	{
		Constant.CURRENT_EP = episode;
		Engine.BeginScene();
		GameObject ui = Build.Obj("HangarUI");
		cameraObject = Build.Obj("Camera", ui);
		unlockUI = Build.Obj("Unlock", ui, active: false);
		inAppScreen = Build.Obj("InApp", ui, active: false);
		disableUpgrades = Build.Obj("NoUpgrades", ui, active: false);
		trialPopUp = Build.Obj("TrialPopUp", ui, active: false);
		attributes = Build.Obj("Attributes", ui, active: false);
		// The Health row writes its level into HealthLevel, which a test reads back as "2".
		Build.Add<UpgradeAttributeNewFlow>(Build.Obj("Health", attributes), a => { a.attribute = Constant.Upgrades.Health; a.levelText = Build.Text(attributes, "HealthLevel"); });
		GameObject plane = Build.Obj("Plane", ui);
		// HangarCannon looks this child up by the exact name "Canon".
		Build.Add<Cannon>(Build.Obj("Canon", plane));
		hangar = Build.Add<PlaneSelectionHandler>(Build.Obj("Hangar", ui), h => {
			h.camera = cameraObject; h.plane = Build.Sprite(plane, "player"); h.plane2 = Build.Sprite(Build.Obj("Plane2", ui), "player");
			// inAppScreenLocalPostion (10, 20, 0) is where the purchase test expects the store
			// screen to rest after sliding in.
			h.price = Build.Text(ui, "Price"); h.unlockUI = unlockUI; h.inAppScreen = inAppScreen; h.inAppScreenLocalPostion = new Vector3(10, 20, 0);
			h.disableUpgrades = disableUpgrades; h.trialJetPopUp = trialPopUp; h.buttons = new tk2dSprite[4];
		});
		for (int i = 0; i < 4; i++)
		{
			GameObject button = Build.Obj("Jet" + i, ui);
			hangar.buttons[i] = Build.Sprite(button, "button");
			// A for loop shares one i across iterations, so this initializer must run inside
			// Build.Add for each button to get its own index and plane id.
			jets[i] = Build.Add<PlaneSelectionButtonHandler>(button, b => { b.bg = hangar.buttons[i]; b.handler = hangar; b.planeId = (Constant.PlayerPlane)i; b.AttributeUI = attributes; b.nextButton = Build.Obj("Next", ui); });
		}
		Engine.EndScene();
		Run(0.5f);
	}

	/// <summary>
	/// Finds the Cannon on the hangar's displayed plane, so its bullet pattern follows the selected
	/// jet.
	/// </summary>
	Cannon HangarCannon { get { return hangar.plane.transform.Find("Canon").GetComponent<Cannon>(); } }

	[Fact]
	public void LevelOneOfEpisodesTwoToFourOffersATrialJetWithItsPopUp()
	{
		// In episode 2, with level 1 unfinished, opening the hangar selects the trial Plane2. It
		// also shows the pop-up, sets the sprite and the circular bullet pattern, and marks button
		// 1 green.
		Open(2);
		Assert.Equal(Constant.PlayerPlane.Plane2, PreferenceManager.getSelectedPlane());
		Assert.True(trialPopUp.activeSelf);
		Assert.Equal("player_02U1", hangar.plane.CurrentSprite.name);
		Assert.Equal(Constant.Bullet_Pattern.CIRCULAR, HangarCannon.mBulletPattern);
		Assert.Equal(Color.green, jets[1].bg.color);

		// getTestPlaneId moves on to Plane3 once Plane2 is owned. It becomes None once level 1 of
		// episode 2 is saved as complete.
		PreferenceManager.setPlaneUnlockStatus(Constant.PlayerPlane.Plane2);
		Assert.Equal(Constant.PlayerPlane.Plane3, PlaneSelectionButtonHandler.getTestPlaneId());
		PreferenceManager.SaveLevelComplete(2, 1, 3);
		Assert.Equal(Constant.PlayerPlane.None, PlaneSelectionButtonHandler.getTestPlaneId());
	}

	[Fact]
	public void ALockedJetFallsBackToTheFirst()
	{
		// A saved selection of the locked Plane4 falls back to Plane1. Episode 1 offers no trial,
		// so no pop-up appears.
		PreferenceManager.setSelectedPlane(Constant.PlayerPlane.Plane4);
		Open(1);
		Assert.Equal(Constant.PlayerPlane.Plane1, PreferenceManager.getSelectedPlane());
		Assert.False(trialPopUp.activeSelf);
		Assert.Equal(Constant.Bullet_Pattern.STRAIGHT, HangarCannon.mBulletPattern);
	}

	[Fact]
	public void AnOwnedJetIsSelectedALockedOneOpensItsPriceAndTheTrialJetHasNoUpgrades()
	{
		Open(3);
		// The upgrade is set before the press so that the attribute panel shows level "2".
		PreferenceManager.SetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.Health, 2);
		jets[0].SendMessage("onButtonPressed");
		Assert.Equal(Constant.PlayerPlane.Plane1, PreferenceManager.getSelectedPlane());
		Assert.True(attributes.activeSelf && !unlockUI.activeSelf && !disableUpgrades.activeSelf);
		Assert.Equal("2", attributes.transform.Find("HealthLevel").GetComponent<TextMesh>().text);
		// Buttons other than the selected one stay white.
		Assert.Equal(Color.white, jets[2].bg.color);

		// A locked jet opens the unlock UI with its price of 150 and leaves the selection
		// unchanged.
		jets[3].SendMessage("onButtonPressed");
		Assert.True(unlockUI.activeSelf && !attributes.activeSelf);
		Assert.Equal("150", hangar.price.text);
		Assert.Equal(Constant.PlayerPlane.Plane1, PreferenceManager.getSelectedPlane());

		// Plane3 is the trial jet in episode 3. It becomes selected without being bought, and
		// upgrades are disabled for it.
		jets[2].SendMessage("onButtonPressed");
		Assert.Equal(Constant.PlayerPlane.Plane3, PreferenceManager.getSelectedPlane());
		Assert.True(disableUpgrades.activeSelf);
	}

	[Fact]
	public void EnoughCashBuysTheJetAndTooLittleSlidesInTheStore()
	{
		Open(1);
		jets[1].SendMessage("onButtonPressed");
		// With 50 cash the purchase is refused and the store slides in. With 60 cash it goes
		// through and leaves 10.
		PreferenceManager.addCash(50);
		hangar.SendMessage("PlanePurchaseClicked");
		Assert.False(PreferenceManager.getPlaneUnlockStatus(Constant.PlayerPlane.Plane2));
		// The camera is hidden while the store screen is up. After 0.6 s the screen sits at the
		// configured local position.
		Assert.True(inAppScreen.activeSelf && !cameraObject.activeSelf);
		Run(0.6f);
		Assert.Equal(new Vector3(10, 20, 0), inAppScreen.transform.localPosition);

		PreferenceManager.addCash(10);
		hangar.SendMessage("PlanePurchaseClicked");
		Assert.True(PreferenceManager.getPlaneUnlockStatus(Constant.PlayerPlane.Plane2));
		Assert.Equal(10, PreferenceManager.GetCash());
		Assert.Equal(Constant.PlayerPlane.Plane2, PreferenceManager.getSelectedPlane());
		// The test expects this error line in the log, because no object here receives updateCash.
		Assert.Contains("ERROR: SendMessage updateCash has no receiver!", log);
	}

	[Fact]
	public void TheChosenSecondaryWeaponIsSavedAndShownNextTime()
	{
		// This test builds its own objects instead of calling Open.
		SecondarySelectionHandler weapons = Build.Add<SecondarySelectionHandler>(Build.Obj("Weapons"));
		PlaneSelectionButtonHandler bomb = Build.Add<PlaneSelectionButtonHandler>(Build.Obj("BombButton"), b => { b.bg = Build.Sprite(b.gameObject, "Bomb"); b.handlerSecondary = weapons; b.secondaryType = Constant.Player_Secondary_Weapon_Type.Bomb; });
		weapons.buttons = new[] { bomb.bg };
		Engine.Step();
		Assert.Equal(Color.white, bomb.bg.color);
		bomb.SendMessage("onButtonPressedSecondary");
		Assert.Equal((int)Constant.Player_Secondary_Weapon_Type.Bomb, PreferenceManager.GetSelectedWeapon());

		// The engine and the statics are reset, but the saved weapon choice must survive. The new
		// button has no handlerSecondary, yet it must still turn green and restore
		// Constant.secondaryWeaponType.
		Engine.Reset();
		ResetStatics();
		PlaneSelectionButtonHandler again = Build.Add<PlaneSelectionButtonHandler>(Build.Obj("BombButton"), b => { b.bg = Build.Sprite(b.gameObject, "Bomb"); b.secondaryType = Constant.Player_Secondary_Weapon_Type.Bomb; });
		Engine.Step();
		Assert.Equal(Color.green, again.bg.color);
		Assert.Equal(Constant.Player_Secondary_Weapon_Type.Bomb, Constant.secondaryWeaponType);
	}
}

/// <summary>
/// Checks rules that do not need a scene: saved defaults, upgrades, name aliases, stars, pausing
/// and data files.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ANewPlayerFliesTheFirstJetWithNothingSavedAndHasNotPlayedTheTutorial()
	{
		Assert.Equal(Constant.PlayerPlane.Plane1, PreferenceManager.getSelectedPlane());
		Assert.True(PreferenceManager.getPlaneUnlockStatus(Constant.PlayerPlane.Plane1));
		Assert.False(PreferenceManager.getPlaneUnlockStatus(Constant.PlayerPlane.Plane2));
		// The None plane never counts as unlocked.
		Assert.False(PreferenceManager.getPlaneUnlockStatus(Constant.PlayerPlane.None));
		// Coins, cash and the star count of episode 1 level 1 are checked together through their
		// sum.
		Assert.Equal(0, PreferenceManager.GetCoins() + PreferenceManager.GetCash() + PreferenceManager.GetLevelCompleteStatus(1, 1));
		Assert.False(PreferenceManager.getHasTutorialPlayed());
		// A player who has never logged in reads back DateTime.MinValue.
		Assert.Equal(DateTime.MinValue, PreferenceManager.getLastLoginDate());
	}

	[Fact]
	public void UpgradesOfTheSelectedJetRaiseItsAttributes()
	{
		// These baselines are taken while Plane1 is selected. A fire-speed upgrade must lower the
		// rate-of-fire value.
		float health = PreferenceManager.getUpgradedHealth(), rate = PreferenceManager.getUpgradedRateOfFire();
		PreferenceManager.SetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.Health, 3);
		PreferenceManager.SetUpgradeBought(Constant.PlayerPlane.Plane1, Constant.Upgrades.FireSpeed, 3);
		// Plane2's attack upgrade only shows after Plane2 is selected. Health then returns to the
		// baseline because Plane2 has no health upgrade.
		PreferenceManager.SetUpgradeBought(Constant.PlayerPlane.Plane2, Constant.Upgrades.Attack, 3);
		Assert.True(PreferenceManager.getUpgradedHealth() > health);
		Assert.True(PreferenceManager.getUpgradedRateOfFire() < rate);
		float attack = PreferenceManager.getUpgradedAttack();
		PreferenceManager.setSelectedPlane(Constant.PlayerPlane.Plane2);
		Assert.True(PreferenceManager.getUpgradedAttack() > attack);
		Assert.Equal(health, PreferenceManager.getUpgradedHealth());
	}

	[Fact]
	public void TheNamesJoinedAsOneAreOneValue()
	{
		// The PICK_UP names compare equal, so they share one value.
		Assert.Equal(Constant.PICK_UP.Bullet_Count, Constant.PICK_UP.BULLET);
		Assert.Equal(Constant.PICK_UP.Bullet_Count, Constant.PICK_UP.SINGLE);
		Constant.IS_CURRENTLY_PLAYING_TUTORIAL = true;
		Assert.True(Constant.IS_TUTORIAL_ACTIVE);
		// Shield purchases add up (2 + 1 = 3) into SHEILD_INVETORY_COUNT. Decrementing that count
		// lowers the saved shield count to 2.
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Shield, 2);
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Shield, 1);
		Assert.Equal(3, Constant.SHEILD_INVETORY_COUNT);
		Constant.SHEILD_INVETORY_COUNT--;
		Assert.Equal(2, PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Shield));
	}

	[Fact]
	public void StarsFollowTheShareOfSpawnedEnemiesKilled()
	{
		// With 10 ground enemies, 8 kills give 3 stars, 5 give 2 and 4 give 1.
		Constant.GroundEnemyCount = 10;
		Constant.EnemyDeathCount = 8;
		Assert.Equal(3, Constant.getStars());
		Constant.EnemyDeathCount = 5;
		Assert.Equal(2, Constant.getStars());
		Constant.EnemyDeathCount = 4;
		Assert.Equal(1, Constant.getStars());
	}

	[Fact]
	public void PausingStopsGameTimeAndResumingRestoresIt()
	{
		// Pausing sets Time.timeScale to 0, and resuming sets it back to 1.
		Constant.pauseGame();
		Assert.True(Constant.isPaused());
		Assert.Equal(0, Time.timeScale);
		Constant.resumeGame();
		Assert.False(Constant.isPaused());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheBulletTableIsReadFromItsJson()
	{
		// The bullets JSON parses into three entries. Entry 1 is named Fire1 and carries the id
		// from getBulletSpriteId.
		var table = Constant.parseJsonToBulletsData(Constant.bullets);
		Assert.Equal(3, table.Count);
		Assert.Equal("Fire1", table[1].name);
		Assert.Equal(Constant.getBulletSpriteId(Constant.BulletSprite.Fire1), table[1].id);
	}

	[Fact]
	public void EveryLevelFileHasAFewWavesOfNonBonusAirEnemies()
	{
		// Episodes 1–5 and levels 0–10 give 55 resources named like "E2L7", each loaded as a
		// TextAsset.
		for (int episode = 1; episode <= 5; episode++)
			for (int level = 0; level <= 10; level++)
			{
				TextAsset file = (TextAsset)Resources.Load("E" + episode + "L" + level, typeof(TextAsset));
				// Episode 4 starts its boss on the line before the last, so only its tables end with a newline.
				Assert.Equal(episode == 4, file.text.EndsWith("\n"));
				// The trailing newline is trimmed before splitting so that episode 4's final
				// newline does not add an empty wave.
				string[] waves = file.text.TrimEnd('\n').Split('\n');
				Assert.InRange(waves.Length, 2, 7);
				foreach (string wave in waves)
				{
					// Each wave holds one to four tab-separated entries.
					Assert.InRange(wave.Split('\t').Length, 1, 4);
					// Each entry is 1, 3 or 4, a colon, then in parentheses a digit, one of C, L
					// or R, "->" and an uppercase name, optionally followed by a tab.
					Assert.Matches(@"^([134]:\(\d[CLR]->[A-Z]+\)\t?)+$", wave);
				}
			}
	}
}
