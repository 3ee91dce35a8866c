/*
 * Applies each group's colouring for the current level when the object wakes.
 */
using UnityEngine;

public class BossColorContoller : MonoBehaviour {
	
	public SpriteGroupColorPerLevel[] groups;
	
	void Awake(){
		for (int i = 0; i < groups.Length; i++)
		{
			groups [i].ApplyColorForLevel (Constant.CURRENT_LVL);		
		}
	}
}
