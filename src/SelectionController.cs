/*
 * Turns mouse input into selection, commands and building placement. In default mode a left click
 * selects the Selectable under the cursor and tells the view and panel, and a right click sends a
 * world or object command to the current selection. StartPlacingAction switches to placement mode,
 * where a ghost instance follows the cursor until a left click turns it into a build site or a
 * right click discards it.
 */
using UnityEngine;

public class SelectionController : MonoBehaviour {

	public SelectionView view;
	public SelectionPanel panel;

	public BuildSite buildSitePrefab;

	/// <summary>
	/// Currently selected object; null when nothing is selected, and the only receiver of
	/// right-click commands.
	/// </summary>
	private Selectable current;
	private Mode mode;
	private GameObject objectToPlace;
	private BuildAction pendingBuildAction = null;
	private GameController gc;
	private GameController.OnBuildSiteCreated onBuildSiteCreated;

	enum Mode {
		DEFAULT,
		PLACING_PREFAB,
	}

	/// <summary>
	/// Placement stays pending until a left click places it or a right click cancels it; the
	/// callback receives the created BuildSite only when placement succeeds.
	/// </summary>
	public void StartPlacingAction(BuildAction action, GameController.OnBuildSiteCreated callback) {
		mode = Mode.PLACING_PREFAB;
		pendingBuildAction = action;
		objectToPlace = GameObject.Instantiate(action.prefab);
		objectToPlace.name = action.prefab.name;
		onBuildSiteCreated = callback;
	}

	// Use this for initialization
	void Start () {
		gc = Utils.GetGameController();
	}
	
	// Update is called once per frame
	void Update () {
		// The ghost tracks the cursor every frame, so its position is already current when a left
		// click runs TryPlacement below.
		if (objectToPlace != null) {
			Vector3 mousePos = Input.mousePosition;
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, Camera.main.nearClipPlane));
			worldPos.z = 0f; //force worldPos onto 2d plane because ScreenToWorldPoint is lameand will do it sometimes
			objectToPlace.transform.position = worldPos;
		}
		if (Input.GetMouseButtonDown(0)) {
			if (mode == Mode.PLACING_PREFAB) {
				TryPlacement();
			} else {
				TrySelection();
			}
		} else if (Input.GetMouseButtonDown(1)) {
			if (mode == Mode.PLACING_PREFAB) {
				DiscardPlacement();
			} else {
				TryAction();
			}
		}
	}

	void TryPlacement() {

		if (objectToPlace.transform.position.x < GameController.MIN_BOUNDS.x 
		    || objectToPlace.transform.position.x > GameController.MAX_BOUNDS.x
		    || objectToPlace.transform.position.y > GameController.MIN_BOUNDS.y
		    || objectToPlace.transform.position.y < GameController.MAX_BOUNDS.y) return;

		// A zero-length ray from the ghost's position checks for a collider at that point;
		// anything there blocks placement.
		RaycastHit2D hit = Physics2D.Raycast(objectToPlace.transform.position, Vector3.up, 0f);
		if (hit.collider == null) {
			PlaceBuilding();
		} else {
			Debug.Log("Cant place building: " + hit.collider.gameObject);
		}
	}

	void PlaceBuilding() {
		BuildSite buildSite = GameObject.Instantiate(buildSitePrefab);
		buildSite.name = buildSitePrefab.name;
		buildSite.transform.position = objectToPlace.transform.position;
		buildSite.pendingBuilding = objectToPlace.GetComponent<Building>();

		// The ghost is hidden rather than destroyed because the build site keeps its Building
		// component as pendingBuilding.
		objectToPlace.SetActive(false);
		if (pendingBuildAction != null) {
			// Cost is taken only once placement succeeds, so cancelling with a right click charges
			// nothing.
			gc.RemoveResources(pendingBuildAction.cost);
		}
		if (onBuildSiteCreated != null) {
			onBuildSiteCreated(buildSite);
		}
		pendingBuildAction = null;
		objectToPlace = null;
		mode = Mode.DEFAULT;
	}

	void DiscardPlacement() {
		if (objectToPlace) {
			Destroy(objectToPlace);
		}
		pendingBuildAction = null;
		objectToPlace = null;
		mode = Mode.DEFAULT;
	}

	void TryAction() {
		if (!current) return;
		Vector3 mousePos = Input.mousePosition;
		//prevent clicking from impacting the world if you click in the UI
		Rect invalidArea = panel.GetComponent<RectTransform>().rect;
		if (invalidArea.Contains(mousePos)) return;

		RaycastHit2D hit = MouseRaycast();
		if (hit.collider != null) {
			current.OnObjectClickAction(hit.collider.gameObject);
		} else {
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, Camera.main.nearClipPlane));
			current.OnWorldClickAction(worldPos);
		}
	}

	void TrySelection() {
		Vector3 mousePos = Input.mousePosition;
		//prevent clicking from impacting the world if you click in the UI
		Rect invalidArea = panel.GetComponent<RectTransform>().rect;
		if (invalidArea.Contains(mousePos)) return;

		RaycastHit2D hit = MouseRaycast();
		if (hit.collider != null) {
			GameObject obj = hit.collider.gameObject;
			Selectable target = obj.GetComponent<Selectable>();
			// Clicking the already selected object, or an object without a Selectable, changes
			// nothing.
			if (target && target != current) {
				view.SelectObject(target);
				panel.SelectObject(target);
				target.OnSelect();
				if (current) {
					current.OnDeselect();
				}
				current = target;
			}
		} else {
			Deselect();
			if (current) {
				current.OnDeselect();
			}
			current = null;
		}
	}

	void Deselect() {
		panel.Deselect();
		view.Deselect();
	}

	static RaycastHit2D MouseRaycast() {
		Vector3 mousePos = Input.mousePosition;
		// Casts from the camera through the cursor with unlimited length and returns the first 2D
		// hit, whose collider is null when nothing is there.
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		return Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);
	}

}
