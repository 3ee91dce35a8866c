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

	/// <summary>Set up before any Start and only flagged on: the gun's own Start arms it, so a side
	/// gun that the ship's Start silences fires nothing.</summary>
	void Awake() {
		if (gun == null) {
			gun = GetComponent<Cannon>();
		}
		setWeapon(Constant.secondaryWeaponType);
		gun.isTriggerOn = fires();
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

	public void enableSecondaryWeapon(Constant.Player_Secondary_Weapon_Type type) {
		setWeapon(type);
		if (fires()) {
			gun.triggerOn();
		} else {
			gun.triggerOff();
		}
	}

	/// <summary>Lazer is a beam; LaserBurst a fast triple shot; Bomb and Shield a slow single shot.</summary>
	void setWeapon(Constant.Player_Secondary_Weapon_Type type) {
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
