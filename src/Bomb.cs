using UnityEngine;

/// <summary>
/// The ship's bomb: each trigger spends a saved bomb and sets off a PlayerBomb over the screen.
/// </summary>
public class Bomb : MonoBehaviour {

	public Constant.Bomb_Type mBulletPattern = Constant.Bomb_Type.SCREEN_BLAST;

	public void triggerOn(Constant.Bomb_Type type, PlayerBomb bombPrefab) {
		int bombs = PreferenceManager.GetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb);
		if (bombs <= 0) {
			return;
		}
		PreferenceManager.SetWeaponCount(Constant.Player_Secondary_Weapon_Type.Bomb, bombs - 1);
		Instantiate(bombPrefab, new Vector3(Constant.SCREEN_WIDTH / 2, Constant.SCREEN_HEIGHT / 2, transform.position.z), Quaternion.identity);
	}
}
