// Stand-in for LeanTween 2.x: moveLocal starts a tween of the object's local position, run by the
// frame loop; setEase picks the easing.
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
	internal Vector3 from, to;
	internal float time, passed;
	internal LeanTweenType ease = LeanTweenType.linear;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

	internal float Eased(float t)
	{
		if (ease != LeanTweenType.easeOutBack) return t;
		const float c1 = 1.70158f, c3 = c1 + 1;
		float u = t - 1;
		return 1 + c3 * u * u * u + c1 * u * u;
	}
}

public static class LeanTween
{
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		LeanTweenRunner runner = gameObject.AddComponent<LeanTweenRunner>();
		runner.descr = new LTDescr { from = gameObject.transform.localPosition, to = to, time = time };
		return runner.descr;
	}
}

/// <summary>Runs one tween on its object, then removes itself.</summary>
public class LeanTweenRunner : MonoBehaviour
{
	internal LTDescr descr;

	void Update()
	{
		if (descr == null) { Destroy(this); return; }
		descr.passed += Time.deltaTime;
		float t = descr.time <= 0 ? 1 : Mathf.Clamp01(descr.passed / descr.time);
		transform.localPosition = descr.from + (descr.to - descr.from) * descr.Eased(t);
		if (t >= 1) { descr = null; Destroy(this); }
	}
}
