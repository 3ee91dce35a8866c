/*
 * Creates bullet and secondary-effect objects at the origin from prefabs and gives each the
 * metadata that Constant.bullets holds for its id. The JSON is parsed again on every call, so
 * changes to Constant.bullets take effect.
 */
using UnityEngine;
using System.Collections.Generic;


public class BulletFactory : MonoBehaviour 
{
	public PlayerBullet playerBullet;
	public SecondryEmo secondryEmo;
	public AnimationClip[] mAnimationsList;
	private Dictionary<int, DTO.BulletMetaInfo> bulletInfoList;

	void Start()
	{
		bulletInfoList = Constant.parseJsonToBulletsData(Constant.bullets);
	}

	public PlayerBullet getBullet(int bulletMetaId, bool isEnemy) 
	{
		bulletInfoList = Constant.parseJsonToBulletsData(Constant.bullets);
		PlayerBullet pBullet;
		pBullet = (PlayerBullet)Instantiate(playerBullet, new Vector3(0, 0, 0), Quaternion.identity);
		// The dictionary indexer throws KeyNotFoundException for an id that is not in the data.
		pBullet.MetaInfo = bulletInfoList[bulletMetaId];
		pBullet.IsEnemyBullet = isEnemy;
		return pBullet;
	}

	public SecondryEmo getSecondryEmo(int bulletMetaId) 
	{
		bulletInfoList = Constant.parseJsonToBulletsData(Constant.bullets);
		SecondryEmo pSecondryEmo;
		pSecondryEmo = (SecondryEmo)Instantiate(secondryEmo, new Vector3(0, 0, 0), Quaternion.identity);
		pSecondryEmo.MetaInfo = bulletInfoList[bulletMetaId];
		// MetaInfo.id is also used as an index into mAnimationsList, so it must be in range; the
		// chosen clip is registered under the name "Default".
		pSecondryEmo.animation.AddClip(mAnimationsList[pSecondryEmo.MetaInfo.id], "Default");
		return pSecondryEmo;
	}
}
