using UnityEngine;

/// <summary>
/// The four corners of a bounds in the x-y plane, the frame that SelectionView draws.
/// </summary>
public struct Corners {

	public Vector3 topLeft, topRight;
	public Vector3 bottomLeft, bottomRight;

	public static Corners FromBounds(Bounds bounds) {
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		Corners corners;
		corners.topLeft = new Vector3(min.x, max.y, bounds.center.z);
		corners.topRight = new Vector3(max.x, max.y, bounds.center.z);
		corners.bottomLeft = new Vector3(min.x, min.y, bounds.center.z);
		corners.bottomRight = new Vector3(max.x, min.y, bounds.center.z);
		return corners;
	}
}
