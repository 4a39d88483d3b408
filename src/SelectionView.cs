/*
 * Moves four corner markers around the selected object's bounds each frame, or parks them at a
 * fixed hidden position when there is no selection.
 */
using UnityEngine;

public class SelectionView : MonoBehaviour {

	public GameObject topLeft, topRight;
	public GameObject bottomLeft, bottomRight;
	
	Selectable target;

	/// <summary>
	/// Parking spot for the markers; Update puts all four here whenever target is null, including a
	/// destroyed target.
	/// </summary>
	static Vector3 HIDDEN = new Vector3(-100f, -100f, -100f);

	// Update is called once per frame
	void Update() {
		if (target == null) {
			topLeft.transform.position = HIDDEN;
			topRight.transform.position = HIDDEN;
			bottomRight.transform.position = HIDDEN;
			bottomLeft.transform.position = HIDDEN;
			return;
		}

		Corners corners = Corners.FromBounds(target.GetBounds());

		topLeft.transform.position = corners.topLeft;
		topRight.transform.position = corners.topRight;
		bottomRight.transform.position = corners.bottomRight;
		bottomLeft.transform.position = corners.bottomLeft;
	}

	public void SelectObject(Selectable selectable) {
		target = selectable;
	}
	
	public void Deselect() {
		target = null;
	}
}
