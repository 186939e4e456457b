/*
 * One row of the offer simulator, showing a buyer Offer against the master manager's renovation
 * rows. AssignMaster must be called first: it rolls the offer's characteristics from the master's
 * mockNeighborhood, finds the text children and shows the characteristics. RefreshValue adds the
 * house price to every reno row's appraisal for this offer, scales the total by the market index
 * and shows the value and the profit against the reno cost. SelfDestory removes the row from the
 * master's offerBars and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class OfferSimulatorOfferUnitManager : MonoBehaviour
{
    public OfferSimulatorManager masterManager;
    public Offer myOffer;
    private Text familySizeText;
    private Text JobsText;
    private Text lifeStyle1Text;
    private Text lifeStyle2Text;
    private Text aestheticsText;
    private Text valueText;
    private Text profit;


    /// <summary>
    /// The Offer is created here so myOffer exists before AssignMaster rolls its characteristics.
    /// </summary>
    public OfferSimulatorOfferUnitManager()
    {
        myOffer = new Offer();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The child paths must exist under this object, or the later text writes and getters will
    /// fail.
    /// </summary>
    public void AssignMaster(OfferSimulatorManager myMaster)
    {
        masterManager = myMaster;
        myOffer.DetermineCharacteristics(myMaster.mockNeighborhood);
        familySizeText = transform.Find("SizeofFamily/Text").GetComponent<Text>();
        JobsText = transform.Find("Jobs/Text").GetComponent<Text>();
        lifeStyle1Text = transform.Find("LifeStyle1/Text").GetComponent<Text>();
        lifeStyle2Text = transform.Find("LifeStyle2/Text").GetComponent<Text>();
        aestheticsText = transform.Find("Aesthetics/Text").GetComponent<Text>();
        valueText = transform.Find("Value/Text").GetComponent<Text>();
        profit = transform.Find("Profit/Text").GetComponent<Text>();

        familySizeText.text = myOffer.OfferFamilySizeChar.ToString();
        JobsText.text = myOffer.OfferJobChar.ToString();
        lifeStyle1Text.text = myOffer.OfferLifestyle1Char.ToString();
        lifeStyle2Text.text = myOffer.OfferLifestyle2Char.ToString();
        aestheticsText.text = myOffer.OfferAestheticsChar.ToString();
    }

    /// <summary>
    /// Sums only the appraisals of the given reno rows, without the house price or market index,
    /// and writes the result to valueText, which AssignMaster must have set.
    /// </summary>
    public void GetValue(int housePrice, List<OfferSimulatorRenoUnitManager> renoSimulatorList)
    {
        int currencyChange = 0;
        float[] characteristicMod = new float[] { 1f, 1f, 1f, 1f };
        for (int i = 0; i < renoSimulatorList.Count;i++)
        {
            RenovationType curReno = renoSimulatorList[i].myFurniture;
            currencyChange += ManagerScript.S.AppraiseManagerAppraise(characteristicMod, curReno.size, curReno.RenoCapabilityString, curReno.BaseMaterial, null, myOffer.OfferFamilySizeChar, myOffer.OfferJobChar, myOffer.OfferLifestyle1Char, myOffer.OfferLifestyle2Char, myOffer.OfferAestheticsChar, false, false);

        }

        valueText.text = currencyChange.ToString();
       
    }
    public void RefreshValue()
    {
        if (masterManager != null)
        {
            // Both totals start at the house price, so value is the price plus the appraisals and
            // cost is the price plus the reno costs.
            int currencyChange = masterManager.HousePrice;
            int renoCost = masterManager.HousePrice;
            float[] characteristicMod = new float[] { 1f, 1f, 1f, 1f };
            for (int i = 0; i < masterManager.renosBars.Count; i++)
            {
                RenovationType curReno = masterManager.renosBars[i].myFurniture;
                currencyChange += ManagerScript.S.AppraiseManagerAppraise(characteristicMod, curReno.size, curReno.RenoCapabilityString, curReno.BaseMaterial, null, myOffer.OfferFamilySizeChar, myOffer.OfferJobChar, myOffer.OfferLifestyle1Char, myOffer.OfferLifestyle2Char, myOffer.OfferAestheticsChar, false, false);
                renoCost += curReno.costCurrency;
            }

            // Example: a price of 100000, appraisals of 5000 and 3000, costs of 4000 and 2000 and
            // a MarketIdx of 1.1 give a value of 118800, a cost of 106000 and "$12800 | 12.1%";
            // the int cast truncates any fraction.
            currencyChange = (int)(currencyChange * masterManager.MarketIdx);
            valueText.text = currencyChange.ToString() ;

            int profitAmount = currencyChange - renoCost;
            // If renoCost is 0, the float division gives Infinity or NaN rather than throwing.
            float profitPercent = (float)profitAmount / ((float)renoCost) * 100;
            profit.text = "$" + profitAmount.ToString() + " | " + profitPercent.ToString("F1") + "%";
        }
       
    }

    /// <summary>
    /// delete myself and leave the offer list
    /// </summary>
    public void SelfDestory()
    {
        if (masterManager != null)
        {
           
            // Unlike the reno row, this row is destroyed only when it is found in offerBars.
            if (masterManager.offerBars.Contains(this))
            {
                masterManager.offerBars.Remove(this);
                Destroy(this.gameObject);
            }
        }
       

    }

    /// <summary>
    /// These getters return the displayed text and need AssignMaster to have run first.
    /// </summary>
    public string GetFamilySizeText()
    {
        return familySizeText.text;
    }
    public string GetJobsText()
    {
        return JobsText.text;
    }
    public string GetLifeStyle1Text()
    {
        return lifeStyle1Text.text;
    }
    public string GetLifeStyle2Text()
    {
        return lifeStyle2Text.text;
    }
    public string GetAestheticsText()
    {
        return aestheticsText.text;
    }
}
