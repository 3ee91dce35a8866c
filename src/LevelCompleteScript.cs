/*
 * Shows the end-of-level screen in one of three layouts: survival results, a failed level with a
 * timed continue offer, or a won level with stars and rewards. setValues stores the round's
 * results and calls loadContentView, which builds the layout and writes coins, cash, best score,
 * level and episode progress through PreferenceManager. Update runs the continue countdown and
 * handles the Escape key. onContinuePressed pauses the countdown until InAppHandler raises either
 * its ContinuePurchased or its PurchaseFailed event, subscribed in OnEnable. The navigation
 * buttons resume the game and load a scene through a delayed Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCompleteScript : MonoBehaviour {
		
        /// <summary>
        /// Divisor for the level-complete screen counter: the rate-us buttons replace the normal
        /// buttons when the counter is a multiple of 3, for example on the 3rd, 6th and 9th screen.
        /// </summary>
        public const int ShowRateUsScreenMod = 3;
        /// <summary>
        /// Seconds the continue dialog stays open before Update hides it.
        /// </summary>
        private const float MAX_TIMER_TIME = 10f;
	    public GameObject WinTextPanel, FailText, StarsPanel, CompleteDialog, ContinueDialog;
        public TextMesh TimerText;
	    /// <summary>
	    /// Absolute deadline in Time.realtimeSinceStartup seconds, so the countdown keeps running
	    /// when game time is paused or scaled.
	    /// </summary>
	    private float maxTimer;
		public bool isWon;
	    private bool isStarted;
		public int Score = 200, SScore = 200, BestScore = 200, Stars = 2, BossScore = 200, PlayerHealth = 2;
	    public float ScoreToCoinsMod = 0.015f, CoinsToCashMod = 0.170f;
		public GameObject FaceBookButton, FaceBookInviteButton, LeaderboardPanel;
		public GameObject[] LeaderboardPanelRecords;
		public GameObject stroyLinePanel;
		public GameObject discountedPlaneOffer;
        /// <summary>
        /// Seconds remaining, frozen while timerPaused is set and used by purchaseFailedEvent to
        /// restart the countdown from where it stopped.
        /// </summary>
        private float timeLeft;
        private bool timerPaused;



    // Use this for initialization
    void Start () {
        // Returning early for the tutorial leaves the screen counter unchanged and shows no
        // interstitial, so tutorial runs do not count toward the rate-us cycle.
        Debug.LogError(" Total Enemies in level ========= " + Constant.GroundEnemyCount);
        if (Constant.IS_CURRENTLY_PLAYING_TUTORIAL)
        {
            return;
        }
        PreferenceManager.incrementLevelCompleteScreenCounter();
        AdManager.ShowMopubInterstitial();
	}

    /// <summary>
    /// Fills all ten leaderboard rows with placeholder text and copies each row's sprite, hiding
    /// the template. With 10 records the scroller's minLimit becomes -130 * 7 = -910, which lets
    /// every row past the first three scroll into view.
    /// </summary>
    void testLeaderboardpanel() {

        FaceBookButton.SetActive(false);
        LeaderboardPanel.SetActive(true);
        int recordCount = 10;
        int l = 0;
        for (l = 0; l < recordCount; l++)
        {
            if (l < 10) {
                GameObject panel = LeaderboardPanelRecords[l];

                panel.SetActive(true);
                panel.transform.FindChild("Name").gameObject.GetComponent<TextMesh>().text = "Test";
                panel.transform.FindChild("Score").gameObject.GetComponent<TextMesh>().text = "1234";
                tk2dSprite a = panel.transform.FindChild("Sprite").gameObject.GetComponent<tk2dSprite>();
                GameObject x = (GameObject)Instantiate(a.gameObject);
                x.transform.parent = a.transform.parent;
                x.transform.position = a.transform.position;
                a.gameObject.SetActive(false);
            }
            else {
                break;
            }
        }

        if (recordCount > 3)
        {
            LeaderboardPanel.GetComponent<LeaderboardPanelScroller>().minLimit = -130 * (recordCount - 3);
        }
    }

    /// <summary>
    /// Entry point for results: the fields must be set before loadContentView runs, because every
    /// branch reads them.
    /// </summary>
    public void setValues(bool pIsWon, int pStars, int pScore, int pBossSCore, int pHealth) {
        isWon = pIsWon;
        Score = pScore;
        Stars = pStars;
        BossScore = pBossSCore;
        PlayerHealth = pHealth;
        loadContentView();
    }
    public void loadContentView() {
        // Survival always takes this branch, whatever isWon says, so it shows the continue
        // countdown as well as the results.
        if (Constant.isSurvival)
        {
            float coinsWon = 0;

            
            ContinueDialog.SetActive(true);
            isStarted = true;
            maxTimer = Time.realtimeSinceStartup + MAX_TIMER_TIME;


            // Rewards are paid only while the survival level is unmarked as complete. For example,
            // a score of 800 plus a boss score of 200 gives 1000 * (0.015 * 15) = 225 coins and
            // (int)(225 * 0.17) = 38 cash.
            if (PreferenceManager.GetLevelCompleteStatus(Constant.CURRENT_EP, Constant.CURRENT_LVL_SURVIVAL) == 0) { // not completed
                coinsWon = (Constant.getScore()+Constant.getBossScore()) * (ScoreToCoinsMod * 15);

                coinsWon = Mathf.Ceil(coinsWon);
                PreferenceManager.addCoins((int)coinsWon);
                PreferenceManager.addCash((int)(coinsWon * CoinsToCashMod));
            }

            // On the last level of episodes 1 to 4, the upgrade must run before
            // SaveEpisodeCompleted, because UpgradeAttributesOnEpisodeComplete skips episodes
            // already marked complete.
            if (Constant.CURRENT_LVL_SURVIVAL == Constant.LEVEL_PER_EPISODE && Constant.CURRENT_EP < 5)
            {
                UpgradeAttributesOnEpisodeComplete(Constant.CURRENT_EP);
                PreferenceManager.SaveEpisodeCompleted(Constant.CURRENT_EP);
                PreferenceManager.SaveEpisodeUnlocked(Constant.CURRENT_EP + 1);
                Constant.CURRENT_EP++;
            }

            // Total survival score is the field Score plus BossScore for each boss killed: 500 +
            // 200 * 2 = 900.
            SScore = Score + BossScore * Constant.BossKilledCount;
            WinTextPanel.transform.FindChild("1-ScoreValue").GetComponent<TextMesh>().text = SScore.ToString();
			BestScore = Constant.getBestScore();
			if(SScore > BestScore){
				BestScore = SScore;
				PreferenceManager.SaveBestScore(BestScore);
			}
			WinTextPanel.transform.FindChild("2-BestScoreValue").GetComponent<TextMesh>().text = BestScore.ToString();
			WinTextPanel.transform.FindChild("3-EnemyKilledValue").GetComponent<TextMesh>().text = Score.ToString();
            WinTextPanel.transform.FindChild("4-BossKilledValue").GetComponent<TextMesh>().text = Constant.BossKilledCount.ToString();
            WinTextPanel.transform.FindChild("5-CoinsValue").GetComponent<TextMesh>().text = coinsWon.ToString();
			WinTextPanel.transform.FindChild("6-CashValue").GetComponent<TextMesh>().text = ((int)(coinsWon * CoinsToCashMod)).ToString();
		}
		else if(!isWon){
			CompleteDialog.SetActive(true);
			CompleteDialog.GetComponent<LevelCompleteStoreScript> ().showWeaonToBuy(isWon);
			transform.FindChild("BGHeader").GetComponent<tk2dSprite>().spriteId = transform.FindChild("BGHeader").GetComponent<tk2dSprite>().GetSpriteIdByName( "Level-Failed");
			transform.FindChild("ButtonsLevelComplete").gameObject.SetActive(false);
			transform.FindChild("ButtonsLevelFail").gameObject.SetActive(true);
            ContinueDialog.SetActive(true);
            WinTextPanel.SetActive(false);
            FailText.SetActive(true);
            isStarted = true;
            maxTimer = Time.realtimeSinceStartup + MAX_TIMER_TIME;
		} else{
			CompleteDialog.SetActive(true);
			CompleteDialog.GetComponent<LevelCompleteStoreScript> ().showWeaonToBuy(isWon);
			float coinsWon = 0;
			 // Coins, cash, the story panel and the plane offer happen only the first time this
			 // level is completed. SaveLevelComplete below runs in every case, so replays still
			 // store the star count.
			 if (PreferenceManager.GetLevelCompleteStatus(Constant.CURRENT_EP, Constant.CURRENT_LVL) == 0)
            {      // not completed 
                if (Constant.CURRENT_LVL == Constant.LEVEL_PER_EPISODE)
                {
                    stroyLinePanel.SetActive(true);
                }
                // The discount offer appears only on level 1 of episodes 2 to 4, and only when a
                // test plane id other than None is set.
                if (Constant.CURRENT_LVL == 1 && Constant.CURRENT_EP > 1 && Constant.CURRENT_EP < 5 && PlaneSelectionButtonHandler.getTestPlaneId() != Constant.PlayerPlane.None)
                {
                    discountedPlaneOffer.SetActive(true);
                    discountedPlaneOffer.GetComponent<DiscountPanelScript>().showDetails(PlaneSelectionButtonHandler.getTestPlaneId());

                }

                coinsWon = Constant.getCoinsWon(Score, Constant.CURRENT_LVL, Constant.BossHealth);

                coinsWon = Mathf.Ceil(coinsWon);
                PreferenceManager.addCoins((int)coinsWon);
                // Cash comes from the already rounded coin amount, and the same getCashWon value
                // is shown in CashWonValue below.
                PreferenceManager.addCash((int)Constant.getCashWon(coinsWon));
            }
            PreferenceManager.SaveLevelComplete(Constant.CURRENT_EP, Constant.CURRENT_LVL, Stars);
			// Episodes 1 to 4 grant an upgrade, unlock the next episode, award an achievement and
			// advance CURRENT_EP. Episode 5 only awards its achievement and does not advance.
			if (Constant.CURRENT_LVL == Constant.LEVEL_PER_EPISODE && Constant.CURRENT_EP < 5) {

                UpgradeAttributesOnEpisodeComplete(Constant.CURRENT_EP);

				PreferenceManager.SaveEpisodeCompleted(Constant.CURRENT_EP);
				PreferenceManager.SaveEpisodeUnlocked (Constant.CURRENT_EP + 1);

                if (Constant.CURRENT_EP == 1)
                {
                    AchievementController.UnlockAchievement("ACHIEVEMENT_ID_EPISODE_ONE");
                }
                else if (Constant.CURRENT_EP == 2)
                {
                    AchievementController.UnlockAchievement("ACHIEVEMENT_ID_EPISODE_TWO");
                }
                else if (Constant.CURRENT_EP == 3)
                {
                    AchievementController.UnlockAchievement("ACHIEVEMENT_ID_EPISODE_THREE");
                }
                else if (Constant.CURRENT_EP == 4)
                {
                    AchievementController.UnlockAchievement("ACHIEVEMENT_ID_EPISODE_FOUR");
                }

				Constant.CURRENT_EP++;
			}
            else if (Constant.CURRENT_LVL == Constant.LEVEL_PER_EPISODE && Constant.CURRENT_EP == 5)
            {
                AchievementController.UnlockAchievement("ACHIEVEMENT_ID_EPISODE_FIVE");
            }
			// Turns the first Stars medals gold. With Stars = 2, Star1 and Star2 change. The
			// sprite id is looked up through child i's own sprite collection.
			for(int i=0; i<Stars;i++){
				StarsPanel.transform.FindChild("Star"+(i+1)).GetComponent<tk2dSprite>().spriteId = StarsPanel.transform.GetChild(i).GetComponent<tk2dSprite>().GetSpriteIdByName ("medal-gold");
			}
            

			WinTextPanel.transform.FindChild("BossScoreValue").GetComponent<TextMesh>().text = BossScore.ToString();
			WinTextPanel.transform.FindChild("HealthValue").GetComponent<TextMesh>().text = PlayerHealth.ToString();
			WinTextPanel.transform.FindChild("EnemyKilledValue").GetComponent<TextMesh>().text = Score.ToString();
            WinTextPanel.transform.FindChild("TotalValue").GetComponent<TextMesh>().text = coinsWon.ToString();
			WinTextPanel.transform.FindChild("CashWonValue").GetComponent<TextMesh>().text = ((int)Constant.getCashWon(coinsWon)).ToString();

		}


		// Survival never shows the rate-us buttons. Otherwise they replace the normal buttons on
		// every third screen, unless the player has already both rated and liked.
		if(!Constant.isSurvival && PreferenceManager.GetLevelCompleteScreenCounter() % ShowRateUsScreenMod == 0){
			if(!PreferenceManager.GetHasRatedUs() || !PreferenceManager.GetHasLikedFB()){
			transform.FindChild("ButtonsLevelFail").gameObject.SetActive(false);
            transform.FindChild("ButtonsLevelComplete").gameObject.SetActive(false);
            transform.FindChild("ButtonsRateUs").gameObject.SetActive(true);
			// Greys out and disables whichever of the two actions was already done, so only the
			// remaining reward can be claimed.
			if(PreferenceManager.GetHasRatedUs()){
				transform.FindChild("ButtonsRateUs").FindChild("BtnRateUs").GetComponent<tk2dSprite>().color = new Color(108 / 255f, 108 / 255f, 108 / 255f, 255f);
				transform.FindChild("ButtonsRateUs").FindChild("BtnRateUs").GetComponent<tk2dButton>().enabled = false;
			}
			if(PreferenceManager.GetHasLikedFB()){
				transform.FindChild("ButtonsRateUs").FindChild("BtnFacebook").GetComponent<tk2dSprite>().color = new Color(108 / 255f, 108 / 255f, 108 / 255f, 255f);
				transform.FindChild("ButtonsRateUs").FindChild("BtnFacebook").GetComponent<tk2dButton>().enabled = false;
			}
		   }
		}

    }

    /// <summary>
    /// The countdown runs only for a non-won screen whose timer was started and is not paused by a
    /// pending purchase.
    /// </summary>
    void Update() {
        if (!isWon && isStarted && !timerPaused)
        {
            // When the deadline passes the dialog is hidden and the rest of Update, including the
            // Escape check, is skipped for that frame.
            if (Time.realtimeSinceStartup >= maxTimer)
            {
                ContinueDialog.SetActive(false);
                return;
            }
            else
            {
                if (!timerPaused)
                {
                    timeLeft = maxTimer - Time.realtimeSinceStartup;
                }
                // Shows whole seconds: 4.6 seconds left displays as "5".
                TimerText.text = Mathf.Round(timeLeft) + string.Empty;
            }
           
        }

        // Escape first closes an open continue dialog, and only a second press leaves to the main
        // menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ContinueDialog.activeSelf)
            {
                ContinueDialog.SetActive(false);
            }
            else
            {
                onMainMenuPressed();
            }
        }
     
    }

    /// <summary>
    /// Advances to the next level, wrapping to level 1 after the last level of an episode, then
    /// opens episode selection.
    /// </summary>
    public void onNextPressed(){
		Constant.CURRENT_LVL++;
		if(Constant.CURRENT_LVL > Constant.LEVEL_PER_EPISODE){
			Constant.CURRENT_LVL =1;
		}
		Application.LoadLevel("SceneEpiSelect");
	}
	
	public void onLoginPressed(){
	}
	
	public void onInvitePressed(){
	}


	private void HandleScoreSubmitted()
	{
    }
	
	/// <summary>
	/// Adopts a loaded best score only when it beats the one shown, then saves it and refreshes the
	/// label.
	/// </summary>
	private void HandleBestScoreLoaded(int loadedScore)
	{
		if(loadedScore > BestScore){
			BestScore = loadedScore;
			PreferenceManager.SaveBestScore(BestScore);
               	WinTextPanel.transform.FindChild("2-BestScoreValue").GetComponent<TextMesh>().text = BestScore.ToString();
		}
	}

	/// <summary>
	/// Restarts survival from level 1 with cleared enemy and boss counters. The collider is
	/// disabled and the wait overlay shown before the scene loads one second later.
	/// </summary>
	public void onRetryPressed(){
        AdManager.ShowAdmonInterstitial();
        transform.FindChild("BGWait").gameObject.SetActive(true);
        transform.parent.gameObject.GetComponent<PlayerControlScript>().disableCollider();
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
        Constant.CURRENT_LVL_SURVIVAL = 1;
        Constant.EnemyDeathCount = 0;
        Constant.BossHealth = 0;
        Debug.LogError(" ___________  " + Constant.CURRENT_EP);
        Constant.resumeGame();
        Invoke("LoadEpisode", 1.0f);
    }

    IEnumerator delayedLoad()
    {
        yield return new WaitForSeconds(1);
        LoadEpisode();
    }

    public void LoadEpisode()
    {
        Application.LoadLevel("IntermediateScene");
    }
    
    /// <summary>
    /// Same level wrap as onNextPressed, but it returns to the main scene on the upgrades view with
    /// levels shown, after a 2-second delay.
    /// </summary>
    public void onNextMissionPressed(){


        AdManager.ShowAdmonInterstitial();
        Constant.CURRENT_LVL ++;
		if(Constant.CURRENT_LVL > Constant.LEVEL_PER_EPISODE){
			Constant.CURRENT_LVL =1;
		}
        transform.FindChild("BGWait").gameObject.SetActive(true);
     
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
        Constant.resumeGame();
        Constant.ShowLevelsOnMain = true;
        Constant.selectedView = Constant.CurrentView.UPGRADES;
	    Invoke("loadLevel", 2.0f);
	}

	/// <summary>
	/// Shows the wait overlay, revives the player and resumes the game before the main scene loads
	/// 2 seconds later.
	/// </summary>
	public void onMainMenuPressed(){
        AdManager.ShowAdmonInterstitial();

		transform.FindChild("BGWait").gameObject.SetActive(true);
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
        Constant.resumeGame();
		Invoke("loadLevel", 2.0f);
	}
    /// <summary>
    /// Sets showWeaponMenuInArsenal before loading the Arsenal scene 2 seconds later.
    /// </summary>
    public void onStorePressed()
    {
        Constant.showWeaponMenuInArsenal = true;
        transform.FindChild("BGWait").gameObject.SetActive(true);
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
        Constant.resumeGame();
        Invoke("loadLevelArsenal", 2.0f);
    }
    /// <summary>
    /// Unlike onMainMenuPressed, this path shows no interstitial and does not revive the player.
    /// </summary>
    public void onMainMenuPressedTutorialJump()
    {

        transform.FindChild("BGWait").gameObject.SetActive(true);
        Constant.resumeGame();
        Invoke("loadLevel", 2.0f);
    }
    private void loadLevelArsenal()
    {
        Application.LoadLevel(GameData.Scene.Arsenal);
    }
    private void loadLevel(){
		Application.LoadLevel("UIMain");
	}

    public void relifeUnit() {
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
    }

    /// <summary>
    /// The cash reward is granted only once, guarded by the stored flag, while the page opens on
    /// every press.
    /// </summary>
    public void FaceBookLikeBtnPressed()
    {
        if (!PreferenceManager.GetHasLikedFB())
        {
            PreferenceManager.addCash(Constant.FB_LIKE_CASH_REWARD);
            PreferenceManager.SetHasLikedFB(); 
        }
        Application.OpenURL("https://www.facebook.com/examplestudio");
            
    }
	
	/// <summary>
	/// The cash reward is granted once, as in FaceBookLikeBtnPressed, then the app page opens on
	/// every press.
	/// </summary>
	public void RateUsButtonPressed()
	{
        if (!PreferenceManager.GetHasRatedUs())
        {
            PreferenceManager.addCash(Constant.RATE_US_CASH_REWARD);
            PreferenceManager.SetHasRatedUs();
        }
        Application.OpenURL(Constant.APP_URL);
	}
	
	/// <summary>
	/// Restores whichever button set matches the outcome in isWon.
	/// </summary>
	public void SkipRateUsBtnPressed()
	{
		transform.FindChild("ButtonsRateUs").gameObject.SetActive(false);
		if(!isWon){
			transform.FindChild("ButtonsLevelFail").gameObject.SetActive(true);
		}else{
			transform.FindChild("ButtonsLevelComplete").gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Freezes timeLeft so the countdown cannot expire while the purchase is pending. The purchase
    /// events below resume or end the pause.
    /// </summary>
    public void onContinuePressed()
    {
        timerPaused = true;
        InAppHandler.Purchase_Continue();
    }

    /// <summary>
    /// Handles InAppHandler.ContinuePurchased: hides the dialog, revives the player, resumes play,
    /// calls Recycle on this component and clears the parent's isLevelCompleteFailShown flag.
    /// </summary>
    void continuePurchased() {
        // if clicked on continue in the box then bring back alive 
        ContinueDialog.SetActive(false);
        timerPaused = false;
        transform.parent.gameObject.GetComponent<PlayerControlScript>().Relife();
        Constant.resumeGame();
        this.Recycle();
        print("Continue purchased");
        transform.parent.GetComponent<PlayerControlScript>().isLevelCompleteFailShown = false;
     }

    public void OnCloseButtonPressed()
    {
        ContinueDialog.SetActive(false);
    }

    /// <summary>
    /// Grants upgrade level 3 on the selected plane only if the episode is not yet marked complete.
    /// Episodes 1 to 4 each map to one upgrade, and any other number changes nothing.
    /// </summary>
    public void UpgradeAttributesOnEpisodeComplete(int epNumber) {
        if (!PreferenceManager.getEpisodeCompleted(epNumber))
        {
            switch (epNumber) { 
                    case 1:PreferenceManager.SetUpgradeBought(PreferenceManager.getSelectedPlane(),Constant.Upgrades.Health,3);break;
                    case 2:PreferenceManager.SetUpgradeBought(PreferenceManager.getSelectedPlane(),Constant.Upgrades.Regeneration,3);break;
                    case 3:PreferenceManager.SetUpgradeBought(PreferenceManager.getSelectedPlane(),Constant.Upgrades.FireSpeed,3);break;
                    case 4:PreferenceManager.SetUpgradeBought(PreferenceManager.getSelectedPlane(),Constant.Upgrades.Regeneration,3);break;
			}
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the purchase callbacks and the
    /// active-screen flag tied to this screen's enabled state.
    /// </summary>
    void OnEnable()
    {
        InAppHandler.ContinuePurchased += continuePurchased;
        InAppHandler.PurchaseFailed += purchaseFailedEvent;
        Constant.IS_LEVEL_COMPLETE_SCREEN_ACTIVE = true;
    }

    void OnDisable()
    {
        InAppHandler.ContinuePurchased -= continuePurchased;
        InAppHandler.PurchaseFailed -= purchaseFailedEvent;
        Constant.IS_LEVEL_COMPLETE_SCREEN_ACTIVE = false;
    }

    void newHighScore() {
        Constant.getSoundManager().playSound(Constant.Sounds.NEWHIGHSCORE);
    }

    /// <summary>
    /// Restarts the countdown from the frozen remaining time: with 6.3 seconds left when paused,
    /// the new deadline is now plus 6.3.
    /// </summary>
    void purchaseFailedEvent(string error)
    {
        maxTimer = Time.realtimeSinceStartup + timeLeft ;
        timerPaused = false;
    }

    #region Facebook Callback

    void LoginSuccess() {
        Debug.Log(" *** GameFacebook >> LoginSuccess *** ");
    }

    void LeaderBoardDataLoaded(List<Texture2D> pics, List<string> names, List<double> scores)
    {
       
    }
    #endregion



}//class
