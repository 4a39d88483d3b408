using UnityEngine;

/// <summary>
/// Moves its object along a path. The project has no pathfinding, so a path is a straight line.
/// </summary>
public class PathingBehaviour : MonoBehaviour {

	// null when there is no path.
	protected Vector3[] path;

	protected void Start () {
		path = null;
	}

	protected void StartPath(Vector3 from, Vector3 to) {
		path = new Vector3[] { from, to };
	}

	/// <summary>
	/// Moves toward the path's end by speed times the frame's time, in the x-y plane; true on arrival.
	/// </summary>
	protected bool MoveAlongPath(float speed) {
		Vector3 end = path[path.Length - 1];
		end.z = transform.position.z;
		transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
		return transform.position == end;
	}
}
