using UnityEngine;

/// <summary>
/// A unit's secondary gun slot; the units hold it, nothing fires it yet.
/// </summary>
public class CannonSecondryEmo : MonoBehaviour {
}
