using UnityEngine;

/// <summary>
/// The two escort planes: shown and firing while enabled.
/// </summary>
public class WingMen : MonoBehaviour {

	public void Enable() {
		gameObject.SetActive(true);
		foreach (Cannon gun in GetComponentsInChildren<Cannon>()) {
			gun.triggerOn();
		}
	}

	public void Disable() {
		foreach (Cannon gun in GetComponentsInChildren<Cannon>()) {
			gun.triggerOff();
		}
		gameObject.SetActive(false);
	}
}
