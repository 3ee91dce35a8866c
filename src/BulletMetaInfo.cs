namespace DTO
{
	/// <summary>One row of the bullet table in Constant.bullets.</summary>
	public class BulletMetaInfo
	{
		public int id;
		public string name;
		public float damage;
		public float speed;
	}
}
