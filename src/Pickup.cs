namespace DTO
{
	/// <summary>What a pickup gives: a secondary weapon upgrade, or a PICK_UP kind with a value.</summary>
	public class Pickup
	{
		public Constant.PICK_UP mType;
		public bool isSecondaryWeaponUpgrade;
		public Constant.Player_Secondary_Weapon_Type mSecondaryWeaponType;
		public int mValue;
	}
}
