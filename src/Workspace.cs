/*
 * Marks a workspot as reserved or free through Acquire and Release; Start gives it a small
 * collider on layer 10 so Worker's layer-masked overlap search finds it.
 */
using UnityEngine;

public class Workspace : MonoBehaviour {

	bool available = true;

	public bool Available() {
		return available;
	}

	public void Acquire() {
		available = false;
	}

	public void Release() {
		available = true;
	}

	void Start () {
		gameObject.AddComponent<BoxCollider2D>();
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		gameObject.layer = 10; //workspots are a raycast layer
	}
}
