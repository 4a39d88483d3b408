/*
 * Fills the tooltip panel from a BuildAction with a title, description and cost text, then tints
 * its Image by whether the GameController reports the action as affordable. Show fetches the
 * controller and Image again on every call, so no setup step is needed first, while Hide only
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls rendering a tooltip panel when buttons are mouse-overed
/// </summary>
[RequireComponent(typeof(Image))]
public class TooltipPanel : MonoBehaviour {
    public Text title;
    public Text description;
    public Text cost;
    /// <summary>
    /// Background tint when the action can be bought; badColor is used when it cannot.
    /// </summary>
    public Color goodColor;
    public Color badColor;
    private Image image;
    private GameController gc;

    public void Show(BuildAction action) {
        // Fetch GameController
        gc = Utils.GetGameController();
        // Get components
        image = GetComponent<Image>();
        // Set sub-component's text content
        if (action.titleOverride.Length > 0) {
            title.text = action.titleOverride;
        } else {
            // An empty titleOverride falls back to the prefab's name.
            title.text = action.prefab.name;
        }
        description.text = action.description;
        // Build cost string
        cost.text = BuildCostString(action.cost);
        // set background color based on whether we can afford it
        if (gc.CanBuyBuildAction(action)) {
            image.color = goodColor;
        } else {
            image.color = badColor;
        }
        // Activate me 
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Lists only positive food, stone and wood amounts, in that fixed order; e.g. food 0, stone 3,
    /// wood 5 gives "3 Stone, 5 Wood".
    /// </summary>
    private static string BuildCostString(ResourceData cost) {
        string s = string.Empty;
        // An empty cost leaves the cost text blank.
        if (cost.Empty()) {
            return s;
        }
        // Counts parts already written, so ", " goes only before a second or later part.
        int n = 0;
        if (cost.food > 0) {
            s += cost.food + " Food";
            n += 1;
        }
        if (cost.stone > 0) {
            if (n > 0) {
                s += ", ";
            }
            s += cost.stone + " Stone";
            n += 1;
        }
        if (cost.wood > 0) {
            if (n > 0) {
                s += ", ";
            }
            s += cost.wood + " Wood";
            n += 1;
        }
        return s;
    }
}
