using UnityEngine;

/// <summary>
/// A hit or blast effect: plays its animation from the start when it appears and goes back after
/// lifeTime seconds; a laser hit, which repeats while the beam touches, is shorter.
/// </summary>
public class HitAnimationHandler : MonoBehaviour {

	public bool isLaserHit;
	public float lifeTime = 0.3f;
	float shown;

	void OnEnable() {
		shown = 0;
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		if (animator != null) {
			animator.PlayFrom(0f);
		}
	}

	void Update() {
		shown += Time.deltaTime;
		if (shown >= (isLaserHit ? lifeTime / 3 : lifeTime)) {
			this.Recycle();
		}
	}
}
