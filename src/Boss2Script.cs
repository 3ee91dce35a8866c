using UnityEngine;

/// <summary>
/// The second episode's boss: more of its parts open as the level rises; it falls with its last part.
/// </summary>
public class Boss2Script : BaseBossScript {

	public Cannon[] parts;

	/// <summary>Levels 1 to 3 open 3 parts, 4 to 6 open 5, higher levels all of them.</summary>
	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (!BossFlag) {
			return;
		}
		shakeBossCamera(6);
		openBossParts(parts, BossDifficultyLevel <= 3 ? 3 : BossDifficultyLevel <= 6 ? 5 : parts.Length);
		Boss5PartCollosion.onPartDestroyedEvent += countDestroyedPart;
	}

	void OnDestroy() {
		Boss5PartCollosion.onPartDestroyedEvent -= countDestroyedPart;
	}
}
