using UnityEngine;

/// <summary>
/// Holds the stock and the gems, buys build actions and finds where workers deliver their loads.
/// </summary>
public class GameController : MonoBehaviour {

	/// <summary>
	/// The area where buildings may be placed: MIN_BOUNDS is its top-left corner, MAX_BOUNDS its
	/// bottom-right one.
	/// </summary>
	public static Vector3 MIN_BOUNDS = new Vector3(-6f, 4f, 0f);
	public static Vector3 MAX_BOUNDS = new Vector3(6f, -3f, 0f);

	public ResourceData resources = new ResourceData();
	public GameObject[] gemlist;
	public AudioController audioController;
	public SelectionController selectionController;
	public GameObject firstActionHint;

	public delegate void OnBuildSiteCreated(BuildSite site);

	public void AddResources(ResourceData amount) {
		resources += amount;
	}

	public void RemoveResources(ResourceData amount) {
		resources -= amount;
	}

	public bool CanBuyBuildAction(BuildAction action) {
		return resources.food >= action.cost.food && resources.stone >= action.cost.stone && resources.wood >= action.cost.wood;
	}

	/// <summary>
	/// Starts placing when the stock covers the cost; the cost is charged on placement.
	/// </summary>
	public void TryBuyBuildAction(BuildAction action, OnBuildSiteCreated callback) {
		if (CanBuyBuildAction(action)) {
			selectionController.StartPlacingAction(action, callback);
		} else {
			Debug.Log("Not enough resources for " + action.prefab.name);
		}
	}

	/// <summary>
	/// The nearest operational drop-off, or null when there is none.
	/// </summary>
	public Building GetNearestDeliveryTarget(ResourceData held, Vector3 position) {
		Building nearest = null;
		float nearestDistance = Mathf.Infinity;
		foreach (var building in FindObjectsOfType<Building>()) {
			float distance = Vector2.Distance(building.transform.position, position);
			if (building.dropOff && building.IsOperational() && distance < nearestDistance) {
				nearest = building;
				nearestDistance = distance;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The first command given hides the opening hint.
	/// </summary>
	public void StartFirstAction() {
		firstActionHint.SetActive(false);
	}
}
