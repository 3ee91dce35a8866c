using UnityEngine;

/// <summary>
/// Sways a bullet from side to side as it flies: magnitude units either way, a sway a second.
/// A negative magnitude sways the other way first.
/// </summary>
public class BulletOccilation : MonoBehaviour {

	public float magnitude;
	public float swaysPerSecond = 1f;
	float elapsed;
	float lastOffset;

	/// <summary>Public: Cannon calls it again to restart the sway on a reused bullet.</summary>
	public void Start() {
		elapsed = 0;
		lastOffset = 0;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float offset = magnitude * Mathf.Sin(elapsed * swaysPerSecond * 2 * Mathf.PI);
		Vector3 position = transform.position;
		position.x += offset - lastOffset;
		transform.position = position;
		lastOffset = offset;
	}
}
