using UnityEngine;

/// <summary>
/// Every delay seconds jumps to the next child point of source; with loop it starts again from the
/// first after the last, otherwise it stays there.
/// </summary>
public class TeleportScript : MonoBehaviour {

	public float delay = 3f;
	public bool loop;
	public GameObject source;
	float waited;
	int next;

	void Update() {
		if (source == null || source.transform.childCount == 0) {
			return;
		}
		waited += Time.deltaTime;
		if (waited < delay) {
			return;
		}
		waited = 0;
		if (next >= source.transform.childCount) {
			if (!loop) {
				return;
			}
			next = 0;
		}
		transform.position = source.transform.GetChild(next).position;
		next++;
	}
}
