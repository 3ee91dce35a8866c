/*
 * Swaps each listed sprite to its destroyed variant and removes any Cannon component from it.
 */
using UnityEngine;

public class Boss9PartDestructionhandler : MonoBehaviour {
	
	public tk2dSprite[] spritesToSetAsDestroyed;



	private void DestoryingSelfHook() {
		foreach (var spriteTODestory in spritesToSetAsDestroyed) {
			// Appends "Des" to the current sprite name, so "Wing" becomes "WingDes".
			spriteTODestory.SetSprite(spriteTODestory.CurrentSprite.name+"Des");
			var gun = spriteTODestory.GetComponent<Cannon>();
			if(gun != null) {
				Destroy(gun);
			}
		}
	}
	

}
