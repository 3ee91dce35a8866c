using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial's hints (tagged Constant.TAGS.tutorialHandler): each step's hint shows once, after
/// the delay, at its target, for hintTime seconds, while the tutorial is on.
/// </summary>
public class TutorialHandler : MonoBehaviour {

	/// <summary>One per GameData.TutorialStep, in its order.</summary>
	public GameObject[] hints;
	public float hintTime = 3f;
	readonly System.Collections.Generic.HashSet<GameData.TutorialStep> shown = new System.Collections.Generic.HashSet<GameData.TutorialStep>();

	public IEnumerator PerformTutorialStep(GameData.TutorialStep step, GameObject target, float delay) {
		yield return new WaitForSeconds(delay);
		if (!Constant.IS_TUTORIAL_ACTIVE || shown.Contains(step)) {
			yield break;
		}
		shown.Add(step);
		Debug.Log("Tutorial step: " + step);
		GameObject hint = hints != null && (int)step < hints.Length ? hints[(int)step] : null;
		if (hint == null) {
			yield break;
		}
		if (target != null) {
			hint.transform.position = target.transform.position;
		}
		hint.SetActive(true);
		yield return new WaitForSeconds(hintTime);
		hint.SetActive(false);
	}
}
