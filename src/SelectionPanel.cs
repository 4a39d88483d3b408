/*
 * Shows the selected object's name and status, and either its build progress or a row of buttons
 * for its build actions. SelectObject rebuilds the buttons from the Selectable's actions and each
 * button routes back to that Selectable's build action event; Deselect clears everything and hides
 * the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionPanel : MonoBehaviour {

	public Text title, status;
	public TooltipPanel tooltipPanel;
	public GameObject buttonContainer;
	public GameObject panelButtonPrefab;
	public BuildStatus buildStatus;

	Selectable selected;
	public string defaultText = "No selection";
	List<GameObject> panelButtons = new List<GameObject>();
	List<BuildAction> currentBuildActions = new List<BuildAction>();

	// Update is called once per frame
	void Update () {
		// Unity's null check also matches a destroyed object, so a selection destroyed while shown
		// makes the panel deselect and hide itself.
		if (selected == null) {
			Deselect();
			return;
		}
		if (selected) {
			title.text = selected.gameObject.name;
			status.text = selected.GetStatus();

			var buildStatusInfo = selected.GetBuildStatusInfo();
			// While a build is active the buttons are hidden and the tooltip closed, so no build
			// action can be picked from the panel.
			if (buildStatusInfo.Active()) {
				buttonContainer.gameObject.SetActive(false);
				buildStatus.gameObject.SetActive(true);
				buildStatus.ShowBuildStatusInfo(buildStatusInfo);
				tooltipPanel.Hide();
			} else {
				buttonContainer.gameObject.SetActive(true);
				buildStatus.gameObject.SetActive(false);
			}
		}
	}

	public void SelectObject(Selectable selectable) {
		gameObject.SetActive(true);
		selected = selectable;

		ClearActionButtons();
		currentBuildActions = new List<BuildAction>(selected.GetBuildActions());
		CreateActionButtons();
	}

	public void Deselect() {
		status.text = string.Empty;
		title.text = defaultText;
		ClearActionButtons();
		selected = null;
		gameObject.SetActive(false);
	}

	void ClearActionButtons() {
		foreach (var btn in panelButtons) {
			Destroy(btn);
		}
		panelButtons.Clear();
	}

	void CreateActionButtons() {
		int left = 10;
		int padding = 16;
		float width = panelButtonPrefab.GetComponent<RectTransform>().rect.width;
		for (int i = 0; i < currentBuildActions.Count; i++) {
			GameObject child = Instantiate(panelButtonPrefab, buttonContainer.transform);
			PanelButton uiComp = child.GetComponent<PanelButton>();
			var buildAction = currentBuildActions[i];
			uiComp.SetBuildAction(buildAction);
			uiComp.SetTooltipPanel(tooltipPanel);
			// The lambda captures the per-iteration local buildAction, so each button reports its
			// own action rather than the last one.
			uiComp.SetCallback(() => OnButtonClicked(buildAction));
			panelButtons.Add(child);
			RectTransform rt = child.GetComponent<RectTransform>();
			rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, left, width);
			// Buttons are laid out left to right: with a prefab width of 50 the insets are 10, 76
			// and 142.
			left += padding + (int) width;
		}
	}

	void OnButtonClicked(BuildAction action) {
		if (selected) {
			selected.OnBuildActionSelected(action);
		}
	}

}
