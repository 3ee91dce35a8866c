using UnityEngine;

/// <summary>
/// While enabled, turns its object's Cannon on for onTime seconds, then off for offTime, and again.
/// </summary>
public class TimeTriggerController : MonoBehaviour {

	public float onTime = 2f;
	public float offTime = 2f;
	float elapsed;
	bool on;

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < (on ? onTime : offTime)) {
			return;
		}
		elapsed = 0;
		on = !on;
		Cannon gun = GetComponent<Cannon>();
		if (on) {
			gun.triggerOn();
		} else {
			gun.triggerOff();
		}
	}
}
