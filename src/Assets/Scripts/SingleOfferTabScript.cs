/*
 * Shows one purchase offer as a list tab: the family name, the offer amount, the percent
 * difference from the list price, and a countdown, with background colours for the selected,
 * highlighted and normal states. The parent OfferHouseTabButtonScript assigns each tab an index
 * through SetOfferTabIndex, and a click reports that index back. Deactivate stops the tab's clock
 * and its clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SingleOfferTabScript : MonoBehaviour
{

    public Image background;
    public Image positiveIcon;
    public Image negativeIcon;
    public Text profitAmount;
    public Text offerAmount;
    public Text familyName;
    public Text timeRemaining;

    public Color selectedColor;
    public Color highlightedColor;
    public Color deactivatedColor;

    public Button myButton;


    OfferHouseTabButtonScript offerHouseTabButtonScript;

    bool selected;
    bool highlighted;
    bool deactivated;
    Offer myOffer;

    int offerTabIndex;

    /// <summary>
    /// Refreshes the countdown once per second until CurrentTime reaches OfferEndTime; after that,
    /// the label keeps its last value.
    /// </summary>
    IEnumerator UpdateClock()
    {
        while (myOffer.OfferEndTime > ManagerScript.S.CurrentTime)
        {
            timeRemaining.gameObject.GetComponent<HFTextUIHelper>().text = ManagerUIScript.S.FormatTime((float)(myOffer.OfferEndTime - ManagerScript.S.CurrentTime));
            yield return new WaitForSeconds(1.0f);
        }
        yield return null;
    }

    public void SetOffer(Offer o, int listAmount)
    {
        
        myOffer = o;
        familyName.gameObject.GetComponent<HFTextUIHelper>().text = ManagerScript.S.FamilyNames[myOffer.FamilyID];
        offerAmount.gameObject.GetComponent<HFTextUIHelper>().text = myOffer.OfferValue.ToString("C0");

        // Rounds to one decimal place. Example: an offer of 102,370 against a list price of
        // 100,000 gives 2.37 with remainder 0.07, so 2.3 + 0.1 = 2.4. For negative values the C#
        // remainder is negative, so -1.27 becomes -1.2.
        float percentageAmt = (float)myOffer.OfferValue / (float)listAmount * 100f - 100f;
        float remainder = percentageAmt % .1f;
        percentageAmt -= remainder;
        if(remainder >= .05f)
        {
            percentageAmt += .1f;
        }

        // Zero counts as profit and shows "+0%", because the "0.#" format drops a zero decimal.
        if(percentageAmt >= 0.0f)
        {
            profitAmount.gameObject.GetComponent<HFTextUIHelper>().text = "+" + percentageAmt.ToString("0.#") + "%";
            profitAmount.color = Color.green;
            positiveIcon.enabled = true;
            negativeIcon.enabled = false;
        }
        else
        {
            profitAmount.gameObject.GetComponent<HFTextUIHelper>().text = percentageAmt.ToString("0.#") + "%";
            profitAmount.color = Color.red;
            positiveIcon.enabled = false;
            negativeIcon.enabled = true;
        }

        // Started by name so that Deactivate and OnDisable can stop it by the same name.
        StartCoroutine("UpdateClock");
        Deselect();
        RemoveHighlight();

    }

    public void SetOfferTabIndex(int index, OfferHouseTabButtonScript parent)
    {
        offerTabIndex = index;
        offerHouseTabButtonScript = parent;
        // Clearing the listeners first stops a reused tab from also firing its old listeners.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(() => {

            AudioManager.S.PlayUISound(AudioManager.UISoundType.SIDEBAR_CHOOSE);
            offerHouseTabButtonScript.SelectedOffer(offerTabIndex);
        });
    }

    public void Highlight()
    {
        highlighted = true;
        if (!selected)
        {

            background.color = highlightedColor;
        }
    }

    public void RemoveHighlight()
    {
        highlighted = false;
        if (!selected)
        {
            background.color = Color.white;
        }
    }

    public void Select()
    {
        selected = true;
        background.color = selectedColor;
    }

    /// <summary>
    /// A deactivated tab keeps its current colour; any other tab falls back to the highlight colour
    /// or to white.
    /// </summary>
    public void Deselect()
    {
        selected = false;
        if (deactivated)
        {
            return;
        }
        if (highlighted)
        {
            background.color = highlightedColor;
        }
        else
        {
            background.color = Color.white;
        }
    }

    public void Deactivate()
    {
        myButton.onClick.RemoveAllListeners();
        // Hides the shared accept/reject panel only when it was open for this tab's index.
        if (offerTabIndex == this.offerHouseTabButtonScript.currentConfirmSlot)
        {
            offerHouseTabButtonScript.rejectAcceptPanel.SetActive(false);
        }
        StopCoroutine("UpdateClock");
        deactivated = true;
    }

    public void OnDisable()
    {
        if (!deactivated)
        {
            StopCoroutine("UpdateClock");
        }
    }
}
