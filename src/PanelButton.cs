using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A build action's button in the selection panel: the pointer over it shows the action's tooltip,
/// and a click calls back.
/// </summary>
public class PanelButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

	BuildAction buildAction;
	TooltipPanel tooltipPanel;
	System.Action callback;

	public void SetBuildAction(BuildAction action) {
		buildAction = action;
	}

	public void SetTooltipPanel(TooltipPanel panel) {
		tooltipPanel = panel;
	}

	public void SetCallback(System.Action callback) {
		this.callback = callback;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		tooltipPanel.Show(buildAction);
	}

	public void OnPointerExit(PointerEventData eventData) {
		tooltipPanel.Hide();
	}

	public void OnPointerClick(PointerEventData eventData) {
		callback();
	}
}
