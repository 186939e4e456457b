using UnityEngine;

// This script manages the popup window of the Neighborhood Stats UI in the Location Intel System
public class NeighborhoodStatsUIScript : MonoBehaviour
{
    // Main popup, button objects
    public GameObject button;
    public GameObject popup;

    // Popup, button object animation
    public HFAnimUIObjectScript buttonAnim;
    public HFAnimUIObjectScript popupAnim;

    // Popup button text
    public HFTextUIHelper buttonText;

    // Popup bubble texts
    public HFTextUIHelper popupText;

    // The current state of the UI
    STATE currentState = STATE.HIDDEN;

    // Control to prevent UI from clicking through it's panels when animating
    bool animating;

    // States of the popup UI, either Income or Architecture premiums or hidden
    enum STATE
    {
        HIDDEN,
        INCOME,
        ARCHITECTURE
    }

    // Income premium button UI
    public void ShowAvgIncome()
    {
        // Check if it is currently Income UI or Library is open
        if (currentState == STATE.INCOME || GameUIScript.S.GameSelectionClosing())
            return;

        // The state is set before the animations run, so a second tap during them returns early.
        currentState = STATE.INCOME;
        Show(() =>
        {
            // Set average income texts based on rating
            switch (ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].AvgIncomeRating)
            {
                // Ratings outside 1 to 5 keep the previous texts.
                case 1:
                    buttonText.text = GameTextManager._instance.GetText("veryLowIncome", GameTextManager.GameTextType.game, "Very Low Income");
                    popupText.text = GameTextManager._instance.GetText("veryLowTooltip", GameTextManager.GameTextType.game, "Renovate using the cheapest materials in this Very Low budget neighborhood");
                    break;
                case 2:
                    buttonText.text = GameTextManager._instance.GetText("lowIncome", GameTextManager.GameTextType.game, "Low Income");
                    popupText.text = GameTextManager._instance.GetText("lowTooltip", GameTextManager.GameTextType.game, "Renovate using cheaper materials in this Low budget neighborhood");
                    break;
                case 3:
                    buttonText.text = GameTextManager._instance.GetText("mediumIncome", GameTextManager.GameTextType.game, "Medium Income");
                    popupText.text = GameTextManager._instance.GetText("mediumTooltip", GameTextManager.GameTextType.game, "Renovate using mid-tier materials in this Medium budget neighborhood");
                    break;
                case 4:
                    buttonText.text = GameTextManager._instance.GetText("highIncome", GameTextManager.GameTextType.game, "High Income");
                    popupText.text = GameTextManager._instance.GetText("highTooltip", GameTextManager.GameTextType.game, "Renovate using expensive materials in this High budget neighborhood");
                    break;
                case 5:
                    buttonText.text = GameTextManager._instance.GetText("veryHighIncome", GameTextManager.GameTextType.game, "Very High Income");
                    popupText.text = GameTextManager._instance.GetText("veryHighTooltip", GameTextManager.GameTextType.game, "Renovate using the most expensive materials in this Very High budget neighborhood");
                    break;
                default:
                    break;
            }
        });
    }

    // Architecture premium button UI
    public void ShowArchitecture()
    {
        // Check if it is currently Architecture UI or Library is open
        if (currentState == STATE.ARCHITECTURE || GameUIScript.S.GameSelectionClosing())
            return;

        currentState = STATE.ARCHITECTURE;
        Show(() =>
        {
            // Set architecture texts based on rating
            switch (ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].Architecture)
            {
                // Only the exact strings "Modern" and "Traditional" match. Any other value keeps
                // the previous texts.
                case "Modern":
                    buttonText.text = GameTextManager._instance.GetText("contemporary", GameTextManager.GameTextType.game, "Very Low Income");
                    popupText.text = GameTextManager._instance.GetText("contemporaryTooltip", GameTextManager.GameTextType.game, "Buyers prefer Modern and Mid - Century Modern staging in this New Age neighborhood");
                    break;
                case "Traditional":
                    buttonText.text = GameTextManager._instance.GetText("classic", GameTextManager.GameTextType.game, "Low Income");
                    popupText.text = GameTextManager._instance.GetText("classicTooltip", GameTextManager.GameTextType.game, "Buyers prefer Traditional and French Country staging in this Conservative neighborhood");
                    break;
                default:
                    break;
            }
        });
    }

    // This function shows this UI when changing houses
    void Show(System.Action onShowing)
    {
        // If another UI is showing, call hide first, then receive onShowing callback
        if (button.activeSelf)
        {
            // Hide the visible button first and fill in the new texts only once it is gone. The
            // outgoing button never shows the new texts, and the incoming one has them before it
            // appears.
            Hide(() =>
            {
                onShowing();
                Show();
            });
        }
        else // If it's hidden, receive onShowingCallback, then Show() animed
        {
            onShowing();
            Show();
        }
    }

    // This function handles the animation of the button while it shows
    void Show()
    {
        // Activate before animating. PlayObjectAppearAnim only starts its coroutine when the
        // object is active in the hierarchy.
        button.SetActive(true);
        buttonAnim.PlayObjectAppearAnim(() => { });
    }

    // This function hides the whole UI
    public void Hide(bool immediate = false)
    {
        // The animated path returns before the animations finish. The state becomes HIDDEN at once
        // either way.
        if (!immediate)
            Hide(() => { });
        else
        {
            button.SetActive(false);
            popup.SetActive(false);
        }

        currentState = STATE.HIDDEN;
    }

    // This function hides the whole UI
    void Hide(System.Action onHiding)
    {
        // Animate the hidden button
        animating = true;
        // Popup and button animate out at the same time. Each callback clears animating.
        if (popup.activeSelf)
        {
            popupAnim.PlayObjectDisappearAnim(() =>
            {
                popup.SetActive(false);
                animating = false;
            });
        }

        // Set UI off and deactivate
        if (button.activeSelf)
        {
            buttonAnim.PlayObjectDisappearAnim(() =>
            {
                button.SetActive(false);
                // onHiding runs only from the button's callback, so it fires only if the button
                // was active.
                onHiding();
                animating = false;
            });
        }
    }

    // This function toggles the popup on and off
    public void TogglePopupPanel()
    {
        // Set the flag before starting, so taps made during the animation are ignored until the
        // callback clears it.
        if (GameUIScript.S.GameSelectionAnimating() || animating)
            return;

        animating = true;
        if (!popup.activeSelf) // Set popup active
        {
            // Activate before animating, so the callback coroutine can start and clear animating.
            popup.SetActive(true);
            popupAnim.PlayObjectAppearAnim(() => { animating = false; });
        }
        else    // Hide popup
        {
            popupAnim.PlayObjectDisappearAnim(() =>
            {
                popup.SetActive(false);
                animating = false;
            });
        }
    }
}
