using UnityEngine;

/// <summary>
/// The third boss's movement: it wanders among the points of its source at random and never runs
/// off the end of a path.
/// </summary>
public class Boss3RandomMovement : RandomMovement {

	void Awake() {
		useSourceAsPath = false;
	}
}
