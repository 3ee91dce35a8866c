/*
 * Runs the plane selection screen: it shows the chosen plane in two sprites, sets the preview
 * cannon's firing pattern for it, and unlocks planes for cash. On Start the stored selection is
 * forced to the trial plane, with its popup, when one applies, or back to Plane1 if the stored
 * plane is locked. A purchase with more cash than the price deducts the price, unlocks the plane
 * and re-presses its button. Otherwise the in-app screen slides in and the camera is turned off
 * until EnableCamera brings it back.
 */
using UnityEngine;
using System.Collections;

public class PlaneSelectionHandler : MonoBehaviour {
    public GameObject camera;
    public tk2dSprite[] buttons;
    public tk2dSprite plane;
    public tk2dSprite plane2;
    public TextMesh price;
    public GameObject unlockUI;
    public GameObject inAppScreen;
    public Vector3 inAppScreenLocalPostion;
    /// <summary>
    /// The plane last pressed or shown, which may be locked; the price label and the purchase both
    /// read it.
    /// </summary>
    private Constant.PlayerPlane currentPlane;

    public GameObject disableUpgrades;
    public GameObject trialJetPopUp;
	// Use this for initialization
	void Start () 
    {
        currentPlane = PreferenceManager.getSelectedPlane();

        if (PlaneSelectionButtonHandler.getTestPlaneId() != Constant.PlayerPlane.None)
        {
            PreferenceManager.setSelectedPlane(PlaneSelectionButtonHandler.getTestPlaneId());
            trialJetPopUp.SetActive(true);
        }
        else
        {
            if (!PreferenceManager.getPlaneUnlockStatus(currentPlane))
            {
                PreferenceManager.setSelectedPlane(Constant.PlayerPlane.Plane1);
            }
        }

        // Re-read because the branches above may have overwritten the stored selection.
        currentPlane = PreferenceManager.getSelectedPlane();
        setPlaneSprite(currentPlane);
	}
    public void trialJetPopupOkButtonPressed()
    {
        trialJetPopUp.SetActive(false);

    }
    public void setUpgradeEnable(bool state)
    {
        disableUpgrades.SetActive(!state);
    }

	// Update is called once per frame
	void Update () {
	
	}


    public void EnableCamera()
    {
        // Restores, one second later, the camera that PlanePurchaseClicked switches off.
        StartCoroutine(enableAfterDelay());
    }

    IEnumerator enableAfterDelay()
    {
        yield return new WaitForSeconds(1);
        camera.SetActive(true);
    }

    public void resetAllSpritesColor()
    {
        foreach (tk2dSprite sprite in buttons)
        {
            sprite.color = Color.white;
        }
    }

    public void setSelectedPlane(Constant.PlayerPlane selectedPlane)
    {
        currentPlane = selectedPlane;
        setPlaneSprite(selectedPlane);
        // Turning the preview off for one frame and back on runs its OnDisable and OnEnable with
        // the new sprite and cannon settings.
        StartCoroutine(resetPlane());
    }
    IEnumerator resetPlane()
    {
        plane.gameObject.SetActive(false);

        yield return null;

        plane.gameObject.SetActive(true);
    }

    void setPlaneSprite(Constant.PlayerPlane selectedPlane)
    {
        string spriteName = PlayerEntity.GetPlaneSpriteName(selectedPlane);
        plane.SetSprite(spriteName);
        plane2.SetSprite(spriteName);

        // The child must be named Canon exactly; otherwise FindChild returns null and the cannon
        // setup throws.
        Cannon cannon = plane.transform.FindChild("Canon").GetComponent<Cannon>();
        switch (selectedPlane)
        {
            case Constant.PlayerPlane.Plane1:
                cannon.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
                cannon.angleOfFire = 90f;
                cannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
                break;

            case Constant.PlayerPlane.Plane2:
                cannon.mBulletPattern = Constant.Bullet_Pattern.CIRCULAR;
                cannon.angleOfFire = 90f;
                cannon.CircularArcAngle = 40f;
                cannon.BulletSprite = Constant.BulletSprite.Fire1;
                break;

            case Constant.PlayerPlane.Plane3:
                cannon.mBulletPattern = Constant.Bullet_Pattern.WAVE;
                cannon.angleOfFire = 84f;
                cannon.spiralOrWaveRotationSpeed = 3f;
                cannon.waveMagnitude = 3;
                cannon.resetWaveCurrentCount();
                cannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
			    break;
            case Constant.PlayerPlane.Plane4:
                cannon.mBulletPattern = Constant.Bullet_Pattern.CIRCULAR;
                cannon.angleOfFire = 90f;
                cannon.CircularArcAngle = 10f;
                cannon.BulletSprite = Constant.BulletSprite.Boss10Fire2;
                break;

            // None, or any other value, gets the same straight green shot as Plane1.
            default:
                cannon.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
                cannon.angleOfFire = 90f;
                cannon.BulletSprite = Constant.BulletSprite.LaserShotGreen;
                break;
        }
    }

    void PlanePurchaseClicked()
    {
        // The test is strictly greater: with a price of 500, cash of exactly 500 opens the in-app
        // screen instead.
        if (PreferenceManager.GetCash() > Constant.getPlaneUnlockPrice(currentPlane))
        {
            PreferenceManager.addCash(-Constant.getPlaneUnlockPrice(currentPlane));
            PreferenceManager.setPlaneUnlockStatus(currentPlane);
            // Assumes buttons holds the plane buttons in plane order, with Plane2 at index 1; the
            // re-press now finds the plane unlocked, stores it and shows its attributes.
            if (currentPlane == Constant.PlayerPlane.Plane2)
            {
                buttons[1].SendMessage("onButtonPressed");
            }
            else if (currentPlane == Constant.PlayerPlane.Plane3)
            {
                buttons[2].SendMessage("onButtonPressed");
            }
            else if (currentPlane == Constant.PlayerPlane.Plane4)
            {
                buttons[3].SendMessage("onButtonPressed");
            }
            transform.parent.SendMessage("updateCash");
        }
        else
        {
            bringInAppScreen();
            camera.SetActive(false);
        }
    }
    void bringInAppScreen()
    {
        // Starts 500 units left of its resting position and tweens back in 0.5 s with an
        // overshooting easeOutBack.
        inAppScreen.transform.localPosition = new Vector3(inAppScreenLocalPostion.x - 500f,inAppScreenLocalPostion.y,inAppScreenLocalPostion.z);
        inAppScreen.SetActive(true);
        LeanTween.moveLocal(inAppScreen, inAppScreenLocalPostion, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void OpenPurchasePanel()
    {
        unlockUI.SetActive(true);
        // onButtonPressed calls setSelectedPlane before this, so the price shown is for the plane
        // just pressed.
        price.text = Constant.getPlaneUnlockPrice(currentPlane).ToString();
    }
    public void ClosePurchasePanel()
    {
        unlockUI.SetActive(false);
    }
}
