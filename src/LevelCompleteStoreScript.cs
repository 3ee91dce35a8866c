using UnityEngine;

/// <summary>
/// The result screen's store panel: offers a secondary weapon to buy, a shield after a failed level
/// and bombs after a won one, with the stock the player already has.
/// </summary>
public class LevelCompleteStoreScript : MonoBehaviour {

	public TextMesh weaponText;
	public TextMesh stockText;
	public Constant.Player_Secondary_Weapon_Type offeredWeapon;

	public void showWeaonToBuy(bool isWon) {
		offeredWeapon = isWon ? Constant.Player_Secondary_Weapon_Type.Bomb : Constant.Player_Secondary_Weapon_Type.Shield;
		if (weaponText != null) {
			weaponText.text = offeredWeapon.ToString();
		}
		if (stockText != null) {
			stockText.text = PreferenceManager.GetWeaponCount(offeredWeapon).ToString();
		}
	}
}
