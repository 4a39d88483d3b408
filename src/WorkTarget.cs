using UnityEngine;

/// <summary>
/// Something workers work at: a resource, a build site or a building such as a Farm. Each work tick
/// adds its resourceRates to the worker's load.
/// </summary>
public class WorkTarget : MonoBehaviour {

	public enum WorkType {
		STAB,
		SWEEP
	};

	public ResourceData resourceRates = new ResourceData();
	public AudioClip workSound;
	public WorkType workType;
	// A single-workspace target holds one workspace at its own position instead of generated ones.
	public bool singleWorkspace = false;

	Workspace workspace;

	// Update is called once per frame
	void Update () {
		// The single workspace appears once the target stands in the world: a placement preview or
		// a building still on its site is active too, but not operational.
		if (singleWorkspace && workspace == null) {
			Building building = GetComponent<Building>();
			if (building == null || building.IsOperational()) {
				workspace = WorkerResourceController.CreateWorkspace(transform.position);
			}
		}
	}

	/// <summary>
	/// One spot on each side, just outside the collider.
	/// </summary>
	public Vector3[] GenerateWorkspaceLocations() {
		const float margin = 0.25f;
		Bounds bounds = GetComponent<BoxCollider2D>().bounds;
		Vector3 offset = new Vector3(bounds.extents.x + margin, 0f, 0f);
		return new Vector3[] { bounds.center - offset, bounds.center + offset };
	}
}
