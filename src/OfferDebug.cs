using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Operator panel over the offer screen (child 0, shown in debug builds): what is behind the offer on show - the
// buyer's characteristics and scores, its bonus, value and profit - and the appraisal of the player's house
// (original price, problem-area penalty, stars bonus), refreshed whenever an offer value is computed (Offer.GetOfferValue).
public class OfferDebug : MonoBehaviour
{
    public static OfferDebug Instance;

    GameObject panel;
    Text info;
    int shownOffer = -1;

    void Awake()
    {
        Instance = this;
        panel = transform.GetChild(0).gameObject;
        info = panel.GetComponentInChildren<Text>(true);
        panel.SetActive(false);
    }

    // offerNumber 0 is the offer on the table, n the nth of the house's earlier offers.
    public void ShowValues(int offerNumber)
    {
        SaveState saveState = ManagerScript.S.SaveState;
        Offer offer = null;
        if (offerNumber == 0)
        {
            if (saveState.Offers.Count > 0) offer = saveState.Offers[0];
        }
        else
        {
            List<Offer> legacyOffers = ManagerScript.S.OfferManagerGetLegacyOffers((int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y);
            if (legacyOffers != null && offerNumber <= legacyOffers.Count) offer = legacyOffers[offerNumber - 1];
        }
        if (offer == null || !Debug.isDebugBuild)
        {
            CloseDebugInfo();
            return;
        }
        shownOffer = offerNumber;
        info.text = "Offer " + offerNumber + " (" + offer.CurrentOfferState + ")"
            + "\nFamily: " + offer.OfferFamilySizeChar + "  Job: " + offer.OfferJobChar
            + "\nLifestyle: " + offer.OfferLifestyle1Char + ", " + offer.OfferLifestyle2Char + "  Aesthetics: " + offer.OfferAestheticsChar
            + "\nScores: " + string.Join(", ", offer.Score ?? new float[0])
            + "\nBonus: " + offer.OfferBonus + "  Value: " + offer.OfferValue + "  Profit: " + (offer.OfferValue - saveState.Investment)
            + "\n" + Appraisal(saveState);
        panel.SetActive(true);
    }

    public void SetValues()
    {
        if (panel.activeSelf)
        {
            ShowValues(shownOffer);
        }
    }

    public void CloseDebugInfo()
    {
        shownOffer = -1;
        panel.SetActive(false);
    }

    static string Appraisal(SaveState saveState)
    {
        int problemAreas = saveState.ProblemAreas.FindAll(x => x.z > 0).Count;
        return "Original price: " + saveState.OriginalPrice + "  Investment: " + saveState.Investment
            + "\nProblem areas: " + problemAreas + " (-" + problemAreas * ManagerScript.PROBLEM_AREA_PERCENT_PENALTY + "%)"
            + "  Stars bonus: +" + ManagerUIScript.S.GetStars() + "%";
    }
}
