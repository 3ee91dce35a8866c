/*
 * Drives one button on the plane or secondary-weapon selection screen, tinting it green when it
 * matches the stored choice and white otherwise. Pressing a plane button selects that plane on
 * PlaneSelectionHandler. An unlocked or trial plane is stored and shows its attributes, while a
 * locked one opens the purchase panel. getTestPlaneId picks a trial plane for an uncompleted first
 * level of episodes 2 to 4 and moves past planes the player already owns.
 */
using UnityEngine;

public class PlaneSelectionButtonHandler : MonoBehaviour {
    public tk2dSprite bg;
    public PlaneSelectionHandler handler;
    public SecondarySelectionHandler handlerSecondary;
    public string plane;
    public Constant.Player_Secondary_Weapon_Type secondaryType;
    public Constant.PlayerPlane planeId;

    public GameObject AttributeUI;
    public GameObject nextButton;

    // Use this for initialization
    void Start()
    {
        if (secondaryType == Constant.Player_Secondary_Weapon_Type.None)
        {
            // Plane buttons read the stored plane 0.3 s later, after PlaneSelectionHandler.Start
            // may have replaced it with the trial plane or Plane1.
            Invoke("loadButtonState", 0.3f);
        }
        if (secondaryType != Constant.Player_Secondary_Weapon_Type.None)
        {
            int selectedWep = PreferenceManager.GetSelectedWeapon();
            // A stored value of 0 means no weapon is chosen, so the button keeps its current
            // colour.
            if(selectedWep!=0)
            {
                if (selectedWep == (int)secondaryType)
                {
                    bg.color = Color.green;
                    // The matching button also writes the choice into Constant.
                    Constant.SELECTED_SECONDARY_WEAPON = (int)secondaryType;
                    Constant.secondaryWeaponType = secondaryType;
                }
                else
                {
                    bg.color = Color.white;
                }
            }
        }
    }
    private void loadButtonState()
    {
        if (PreferenceManager.getSelectedPlane() == planeId)
        {
            bg.color = Color.green;
        }
        else
        {
            bg.color = Color.white;
        }
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reached by name through SendMessage, including from PlaneSelectionHandler after a purchase.
    /// </summary>
    void onButtonPressed()
    {
        handler.resetAllSpritesColor();
        bg.color = Color.green;
        handler.setSelectedPlane(planeId);

        Constant.PlayerPlane testPlaneId = getTestPlaneId();
        // The trial plane counts as usable even while it is locked, so it is stored as the
        // selected plane.
        if (PreferenceManager.getPlaneUnlockStatus(planeId)  || planeId == testPlaneId)
        {
            AttributeUI.SetActive(true);
            nextButton.SetActive(true);
            handler.ClosePurchasePanel();
            PreferenceManager.setSelectedPlane(planeId);            
            resetAttributes();
        }
        else
        {
            AttributeUI.SetActive(false);
            nextButton.SetActive(false);
            handler.OpenPurchasePanel();
        }
        // Upgrades are blocked for the trial plane.
        if (planeId == testPlaneId)
        {
            handler.setUpgradeEnable(false);
        }
        else
        {
            handler.setUpgradeEnable(true);
        }
    }
    void onButtonPressedSecondary()
    {
        handlerSecondary.resetAllSpritesColor();
        bg.color = Color.green;
        handlerSecondary.setPlaneSecondary(secondaryType);
    }

    /// <summary>
    /// For example, episode 3 with level 1 not completed gives Plane3; if Plane3 is already
    /// unlocked and Plane4 is not, the result is Plane4. Any other level gives None.
    /// </summary>
    public static Constant.PlayerPlane getTestPlaneId()
    {
        Constant.PlayerPlane testPlaneId = Constant.PlayerPlane.None;
        if (Constant.CURRENT_LVL == 1 && PreferenceManager.GetLevelCompleteStatus(Constant.CURRENT_EP, Constant.CURRENT_LVL)==0)
        {
            switch (Constant.CURRENT_EP)
            {
                case 2:
                    testPlaneId = Constant.PlayerPlane.Plane2;
                    break;
                case 3:
                    testPlaneId = Constant.PlayerPlane.Plane3;
                    break;
                case 4:
                    testPlaneId = Constant.PlayerPlane.Plane4;
                    break;
                default:
                    testPlaneId = Constant.PlayerPlane.None;
                    break;
            }
        }
        else
        {
            testPlaneId = Constant.PlayerPlane.None;
        }

        if (PreferenceManager.getPlaneUnlockStatus(testPlaneId))
        {
            testPlaneId = PlaneSelectionButtonHandler.getNextUnlockedPlane(testPlaneId);
        }

        return testPlaneId;
    }
    public static Constant.PlayerPlane getNextUnlockedPlane(Constant.PlayerPlane plane)
    {
        // Returns the first plane from this one onward that is still locked, or returns None
        // unchanged.
        if(plane== Constant.PlayerPlane.None || !PreferenceManager.getPlaneUnlockStatus(plane))
        {
            return plane;
        }
        else
        {
            return getNextUnlockedPlane((Constant.PlayerPlane)((int)plane + 1));
        }
    }
    private void resetAttributes()
    {
        for (int i = 0; i < AttributeUI.transform.childCount; i++)
        {
            // Children without UpgradeAttributeNewFlow are skipped.
            UpgradeAttributeNewFlow view = AttributeUI.transform.GetChild(i).GetComponent<UpgradeAttributeNewFlow>();
            if (view != null)
            {
                view.resetAttributeValue();
            }
        }
    }
}
