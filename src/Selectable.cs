/*
 * Holds a selectable object's selection flag, status text and build info, and relays player
 * commands from the selection controller to whatever subscribed to its three events.
 */
using UnityEngine;

public class Selectable : MonoBehaviour {

	public BuildStatus.Info buildStatusInfo = new BuildStatus.Info();
	public BuildAction[] buildActions;
	public bool selected = false;

	string status;

	/// <summary>
	/// Handlers receive a world position, a clicked object or a chosen build action; Worker
	/// subscribes to all three in its Start.
	/// </summary>
	public delegate void WorldClickActionHandler(Vector3 worldPosition);
	public delegate void ObjectClickActionHandler(GameObject obj);
	public delegate void BuildActionHandler(BuildAction action);

	public event WorldClickActionHandler worldClickActionHandler;

	public event ObjectClickActionHandler objectClickActionHandler;

	public event BuildActionHandler buildActionHandler;

	public void SetStatus(string status) {
		this.status = status;
	}

	public string GetStatus() {
		return status;
	}

	public BuildStatus.Info GetBuildStatusInfo() {
		return buildStatusInfo;
	}

	public BuildAction[] GetBuildActions() {
		return buildActions;
	}

	/// <summary>
	/// Bounds come from a BoxCollider2D when one is present; otherwise a zero-size Bounds at the
	/// origin is returned, so selection markers collapse onto that point.
	/// </summary>
	public Bounds GetBounds() {
		if (GetComponent<BoxCollider2D>()) {
			BoxCollider2D col = GetComponent<BoxCollider2D>();
			return col.bounds;
		}
		return new Bounds();
	}

	public void OnSelect() {
		selected = true;
	}

	public void OnDeselect() {
		selected = false;
	}

	/// <summary>
	/// Raises the event only when something subscribes, so a Selectable with no subscriber ignores
	/// commands.
	/// </summary>
	public void OnWorldClickAction(Vector3 worldPos) {
		if (worldClickActionHandler != null) worldClickActionHandler(worldPos);
	}

	public void OnObjectClickAction(GameObject obj) {
		if (objectClickActionHandler != null) objectClickActionHandler(obj);
	}

	public void OnBuildActionSelected(BuildAction action) {
		if (buildActionHandler != null) buildActionHandler(action);
	}

}
