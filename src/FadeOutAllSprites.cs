using UnityEngine;

/// <summary>
/// Once enabled, fades every sprite under its object out, fadeSpeed of full opacity a second.
/// The scene leaves it disabled until the boss explodes.
/// </summary>
public class FadeOutAllSprites : MonoBehaviour {

	public float fadeSpeed = 0.5f;

	void Update() {
		foreach (tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>()) {
			sprite.color = FadeInScript.withAlpha(sprite.color, Mathf.Max(0, sprite.color.a - fadeSpeed * Time.deltaTime));
		}
	}
}
