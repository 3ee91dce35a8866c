using UnityEngine;

/// <summary>
/// Moves its object through the child points of source after delay: in order when useSourceAsPath
/// (ending at the last point), else from point to point at random. With startFromFirstPoint it
/// starts on the first point; otherwise the first leg, to the first point, takes firstMoveTime.
/// Every other leg takes time, read as it runs when overrideUpdateCallBack is set, else when the leg
/// starts. Each point reached sends "OnTriggerBoss". rotateWithPath turns the object along its way
/// (plus rotationOffset), at most rotationTolerance degrees a second.
/// </summary>
public class RandomMovement : MonoBehaviour {

	public GameObject source;
	public float delay;
	public float time = 1f;
	public float firstMoveTime = 1f;
	public bool startFromFirstPoint;
	public bool useSourceAsPath = true;
	public bool rotateWithPath;
	public float rotationOffset;
	public float rotationTolerance = 360f;
	public bool overrideUpdateCallBack;

	float waited;
	bool begun, finished;
	int target;
	Vector3 legStart;
	float legTime, progress;

	void Update() {
		if (source == null || finished || source.transform.childCount == 0) {
			return;
		}
		if (!begun) {
			waited += Time.deltaTime;
			if (waited < delay) {
				return;
			}
			begun = true;
			target = useSourceAsPath ? 0 : Random.Range(0, source.transform.childCount);
			if (startFromFirstPoint) {
				transform.position = point(target);
				nextLeg();
			} else {
				startLeg(firstMoveTime);
			}
			return;
		}
		float length = overrideUpdateCallBack ? time : legTime;
		progress = length <= 0 ? 1 : progress + Time.deltaTime / length;
		Vector3 position = Vector3.Lerp(legStart, point(target), progress);
		if (rotateWithPath) {
			turnTowards(position - transform.position);
		}
		transform.position = position;
		if (progress >= 1) {
			gameObject.SendMessage("OnTriggerBoss", SendMessageOptions.DontRequireReceiver);
			nextLeg();
		}
	}

	Vector3 point(int index) {
		return source.transform.GetChild(index).position;
	}

	void nextLeg() {
		int count = source.transform.childCount;
		if (useSourceAsPath) {
			if (target + 1 >= count) {
				finished = true;
				return;
			}
			target++;
		} else if (count > 1) {
			int next = Random.Range(0, count - 1);
			target = next >= target ? next + 1 : next;
		}
		startLeg(time);
	}

	void startLeg(float length) {
		legStart = transform.position;
		legTime = length;
		progress = 0;
	}

	void turnTowards(Vector3 step) {
		if (step.magnitude < 1e-4f) {
			return;
		}
		float wanted = Mathf.Atan2(step.y, step.x) * Mathf.Rad2Deg + rotationOffset;
		float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, wanted, rotationTolerance * Time.deltaTime);
		transform.rotation = Quaternion.Euler(0, 0, angle);
	}
}
