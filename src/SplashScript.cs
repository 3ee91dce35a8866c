/*
 * On startup, caps the frame rate at 60, loads the UIMain scene, then makes a series of AdManager
 * calls.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{

    void Start()
    {
        Application.targetFrameRate = 60;
        Application.LoadLevel("UIMain");

        AdManager.loadBanner();
        AdManager.hideAdmob();
        AdManager.ShowPHContent(AdManager.PH_GAMELAUNCH);
        AdManager.initTapJoy();
        AdManager.LoadMopubInterstitial();
    }

    void Update()
    {

    }


}
