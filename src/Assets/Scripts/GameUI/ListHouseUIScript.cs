/*
 * Fills the panel shown before listing a house: the asking price, a market-heat message with the
 * minutes between offers, zero to three profit stars with a matching message, and whether the List
 * button can be pressed. Setup reads shared state from the ManagerScript.S and ManagerUIScript.S
 * singletons and ends by playing the fanfare appear animation. HideListFanfare plays the disappear
 * animation and hands GameUIScript.S.Cancel to it as the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListHouseUIScript : MonoBehaviour
{
    public GameObject[] stars = new GameObject[3];
    public GameObject loadingIcon;    // reference to the loadingIcon
    public Text housePriceText;
    public GameObject listHouseFanfare;
    public GameObject noProfitMsg;
    public GameObject lowProfitMsg;
    public GameObject midProfitMsg;
    public GameObject hiProfitMsg;
    public Text hintText;
    public GameObject marketMsg;

    private ulong waitingTime;

    private Animator anim;

    private void OnDisable()
    {
        // Hiding the loading icon whenever the panel is disabled means it starts hidden the next
        // time the panel is enabled.
        loadingIcon.SetActive(false);
    }

    public void Setup()
    {
        float marketFrequency = ManagerScript.S.AppraiseManagerGetCurrentMarketFrequency(ManagerScript.S.CurrentNeighborhoodID);
        int currentStarsNum = ManagerUIScript.S.GetStars();
        // The save state is used only when its owned-house x matches the current neighborhood and
        // its y matches the current house; otherwise state is null.
        SaveState state = (ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID) ? ManagerScript.S.SaveState : null;
        // The asking price is the investment plus 10 percent, rounded to the nearest whole number;
        // for example, an investment of 150000 gives 165000.
        int housePrice = Mathf.RoundToInt(state.Investment * 1.1f);

        // Set the price of the house
        housePriceText.gameObject.GetComponent<HFTextUIHelper>().text = housePrice.ToString("#,###");

        // Market frequency is compared by exact equality against five levels from 1.2 down to 0.8.
        // Each level picks index 0 to 4 in the offer-schedule minutes table and a localized
        // message with an English fallback. Any other value leaves waitingTime at its previous
        // value and the message unchanged.
        if (marketFrequency == 1.2f)
        {
            waitingTime = OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[0];
            marketMsg.GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("fireMarket", GameTextManager.GameTextType.game, "Market is On Fire!");
        }
        else if (marketFrequency == 1.1f)
        {
            waitingTime = OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[1];
            marketMsg.GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("hotMarket", GameTextManager.GameTextType.game, "Market is Hot!");
        }
        else if (marketFrequency == 1f)
        {
            waitingTime = OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[2];
            marketMsg.GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("warmMarket", GameTextManager.GameTextType.game, "Market is Warm!");
        }
        else if (marketFrequency == 0.9f)
        {
            waitingTime = OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[3];
            marketMsg.GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("coldMarket", GameTextManager.GameTextType.game, "Market is Cold!");
        }
        else if (marketFrequency == 0.8f)
        {
            waitingTime = OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[4];
            marketMsg.GetComponent<HFTextUIHelper>().text = GameTextManager._instance.GetText("freezingMarket", GameTextManager.GameTextType.game, "Market is Freezing!");
        }

        // waitingTime fills the {0} placeholder of the localized hint.
        hintText.gameObject.GetComponent<HFTextUIHelper>().text = string.Format(GameTextManager._instance.GetText("offersAppear", GameTextManager.GameTextType.game, "Offer appears every {0} minutes"), waitingTime);

        // Each case turns on exactly one profit message and the first n stars; a star count
        // outside 0 to 3 changes none of them.
        switch (currentStarsNum)
        {
            case 0:
                noProfitMsg.SetActive(true);
                lowProfitMsg.SetActive(false);
                midProfitMsg.SetActive(false);
                hiProfitMsg.SetActive(false);
                stars[0].SetActive(false);
                stars[1].SetActive(false);
                stars[2].SetActive(false);
                break;
            case 1:
                noProfitMsg.SetActive(false);
                lowProfitMsg.SetActive(true);
                midProfitMsg.SetActive(false);
                hiProfitMsg.SetActive(false);
                stars[0].SetActive(true);
                stars[1].SetActive(false);
                stars[2].SetActive(false);
                break;
            case 2:
                noProfitMsg.SetActive(false);
                lowProfitMsg.SetActive(false);
                midProfitMsg.SetActive(true);
                hiProfitMsg.SetActive(false);
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                stars[2].SetActive(false);
                break;
            case 3:
                noProfitMsg.SetActive(false);
                lowProfitMsg.SetActive(false);
                midProfitMsg.SetActive(false);
                hiProfitMsg.SetActive(true);
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                stars[2].SetActive(true);
                break;
        }

        // If the current house has renovations, we don't allow player to list it
        if(ManagerScript.S.Renovations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID ) > -1 
            || (ManagerScript.S.ConsultedRenovation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.ConsultedRenovation.House ==ManagerScript.S.CurrentHouseID))
        {
            // disable List button
            GameUIScript.S.ToggleListButtonInteractable(false);
        }
        else
        {
            // enable List button
            GameUIScript.S.ToggleListButtonInteractable(true);
        }

        // The fanfare is shown only after the price, messages, stars and List button state are all
        // set.
        ShowListHouseFanfare();
    }

    public void ShowListHouseFanfare()
    {
        listHouseFanfare.SetActive(true);
        listHouseFanfare.GetComponent<HFAnimUIObjectScript>().PlayObjectAppearAnim(delegate { }, 0);
    }

    public void HideListFanfare()
    {
        // Cancel is passed as the callback rather than called here, so it runs when the animation
        // script invokes it.
        listHouseFanfare.GetComponent<HFAnimUIObjectScript>().PlayObjectDisappearAnim(delegate{ GameUIScript.S.Cancel(); }, 2);
    }
}
