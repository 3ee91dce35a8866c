using UnityEngine;

/// <summary>
/// Reports achievements to the platform's Social service: an unlock as full progress, an
/// incremental one as its steps.
/// </summary>
public static class AchievementController {

	public static void UnlockAchievement(string id) {
		Social.ReportProgress(id, 100.0, success => reported(id, success));
	}

	public static void UnlockIncrementalAchievement(string id, int steps) {
		Social.ReportProgress(id, steps, success => reported(id, success));
	}

	static void reported(string id, bool success) {
		if (!success) {
			Debug.Log("Achievement " + id + " not reported: not signed in");
		}
	}
}
