using UnityEngine;

/// <summary>
/// Keeps the leaderboard panel scrolled between minLimit and its top (0).
/// </summary>
public class LeaderboardPanelScroller : MonoBehaviour {

	public float minLimit;

	void LateUpdate() {
		Vector3 position = transform.localPosition;
		position.y = Mathf.Clamp(position.y, minLimit, 0);
		transform.localPosition = position;
	}
}
