using UnityEngine;

/// <summary>
/// The fourth episode's boss, started once the last wave is sent, while that wave still flies: half
/// its parts open up to level 5 and all of them above, and its guns fire faster as the level rises.
/// </summary>
public class Boss4Script : BaseBossScript {

	public Cannon[] parts;

	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (!BossFlag) {
			return;
		}
		shakeBossCamera(8);
		foreach (Cannon part in parts) {
			part.rateOfFire = Mathf.Max(0.3f, part.rateOfFire - 0.05f * BossDifficultyLevel);
		}
		openBossParts(parts, BossDifficultyLevel <= 5 ? (parts.Length + 1) / 2 : parts.Length);
		Boss5PartCollosion.onPartDestroyedEvent += countDestroyedPart;
	}

	void OnDestroy() {
		Boss5PartCollosion.onPartDestroyedEvent -= countDestroyedPart;
	}
}
