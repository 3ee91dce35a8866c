using UnityEngine;

/// <summary>
/// Fades its sprite in from clear, fadeSpeed of full opacity a second, then removes itself.
/// </summary>
public class FadeInScript : MonoBehaviour {

	public float fadeSpeed = 1f;
	tk2dSprite sprite;

	void Start() {
		sprite = GetComponent<tk2dSprite>();
		if (sprite != null) {
			sprite.color = withAlpha(sprite.color, 0);
		}
	}

	void Update() {
		if (sprite == null) {
			Destroy(this);
			return;
		}
		float alpha = Mathf.Min(1, sprite.color.a + fadeSpeed * Time.deltaTime);
		sprite.color = withAlpha(sprite.color, alpha);
		if (alpha >= 1) {
			Destroy(this);
		}
	}

	public static Color withAlpha(Color c, float alpha) {
		return new Color(c.r, c.g, c.b, alpha);
	}
}
