using UnityEngine;

/// <summary>
/// One of the ship's two side guns. It fires the chosen secondary weapon from the level's start
/// (None and Wingmen leave it silent); a weapon pickup switches it to that weapon for bonusTimeSpan
/// seconds, then back to the chosen one.
/// </summary>
public class SecondaryCannon : MonoBehaviour {

	public Cannon gun;
	public float bonusTimeSpan = 10f;
	Constant.Player_Secondary_Weapon_Type weapon;

	/// <summary>Set up before any Start, so the ship's Start can still silence it.</summary>
	void Awake() {
		if (gun == null) {
			gun = GetComponent<Cannon>();
		}
		enableSecondaryWeapon(Constant.secondaryWeaponType);
	}

	bool fires() {
		return weapon != Constant.Player_Secondary_Weapon_Type.None && weapon != Constant.Player_Secondary_Weapon_Type.Wingmen;
	}

	public void triggerOn() {
		if (fires()) {
			gun.triggerOn();
		}
	}

	public void triggerOff() {
		gun.triggerOff();
	}

	/// <summary>Lazer is a beam; LaserBurst a fast triple shot; Bomb and Shield a slow single shot.</summary>
	public void enableSecondaryWeapon(Constant.Player_Secondary_Weapon_Type type) {
		if (weapon == Constant.Player_Secondary_Weapon_Type.Lazer && type != weapon && gun.laserInstace != null) {
			gun.laserInstace.gameObject.SetActive(false);
		}
		weapon = type;
		gun.isPlayerBullet = true;
		switch (type) {
			case Constant.Player_Secondary_Weapon_Type.Lazer:
				gun.mBulletPattern = Constant.Bullet_Pattern.LASER;
				gun.rateOfFire = 0.1f;
				break;
			case Constant.Player_Secondary_Weapon_Type.LaserBurst:
				gun.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
				gun.numberOfBullets = 3;
				gun.rateOfFire = 0.15f;
				break;
			default:
				gun.mBulletPattern = Constant.Bullet_Pattern.STRAIGHT;
				gun.numberOfBullets = 1;
				gun.rateOfFire = 0.5f;
				break;
		}
		if (fires()) {
			gun.triggerOn();
		} else {
			gun.triggerOff();
		}
	}

	public void applySecondaryWEaponUpgrades(Constant.Player_Secondary_Weapon_Type type) {
		enableSecondaryWeapon(type);
		CancelInvoke("restoreChosenWeapon");
		Invoke("restoreChosenWeapon", bonusTimeSpan);
	}

	void restoreChosenWeapon() {
		enableSecondaryWeapon(Constant.secondaryWeaponType);
	}
}
