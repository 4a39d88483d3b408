using UnityEngine;

/// <summary>
/// Shakes a working worker a little: STAB back and forth along a direction, AREA around an anchor.
/// Stopping puts it back where it was when started.
/// </summary>
public class Jitter : MonoBehaviour {

	public enum JitterType {
		STAB,
		AREA
	};

	public float amount = 0.05f;
	public float frequency = 20f;

	JitterType jitterType;
	Vector3 direction;
	Vector3 anchorPos;
	Vector3 restPos;
	bool jittering = false;

	public void SetJitterType(JitterType type) {
		jitterType = type;
	}

	public void SetDirection(Vector3 direction) {
		this.direction = direction;
	}

	public void SetAnchorPos(Vector3 position) {
		anchorPos = position;
	}

	/// <summary>
	/// Starting again while started changes nothing, so the worker doesn't drift.
	/// </summary>
	public void StartJitter() {
		if (!jittering) {
			restPos = transform.position;
			jittering = true;
		}
	}

	public void StopJitter() {
		if (jittering) {
			transform.position = restPos;
			jittering = false;
		}
	}

	// Update is called once per frame
	void Update () {
		if (!jittering) return;
		float t = Time.time * frequency;
		if (jitterType == JitterType.STAB) {
			transform.position = restPos + direction * (Mathf.Sin(t) * amount);
		} else {
			transform.position = anchorPos + new Vector3(Mathf.Sin(t), Mathf.Sin(t * 1.7f), 0f) * amount;
		}
	}
}
