using UnityEngine;

public class BossBaseCollisionScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Left empty, so staying inside this trigger has no effect.
	/// </summary>
	public void OnTriggerStay(Collider colObject) {

	}
}
