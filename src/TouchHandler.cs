using UnityEngine;

/// <summary>
/// Turns the engine's input (the mouse, which is also the first touch) into touch start, move and
/// end calls for the subclass, with the time since the touch began.
/// </summary>
public class TouchHandler : MonoBehaviour {

	public enum ScreenTouchType { Began, Moved, Ended }

	bool touching;
	float touchStart;
	Vector3 lastPosition;

	protected virtual void OnTouchStart(Vector3 tapPosition, ScreenTouchType touchType) { }
	protected virtual void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType) { }
	protected virtual void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType) { }

	/// <summary>Polled in LateUpdate: PlayerControlScript's private Update hides any Update here.</summary>
	void LateUpdate() {
		Vector3 position = Input.mousePosition;
		float duration = Time.realtimeSinceStartup - touchStart;
		if (Input.GetMouseButtonDown(0)) {
			touching = true;
			touchStart = Time.realtimeSinceStartup;
			lastPosition = position;
			OnTouchStart(position, ScreenTouchType.Began);
		} else if (touching && Input.GetMouseButton(0)) {
			if (position != lastPosition) {
				OnTouchMoved(position, position - lastPosition, duration, ScreenTouchType.Moved);
				lastPosition = position;
			}
		} else if (touching) {
			touching = false;
			OnTouchEnd(position, duration, ScreenTouchType.Ended);
		}
	}

	/// <summary>The object whose collider lies under the screen point, the nearest first; null if none.</summary>
	protected GameObject GetTouchedGameObj(Vector3 screenPosition) {
		Vector3 point = Camera.mainCamera.ScreenToWorldPoint(screenPosition);
		GameObject touched = null;
		float nearest = float.MaxValue;
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
			Bounds b = c.bounds;
			if (c.enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y && b.center.z < nearest) {
				nearest = b.center.z;
				touched = c.gameObject;
			}
		}
		return touched;
	}
}
