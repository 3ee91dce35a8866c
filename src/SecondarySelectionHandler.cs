using UnityEngine;

/// <summary>
/// The hangar's secondary weapon choice: the chosen weapon is saved and flown from the next level.
/// </summary>
public class SecondarySelectionHandler : MonoBehaviour {

	public tk2dSprite[] buttons;

	public void resetAllSpritesColor() {
		foreach (tk2dSprite sprite in buttons) {
			sprite.color = Color.white;
		}
	}

	public void setPlaneSecondary(Constant.Player_Secondary_Weapon_Type type) {
		PreferenceManager.SetSelectedWeapon(type);
		Constant.SELECTED_SECONDARY_WEAPON = (int)type;
		Constant.secondaryWeaponType = type;
	}
}
