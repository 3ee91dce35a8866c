/*
 * Static ad configuration plus thin wrappers around the Google Mobile Ads banner and interstitial,
 * which game screens call directly without an instance. The banner exists only after loadBanner
 * runs RequestAdmobBanner, and the show and hide calls act on it only when it is non-null, so
 * calling them earlier does nothing. One static interstitial is kept: ShowAdmonInterstitial shows
 * it when loaded and otherwise requests another, and LoadMopubInterstitial and
 * ShowMopubInterstitial route into the same AdMob request. Most load and show paths return early
 * when Constant.AdsRemoved is set, and placement requests go to the UpsightAdmanager found by tag.
 */
using GoogleMobileAds.Api;
using UnityEngine;
public class AdManager
{
    public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
 
    public static bool Islaunched = false;
    public static bool isRateUsShowing = false;
    public static bool TAPJOY_INIT = false;

    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";

    public const string FB_SCREENSHOT = "screenshot1.png";
    public const string FB_GAMELINK = "https://play.google.com/store/apps/details?id=com.example.doctorstory";
    public const string FB_GAMENAME = "Doctor Story Kids";
    public const string FB_GAMEPIC = "";
    public const string FB_CAPTION = "";
    public const string FB_LIKE = "https://www.facebook.com";
    
    public static int[] Character_Array = new int[] { 10, 9, 0, 11 };  
    public const int TOTAL_PATIENT = 4;
    
    
    public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
    public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

    public static bool areAdsInit = false;
    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    public const string ADMOB_PUBID = "YOUR_ADMOB_PUBLISHER_ID";
    public static bool isAdmobCalled = false;
    public static bool isBannerLoaded = false;

    public static int AD_COUNT = 0;
    public static bool areAdsInitialized = false;

    //upsight content IDs
    public const string PH_GAMELAUNCH = "game_launch";
    public const string PH_GAMERESUME = "game_resume";
    public const string PH_GAMEMAINMENU = "main_menu";
    public const string PH_GAMELEVELCOMPLETE = "level_complete";
    public const string PH_STOREOPEN = "store_open";

    //mopub
    public const string TAG_MOPUB = "mopub";

    public const int MOBOQOADUNITID_ANDROID = 0;
    public const int MOBOQOADUNITID_IOS = 0;
    public const int MOBOQO_DIVIDER = 4;
    public static  bool isMoboqoLoaded = false;
    
    //Lead Bolt Constants
    public const string LB_BANNDERAD_ID = "YOUR_LEADBOLT_BANNER_AD_ID";
    public const string LB_NOTIFICATION_ID = "YOUR_LEADBOLT_NOTIFICATION_ID";
    public const int LB_DIVIDER = 3;

    //Airpush Ads
    public const string AIRPUSH_APIKEY = "YOUR_AIRPUSH_API_KEY";


    //Platform constant
    public const int P_ANDROID = 0;
    public const int P_AMAZON = 1;
    /// <summary>
    /// A const, so the platform is fixed at compile time and switching it means editing this value.
    /// </summary>
    public const int PLATFORM = P_ANDROID;

    public const string MP_BannerAd = "YOUR_MOPUB_BANNER_AD_UNIT_ID";
    public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
    public static bool isExitPressed = false;

    public static bool showInterstatialWhenLoaded = false;

    //upsight
    public const string PH_ADTAG = "mopub";
    /// <summary>
    /// Looks the object up by tag on every access instead of caching it; if no object carries the
    /// UpsightManager tag, the lookup yields null and GetComponent throws.
    /// </summary>
    public static UpsightAdmanager upSightAdmanager
    {
        get {return GameObject.FindGameObjectWithTag("UpsightManager").GetComponent<UpsightAdmanager>();}
    }
	
	 /// <summary>
	 /// Null until RequestAdmobBanner first runs; each later call swaps in a new BannerView, and
	 /// show and hide affect only the latest one.
	 /// </summary>
	 private static BannerView bannerView;
	 /// <summary>
	 /// Null until the first interstitial request; RequestAdMobInterstitial destroys and replaces
	 /// it on every call.
	 /// </summary>
	 private static InterstitialAd interstitial;

    public static void cacheChartBoost()
    {
       
    }

    public static void RequestAdmobBanner()
    {
        bannerView = new BannerView(AdMob_BannerAd);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }
    public static void ShowAdmobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }
    public static void HideAdmobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }


    /// <summary>
    /// Replaces the static interstitial each call, so an ad that was still loading is destroyed and
    /// dropped for a fresh one.
    /// </summary>
    public static void RequestAdMobInterstitial()
    {
        // With ads removed the call does nothing, and any existing interstitial stays in place.
        if (!Constant.AdsRemoved)
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(AdMob_AllInterstitial);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
            UnityEngine.Debug.Log("RequestAdMobInterstitial");
        }
    }
    /// <summary>
    /// If no ad is ready, or none was requested yet, this starts a new load instead, so only a
    /// later call can show it.
    /// </summary>
    public static void ShowAdmonInterstitial()
    {
        if (!Constant.AdsRemoved)
        {
            // The null test must come first, because before any request there is no object to ask
            // IsLoaded.
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                UnityEngine.Debug.Log("ShowAdmonInterstitial");
            }
            else
            {
                RequestAdMobInterstitial();
            }
        }
    }
    public static void showChartBoost()	
    {
	
    }

    public static void initTapJoy()
    {
        if (!Constant.AdsRemoved)
        {
            TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_CONNECT_APP_ID", "YOUR_TAPJOY_CONNECT_SECRET_KEY");
        }
    }

    public static void TapJoyEngagement()
    {
    }

	//ADS
    public static void loadBanner()
    {
        if (!Constant.AdsRemoved)
        {
            try
            {
                // Set before the request and left set if the request throws into the empty catch,
                // so the flag records that a load was attempted, not that a banner arrived.
                isBannerLoaded = true;
                RequestAdmobBanner();
            }
            catch
            {

            }
        }
    }
    public static void showAdmob()
    {
        UnityEngine.Debug.Log("Constants,adsremoves");
        UnityEngine.Debug.Log(Constant.AdsRemoved);
        if (!Constant.AdsRemoved)
        {
            try
            {
                ShowAdmobBanner();
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// There is no AdsRemoved check here, so a banner shown before ads were removed can still be
    /// hidden.
    /// </summary>
    public static void hideAdmob()
    {
        try
        {
            HideAdmobBanner();
        }
        catch
        {

        }
    }
    public static void showInterstitial()
    {
        if (!Constant.AdsRemoved)
        {
            try
            {
            }
            catch
            {
            }
        }


    }
    //add PH Content
    public static void ShowPHContent(string tag)
    {
        if (!Constant.AdsRemoved)
        {
            UnityEngine.Debug.Log("showing PH tag : " + tag);
           // This call is outside any try/catch, so a failed tag lookup in upSightAdmanager
           // reaches the caller as an exception.
           AdManager.upSightAdmanager.SendContentRequest(tag);
        }
    }

    public static void LoadMopubInterstitial()
    {
        try
        {
            // AdsRemoved is checked inside RequestAdMobInterstitial, so this wrapper needs no
            // check of its own.
            AdManager.RequestAdMobInterstitial();
        }
        catch
        {

        }
    }

    public static void ShowMopubInterstitial()
    {
        if (!Constant.AdsRemoved)
        {
            try
            {
                // Only starts a new AdMob interstitial load; displaying it is left to
                // ShowAdmonInterstitial once IsLoaded is true.
                AdManager.RequestAdMobInterstitial();

            }
            catch
            {

            }
        }
    }

}
