/*
 * Handles the pause panel buttons. Resume unpauses and hides the panel; main menu tries an
 * interstitial, shows a wait overlay, resets and disables the player, unpauses, and loads UIMain
 * two seconds later.
 */
using UnityEngine;

public class PausePanelScript : MonoBehaviour
{

    public void onResumePressed()
    {
        Constant.resumeGame();
        gameObject.SetActive(false);
    }

    public void onMainMenuPressed()
    {
        AdManager.ShowAdmonInterstitial();
        transform.FindChild("BGWait").gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER).gameObject.GetComponent<PlayerCollisionScript>().resetHealth();
        GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER).gameObject.collider.enabled = false;
        Constant.resumeGame();     
        Invoke("loadLevel", 2.0f);
    }
    private void loadLevel()
    {
        Application.LoadLevel("UIMain");
    }
}
