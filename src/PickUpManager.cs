/*
 * Spawns pickup objects from a prefab, gives each one a pickup from objPickUpDataHandler, and sets
 * its spinner sprite to match. Unless isStreekBased is set, calls within deltaTimeForPickup
 * seconds of the previous spawn are dropped. Every spawn schedules another one five seconds later,
 * and during the tutorial each spawn also starts the pickup tutorial step.
 */
using UnityEngine;

public class PickUpManager : MonoBehaviour {
	
	public PickUpScript mPickUpPrefab;

    public Vector3 positionTopLeft  ;
    public Vector3 positionTopMiddle;

    public bool isStreekBased = false;

    public int streekCount = 10;

    private System.DateTime lastpickUpTime;

    public PickUpDataHandler objPickUpDataHandler;

    public int deltaTimeForPickup;

    int count=0;
    
	// Use this for initialization
	void Start () 
	{
        // MinValue makes the first time-gap check pass, since the elapsed time from it is huge.
        lastpickUpTime = System.DateTime.MinValue; 
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void showPickUp(bool isDefault, Vector3 position)
	{
	    if (!isStreekBased)
	    {	        
	        // With deltaTimeForPickup at 10, a call 4 s after the last spawn returns here, while
	        // one at 12 s spawns and resets the timer.
	        if ((System.DateTime.Now - lastpickUpTime).TotalSeconds < deltaTimeForPickup)
	        {
	            return;
	        }
	        lastpickUpTime = System.DateTime.Now;
	    }

	        // Created at the manager's position, then moved to the requested one once its pickup
	        // data is set.
	        PickUpScript pickup = (PickUpScript) Instantiate(mPickUpPrefab,transform.position,Quaternion.identity);
            if (Constant.IS_TUTORIAL_ACTIVE)
            {
                GameObject tutorialHandler = GameObject.FindGameObjectWithTag(Constant.TAGS.tutorialHandler);
                if (tutorialHandler != null)
                {
                    StartCoroutine(tutorialHandler.GetComponent<TutorialHandler>().PerformTutorialStep(GameData.TutorialStep.PICKUP_GET, pickup.gameObject, 1.0f));
                }
            }

            pickup.mPickUp = objPickUpDataHandler.getPickUp();
            pickup.transform.position = position;

	        // Secondary weapon upgrades use the weapon type's enum name as the sprite name; other
	        // pickups map their type through spriteNameForType.
	        if (pickup.mPickUp.isSecondaryWeaponUpgrade)
	        {
	            pickup.transform.FindChild("spinner")
	                .GetComponent<tk2dSprite>()
	                .spriteId = pickup.transform.FindChild("spinner")
	                    .GetComponent<tk2dSprite>()
	                    .GetSpriteIdByName(pickup.mPickUp.mSecondaryWeaponType.ToString());
	        }
	        else
	        {
	            pickup.transform.FindChild("spinner")
	                .GetComponent<tk2dSprite>()
	                .spriteId = pickup.transform.FindChild("spinner")
	                    .GetComponent<tk2dSprite>()
	                    .GetSpriteIdByName(spriteNameForType(pickup.mPickUp.mType));
	        }

	        Invoke("showPickUp", 5f);
	        count++;
	}

    /// <summary>
    /// The form the Invoke above calls: the next pickup, at the top middle.
    /// </summary>
    void showPickUp()
    {
        showPickUp(true, positionTopMiddle);
    }

    public string spriteNameForType(Constant.PICK_UP type)
    {
        switch(type)
        {
            case Constant.PICK_UP.Bomb:
                return "bombPickup";

            case Constant.PICK_UP.Coins:
                return "coins";
            
            case Constant.PICK_UP.Cash:
                return "cash";

            case Constant.PICK_UP.Shield:
                return "shield";

            case Constant.PICK_UP.Health:
                return "health";
        }
        // Any type not listed falls back to the sprite named coin.
        return "coin";
    }

	
}
