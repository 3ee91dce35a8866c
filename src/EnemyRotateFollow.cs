/*
 * Turns the object every frame to face the player, limiting the turn to tolerance degrees per
 * second. For the first three physics steps, tolerance is raised to 5000 so it snaps toward the
 * player almost at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyRotateFollow : MonoBehaviour {

	GameObject target;
	float lastAngle;
	
	public float offset=-90;

	public float tolerance=360;
	// Use this for initialization
	void Start ()
	{
		target=GameObject.FindGameObjectWithTag(Constant.TAG_PLAYER).gameObject;
		lastAngle = Mathf.Rad2Deg * Constant.getAngle (target.transform.position, transform.position);

		StartCoroutine("startSetState");
	}

	IEnumerator startSetState()
	{
		float origonal = tolerance;
		
		tolerance=5000;
		
		yield return new WaitForFixedUpdate();
		
		yield return new WaitForFixedUpdate();
		
		yield return new WaitForFixedUpdate();
		
		tolerance = origonal;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(target!=null)
		{
			float angle = Constant.getAngle (target.transform.position, transform.position);
			
			float temp=Mathf.MoveTowardsAngle(lastAngle,Mathf.Rad2Deg*angle,tolerance*Time.deltaTime);
			
			// offset is added only to the applied rotation; lastAngle keeps the angle without it.
			transform.localRotation = Quaternion.Euler (0, 0, temp+offset);
			
			lastAngle=temp;
		}
	}
}
