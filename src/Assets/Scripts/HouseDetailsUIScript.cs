/*
 * Shows the current save's price breakdown and animates the panel in and out. Awake fills the
 * texts once: renovation is Investment minus OriginalPrice, target profit is 10% of Investment and
 * the total is 110%, so an Investment of 200000 shows 20,000 and 220,000. It also records the
 * canvas sorting order so ShowPanel can raise it and HidePanel can restore it.
 */
using UnityEngine;

public class HouseDetailsUIScript : MonoBehaviour
{

    public HFAnimUIObjectScript anim;

    public Canvas canvas;
    private int sortingOrder = 0;

    public HFTextUIHelper renovationText;
    public HFTextUIHelper investmentText;
    public HFTextUIHelper TargetProfitText;
    public HFTextUIHelper TotalPriceText;

    private void Awake()
    {
        // The "#,###" format turns 0 into an empty string, so equal values are written as "0"
        // explicitly.
        if (ManagerScript.S.SaveState.Investment != ManagerScript.S.SaveState.OriginalPrice)
            renovationText.text = (ManagerScript.S.SaveState.Investment - ManagerScript.S.SaveState.OriginalPrice).ToString("#,###");
        else
            renovationText.text = "0";

        investmentText.text = ManagerScript.S.SaveState.OriginalPrice.ToString("#,###");
        // The cast truncates, so an Investment of 12345 gives 1234.
        TargetProfitText.text = ((int)(ManagerScript.S.SaveState.Investment * 0.1f)).ToString("#,###");
        TotalPriceText.text = ((int)(ManagerScript.S.SaveState.Investment * 1.1f)).ToString("#,###");

        canvas = gameObject.GetComponent<Canvas>();
        sortingOrder = canvas.sortingOrder;
    }

    public void TogglePanel(bool fromOfferUI)
    {
        // Toggling uses activeInHierarchy, the same check that makes ShowPanel and HidePanel do
        // nothing when already in that state.
        if (gameObject.activeInHierarchy)
        {
            HidePanel();
        }
        else
        {
            ShowPanel(fromOfferUI);
        }
    }

    public void HidePanel()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // The order is restored before the disappear animation; the object is deactivated only
        // when the animation's callback runs.
        canvas.sortingOrder = sortingOrder;
        anim.PlayObjectDisappearAnim(() =>
        {
            gameObject.SetActive(false);
        }, 3f);
    }

    public void ShowPanel(bool fromOfferUI)
    {
        if (gameObject.activeInHierarchy)
            return;

        gameObject.SetActive(true);

        // The whole canvas was sortingorder 1
        // Bring this up by a bit while this is open
        if (fromOfferUI)
        {
            // When opened from the offer UI, the panel draws 3 above its stored order until it is
            // hidden.
            canvas.sortingOrder = sortingOrder + 3;
        }

        anim.PlayObjectAppearAnim(() => {}, 3f);
    }
}
