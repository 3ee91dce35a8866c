// Stand-in for iTween: each call adds a tween to the object that moves, scales or shakes it over
// the given time in the frame loop (scaled time) and ends on the target value; a shake ends where it
// started. Stop ends the object's tweens where they are.
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { None, MoveTo, MoveBy, ScaleTo, ShakePosition, ShakeScale }

	Kind kind;
	Vector3 from, amount;
	float duration, elapsed;
	bool stopped;

	static void Add(GameObject target, Kind kind, Vector3 amount, float time)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.amount = amount;
		t.duration = time;
		t.from = kind == Kind.ScaleTo || kind == Kind.ShakeScale ? target.transform.localScale : target.transform.position;
		if (time <= 0) t.Apply(1);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, Kind.MoveTo, position, time); }
	/// <summary>Moves by the amount in the object's own space.</summary>
	public static void MoveBy(GameObject target, Vector3 amount, float time) { Add(target, Kind.MoveBy, amount, time); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, Kind.ScaleTo, scale, time); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Add(target, Kind.ShakePosition, amount, time); }
	public static void ShakeScale(GameObject target, Vector3 amount, float time) { Add(target, Kind.ShakeScale, amount, time); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.stopped = true;
			Destroy(t);
		}
	}

	void Update()
	{
		if (stopped) return;
		if (kind == Kind.None) { Destroy(this); return; }
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		Apply(t);
		if (t >= 1) { stopped = true; Destroy(this); }
	}

	/// <summary>iTween's default ease: out-exponential.</summary>
	static float Ease(float t) { return t >= 1 ? 1 : 1 - (float)System.Math.Pow(2, -10 * t); }

	void Apply(float t)
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.MoveTo: tr.position = from + (amount - from) * Ease(t); break;
			case Kind.MoveBy:
				Vector3 done = tr.rotation * (amount * Ease(t));
				tr.position = from + done;
				break;
			case Kind.ScaleTo: tr.localScale = from + (amount - from) * Ease(t); break;
			case Kind.ShakePosition: tr.position = from + Shake(t); break;
			case Kind.ShakeScale: tr.localScale = from + Shake(t); break;
		}
	}

	Vector3 Shake(float t)
	{
		if (t >= 1) return Vector3.zero;
		float left = 1 - t;
		return new Vector3(Random.Range(-amount.x, amount.x) * left, Random.Range(-amount.y, amount.y) * left, Random.Range(-amount.z, amount.z) * left);
	}
}
