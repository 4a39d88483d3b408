using UnityEngine;

/// <summary>
/// Where a placed building is built: each work tick is one step, and after buildSteps the pending
/// building stands in its place, operational, and the site is gone.
/// </summary>
[RequireComponent(typeof(Selectable))]
public class BuildSite : MonoBehaviour {

	public Building pendingBuilding;
	public int buildSteps = 5;

	BuildStatus.Info info;

	// Use this for initialization
	void Start () {
		// The selectable's info carries the progress, so the panel shows it when the site is selected.
		info = GetComponent<Selectable>().GetBuildStatusInfo();
		info.total = buildSteps;
	}

	public void TickBuild() {
		info.done += 1;
		if (info.done >= info.total) {
			pendingBuilding.operational = true;
			pendingBuilding.gameObject.SetActive(true);
			Destroy(gameObject);
		}
	}
}
