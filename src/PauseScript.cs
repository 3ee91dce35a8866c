/*
 * Opens the pause panel from the pause button, the Escape key or a content-display callback, but
 * never while the level-complete screen is active.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PauseScript : MonoBehaviour
{
    private bool isPaused = false;
    [SerializeField]
    private GameObject PausePanel;	// Use this for initialization
    void Start()
    {
    }
    public void onPauseClicked()
    {
        if (!Constant.IS_LEVEL_COMPLETE_SCREEN_ACTIVE)
        {
            Constant.pauseGame();
            PausePanel.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Constant.IS_LEVEL_COMPLETE_SCREEN_ACTIVE)
            {
                // Escape pauses only if the game is not already paused, yet shows the panel either
                // way.
                if (!Constant.isPaused())
                {
                    Constant.pauseGame();
                }
                PausePanel.SetActive(true);
            }

        }

    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    /// <summary>
    /// A displayed placement pauses the game through the same guarded path as the button.
    /// </summary>
    public void onWillDisplayContent(int reqId)
    {
        // Receives the information about the content about to display.
        onPauseClicked();

    }
}
