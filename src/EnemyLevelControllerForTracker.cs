/*
 * On levels 1 and 2 only, disables TimeTriggerController, sets the Cannon's rateOfFire to 1.5 or
 * 1.2 and calls triggerOn.
 */
using UnityEngine;

public class EnemyLevelControllerForTracker : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		if(Constant.CURRENT_LVL == 1)
		{
			GetComponent<TimeTriggerController>().enabled = false;
			GetComponent<Cannon>().rateOfFire = 1.5f;
			GetComponent<Cannon>().triggerOn();
		}
		else if(Constant.CURRENT_LVL == 2)
		{
			GetComponent<TimeTriggerController>().enabled = false;
			GetComponent<Cannon>().rateOfFire = 1.2f;
			GetComponent<Cannon>().triggerOn();
		}
	}
}
