using UnityEngine;

/// <summary>
/// The second episode's boss: more of its parts open as the level rises; it falls with its last part.
/// </summary>
public class Boss2Script : BaseBossScript {

	public Cannon[] parts;
	int difficultyLevel = 1;

	/// <summary>Levels 1 to 3 open 3 parts, 4 to 6 open 5, higher levels all of them.</summary>
	public void startBoss(bool BossFlag, int BossDifficultyLevel, int UnitDifficultyLevel) {
		if (!BossFlag) {
			return;
		}
		difficultyLevel = BossDifficultyLevel;
		shakeBossCamera(6);
		openBossParts(parts, difficultyLevel <= 3 ? 3 : difficultyLevel <= 6 ? 5 : parts.Length);
		Boss5PartCollosion.onPartDestroyedEvent += onPartDestroyed;
	}

	void onPartDestroyed() {
		countDestroyedPart();
	}

	void OnDestroy() {
		Boss5PartCollosion.onPartDestroyedEvent -= onPartDestroyed;
	}
}
