using UnityEngine;

/// <summary>
/// Keeps the tutorial's score: the bonus enemy destroyed first, then the units.
/// </summary>
public class TutorialScript : MonoBehaviour {

	public int unitsDestroyed;
	public bool isBonusDestroyed { get; private set; }

	public void onDestroyBonus() {
		isBonusDestroyed = true;
	}

	public void onDestroyUnits() {
		unitsDestroyed++;
	}
}
