/*
 * Picks a pickup's reward at random, with equal odds among the five secondary weapons and the six
 * PICK_UP kinds. A weapon pick sets isSecondaryWeaponUpgrade; any other kind carries cashValue for
 * Cash, else coinsValue.
 */
using UnityEngine;

/// <summary>
/// Chooses what a pickup gives, at random among the kinds PlayerEntity applies.
/// </summary>
public class PickUpDataHandler : MonoBehaviour {

	public int coinsValue = 25;
	public int cashValue = 5;

	static readonly Constant.Player_Secondary_Weapon_Type[] weapons = {
		Constant.Player_Secondary_Weapon_Type.Bomb, Constant.Player_Secondary_Weapon_Type.Shield, Constant.Player_Secondary_Weapon_Type.Wingmen,
		Constant.Player_Secondary_Weapon_Type.LaserBurst, Constant.Player_Secondary_Weapon_Type.Lazer };
	static readonly Constant.PICK_UP[] kinds = {
		Constant.PICK_UP.Bullet_Count, Constant.PICK_UP.Cash, Constant.PICK_UP.Coins, Constant.PICK_UP.Health, Constant.PICK_UP.Bomb, Constant.PICK_UP.Shield };

	public DTO.Pickup getPickUp() {
		DTO.Pickup pickup = new DTO.Pickup();
		// The upper bound is exclusive, so this gives 0 to 10. For example, 7 maps to kinds[2],
		// which is Coins, with value 25.
		int choice = Random.Range(0, weapons.Length + kinds.Length);
		if (choice < weapons.Length) {
			pickup.isSecondaryWeaponUpgrade = true;
			pickup.mSecondaryWeaponType = weapons[choice];
		} else {
			pickup.mType = kinds[choice - weapons.Length];
			// Health, Bomb and the others also get coinsValue.
			pickup.mValue = pickup.mType == Constant.PICK_UP.Cash ? cashValue : coinsValue;
		}
		return pickup;
	}
}
