/*
 * Grants a daily login reward on a seven-day cycle and shows it in a popup. GetDailyGift compares
 * today's calendar date with the stored last login. Exactly one day later advances the stored day
 * count and grants that day's coins, cash, bomb or shield; a longer gap resets the count, and the
 * same day or no stored date grants nothing. It then stores today's date and calls showGift, which
 * fills the load panel and activates this object only when a gift was chosen.
 */
using UnityEngine;
using System;

public class DailyGiftManager : MonoBehaviour
{
    public int giftCount;
    /// <summary>
    /// Stays NONE unless a day's case assigns it; showGift reads NONE as no popup.
    /// </summary>
    public Constant.DAILY_GIFT todayGift = Constant.DAILY_GIFT.NONE;

    public GameObject DailyGiftExitPanel;
    public GameObject DailyGiftLoadPanel;

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void GetDailyGift()
    {
        DateTime lastLogin = PreferenceManager.getLastLoginDate();
        // Set on every call, including the same-day and missed-day paths that grant nothing.
        Constant.isGiftReceived = true;
        // MinValue is taken to mean no stored login, so a first launch only records the date.
        if (lastLogin != DateTime.MinValue)
        {
            // Only the date parts are subtracted, so a last login at 23:50 yesterday and a call at
            // 00:05 today give 1.
            int daysSinceLastLogin = (DateTime.Now.Date - lastLogin.Date).Days;
            // A result of 0 (same day) or below matches neither branch, so there is no gift and
            // the count is kept.
            if (daysSinceLastLogin == 1)
            {
                PreferenceManager.setDayCount();
                // Unity's integer Random.Range excludes its upper bound, so day 1 gives 80 to 99
                // coins and day 3 gives 8 to 11 cash.
                switch (PreferenceManager.getDayCount())
                {
                    case 1:
                        giftCount = UnityEngine.Random.Range(80, 100);
                        todayGift = Constant.DAILY_GIFT.COIN;
                        PreferenceManager.addCoins(giftCount);
                        break;
                    case 2:
                        giftCount = UnityEngine.Random.Range(100, 120);
                        todayGift = Constant.DAILY_GIFT.COIN;
                        PreferenceManager.addCoins(giftCount);
                        break;
                    case 3:
                        giftCount = UnityEngine.Random.Range(8, 12);
                        todayGift = Constant.DAILY_GIFT.CASH;
                        PreferenceManager.addCash(giftCount);
                        break;
                    case 4:
                        giftCount = UnityEngine.Random.Range(140, 160); 
                        todayGift = Constant.DAILY_GIFT.COIN;
                        PreferenceManager.addCoins(giftCount);
                        break;
                    case 5:
                        giftCount = UnityEngine.Random.Range(14, 17);
                        todayGift = Constant.DAILY_GIFT.CASH;
                        PreferenceManager.addCash(giftCount);
                        break;
                    case 6:
                        giftCount = UnityEngine.Random.Range(200, 220);
                        todayGift = Constant.DAILY_GIFT.COIN;
                        PreferenceManager.addCoins(giftCount);
                        break;
                    case 7:
                        giftCount = 1;
                        // Range(1, 3) returns 1 or 2, so bomb and shield each come up half the
                        // time.
                        if (UnityEngine.Random.Range(1, 3) == 1)
                        {
                            todayGift = Constant.DAILY_GIFT.BOMB;
                            PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Bomb, giftCount);
                        }
                        else
                        {
                             todayGift = Constant.DAILY_GIFT.SHEILD;
                             PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Shield, giftCount);
                        }
                        break;
                    // A count outside 1 to 7 grants nothing and leaves todayGift unchanged.
                    default:
                        break;
                }

            }
            else if (daysSinceLastLogin > 1)
            {
                PreferenceManager.resetDayCount();
            }
        }
        // Saved after the comparison, so a second call on the same day sees 0 days and grants
        // nothing.
        PreferenceManager.setLastLoginDate();
        showGift();
    }

    private void showGift()
    {
        if (todayGift != Constant.DAILY_GIFT.NONE)
        {
            DailyGiftExitPanel.SetActive(false);
            DailyGiftLoadPanel.SetActive(true);
            DailyGiftLoadPanel.transform.FindChild("DayText").GetComponent<TextMesh>().text = "On Day " + PreferenceManager.getDayCount();
            DailyGiftLoadPanel.transform.FindChild("GiftCount").GetComponent<TextMesh>().text = giftCount.ToString();
            if (todayGift == Constant.DAILY_GIFT.CASH)
            {
                // For cash the plain number is overwritten with a dollar prefix, so 10 becomes
                // "$10".
                DailyGiftLoadPanel.transform.FindChild("GiftCount").GetComponent<TextMesh>().text = "$"+ giftCount;
            }
            getGiftSpriteID();
            gameObject.SetActive(true);
        }

    }

    public void showDailyGiftOnExit()
    {
        DailyGiftExitPanel.SetActive(true);
        DailyGiftLoadPanel.SetActive(false);
        gameObject.SetActive(true);
    }
    public void getGiftSpriteID()
    {
        // The children GiftSprite, DayText and GiftCount must exist under the load panel;
        // otherwise FindChild returns null and the access throws.
        GameObject giftSprite = DailyGiftLoadPanel.transform.FindChild("GiftSprite").gameObject;
        switch (todayGift)
        {
            case Constant.DAILY_GIFT.BOMB:
                giftSprite.GetComponent<tk2dSprite>().spriteId = giftSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("Bomb");
                giftSprite.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                break;
            case Constant.DAILY_GIFT.CASH:
                giftSprite.GetComponent<tk2dSprite>().spriteId = giftSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("cash-icon");
                giftSprite.transform.localScale = new Vector3(1, 1, 1);
                break;
            case Constant.DAILY_GIFT.COIN:
                giftSprite.GetComponent<tk2dSprite>().spriteId = giftSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("icon-coins");
                giftSprite.transform.localScale = new Vector3(1, 1, 1);
                break;
            case Constant.DAILY_GIFT.SHEILD:
                giftSprite.GetComponent<tk2dSprite>().spriteId = giftSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("Shield");
                giftSprite.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                break;
        }
    }
    public void OnCloseButtonPressed()
    {
        gameObject.SetActive(false);
    }
}
