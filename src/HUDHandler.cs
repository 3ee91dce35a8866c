using UnityEngine;

/// <summary>
/// The in-level HUD on "GUI": the ship's health and the stored bombs and shields. The shield button
/// (and PlayerCollisionScript's "onSheildPressed") raises a stored shield.
/// </summary>
public class HUDHandler : MonoBehaviour {

	public PlayerCollisionScript player;
	public TextMesh healthText;
	public TextMesh bombCountText;
	public TextMesh shieldCountText;

	/// <summary>Every frame, so the labels follow damage, regeneration, bombs spent and shields raised.</summary>
	void Update() {
		refresh();
	}

	void refresh() {
		if (healthText != null && player != null) {
			healthText.text = ((int)player.getCurrentHealth()).ToString();
		}
		if (bombCountText != null) {
			bombCountText.text = PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb).ToString();
		}
		if (shieldCountText != null) {
			shieldCountText.text = Constant.SHEILD_INVETORY_COUNT.ToString();
		}
	}

	public void PickUpHealth() {
		refresh();
	}

	/// <summary>One more bomb.</summary>
	public void PickUpBomb() {
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Bomb, 1);
		refresh();
	}

	/// <summary>One more stored shield.</summary>
	public void PickUpShield() {
		PreferenceManager.SetWeaponBought(Constant.Player_Secondary_Weapon_Type.Shield, 1);
		refresh();
	}

	void onSheildPressed() {
		player.useSheildItem();
		refresh();
	}
}
