using UnityEngine;

/// <summary>
/// A secondary projectile made by BulletFactory, with the bullet data it was made from.
/// </summary>
public class SecondryEmo : MonoBehaviour {

	public DTO.BulletMetaInfo MetaInfo { get; set; }
}
