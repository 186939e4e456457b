/*
 * Drives one row of an offer list, whose child Text labels hold the neighborhood index, house
 * index, offer start time and value. Both buttons parse these labels back into numbers. Reject
 * removes the offer with the matching start time from the save state and saves to the cloud.
 * Accept calls the cloud accept-offer script first; on success it records sale statistics, clears
 * the owned-house save state, neutralises a matching offer schedule, pushes user data and queues a
 * post-sale update. Both paths stop when the row's indices differ from SaveState.HouseOwned.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferUnitManager : MonoBehaviour
{
    public NeighborhoodManagerScript master;
    Text valueText;
    Text StartTime;
    Text NeigborhoodIdx;
    Text HouseIdx;
    Button RejectButton;
    Button AcceptButton;

    /// <summary>
    /// References are found by fixed child paths, so renaming those children breaks this row.
    /// </summary>
    void Start()
    {
		valueText = transform.Find("Value/Text").GetComponent<Text>();
		StartTime = transform.Find("StartTime/Text").GetComponent<Text>();
		NeigborhoodIdx = transform.Find("NeigborhoodIdx/Text").GetComponent<Text>();
		HouseIdx = transform.Find("HouseIdx/Text").GetComponent<Text>();
		RejectButton = transform.Find("DeleteButton").GetComponent<Button>();
		RejectButton.onClick.AddListener(() => DeleteClicked());
		AcceptButton = transform.Find("AcceptButton").GetComponent<Button>();
		AcceptButton.onClick.AddListener(() => AcceptClicked());
    }

    public void DeleteClicked()
    {
        if (ManagerScript.S != null)
        {
            int tmpHouseIdx = 0;
            int tmpNeigborhoodIdx = 0;
            ulong tmpStartTime = 0;
            // int.Parse throws on non-numeric text, so these labels must hold plain integers.
            tmpHouseIdx = int.Parse(HouseIdx.text);
            tmpNeigborhoodIdx = int.Parse(NeigborhoodIdx.text);
            tmpStartTime = ulong.Parse(StartTime.text);
            // Indices below zero skip the deletion entirely.
            if (tmpHouseIdx > -1 && tmpNeigborhoodIdx > -1)
            {
                if (ManagerScript.S.SaveState.HouseOwned.x != tmpNeigborhoodIdx || ManagerScript.S.SaveState.HouseOwned.y != tmpHouseIdx)
                {
                    Debug.LogError("Offer delete error: can't find save state");
                    return;
                }
                // Offers are matched by start time alone, and only the first match is removed
                // before the loop stops.
                for (int i = 0; i < ManagerScript.S.SaveState.Offers.Count; i++)
                {
                    if (ManagerScript.S.SaveState.Offers[i].OfferStartTime == tmpStartTime)
                    {
                        ManagerScript.S.SaveState.Offers.RemoveAt(i);
                        ManagerScript.S.SaveProfileToCouldWithServerTimeStamp();
                        break;
                    }
                }
            }
        }
    }

    public void AcceptClicked()
    {
        // The callback receives strings: only "false" counts as a refusal, and any other value is
        // treated as success.
        CloudStorageDataManager.HF_AcceptOffer(NeigborhoodIdx.text, HouseIdx.text, "0", StartTime.text, valueText.text, false, 0, (success, capitalRestored) =>
        {
            if (success == "false")
            {
                Debug.Log("Offer Accept return false");
            }
            else
            {
                if (ManagerScript.S != null)
                {
                    int tmpHouseIdx = 0;
                    int tmpNeigborhoodIdx = 0;
                    int intValuText = 0;
                    tmpHouseIdx = int.Parse(HouseIdx.text);
                    tmpNeigborhoodIdx = int.Parse(NeigborhoodIdx.text);
                    if (tmpHouseIdx > -1 && tmpNeigborhoodIdx > -1)
                    {
                        if (ManagerScript.S.SaveState.HouseOwned.x != tmpNeigborhoodIdx || ManagerScript.S.SaveState.HouseOwned.y != tmpHouseIdx)
                        {
                            Debug.LogError("Offer accept error: can't find save state");
                            return;
                        }
                        master.HideHouseUI();
                        intValuText = int.Parse(valueText.text);
                        ManagerScript.S.LifeTimeEarnings += (ulong)intValuText;
                        ManagerScript.S.NumHousesFlipped += 1;
                        // Profit is a percentage of the sale value, not of the investment: value
                        // 150000 and investment 100000 give 50000 / 150000 * 100 = 33.3, rounded
                        // to 33.
                        int percentProfit = Mathf.RoundToInt(((float)intValuText - (float)ManagerScript.S.SaveState.Investment) / intValuText * 100);
                        if (percentProfit > ManagerScript.S.LargestPercentProfit)
                        {
                            ManagerScript.S.LargestPercentProfit = percentProfit;
                        }
                        if (intValuText > ManagerScript.S.HighestHouseValue)
                        {
                            ManagerScript.S.HighestHouseValue = intValuText;
                        }
                        ManagerScript.S.Owned = false;
                        // The fresh SaveState discards the investment and offers, which is why the
                        // profit is computed above first.
                        ManagerScript.S.SaveState = new SaveState();
                        if (ManagerScript.S.OfferSchedule.NeighborhoodId == tmpNeigborhoodIdx && ManagerScript.S.OfferSchedule.HouseId == tmpHouseIdx)
                        {
                            ManagerScript.S.OfferSchedule.Neturalization();
                        }
                        ManagerScript.S.UpdateUserData(true, false, false, false, 0, 0, 0);
                    }
                    else
                    {
                        Debug.LogError("Offer accept error: can't find house");
                    }

                }
                // Reached on success unless the HouseOwned check above returned early; the flag is
                // true only when capitalRestored is exactly "true".
                NeighborhoodManagerScript.queuePostSaleUpdate(capitalRestored == "true");
            }
        }, (error) =>
       {
           // A failed cloud call only logs, and no local state changes.
           Debug.LogWarning("Offer Accept cloud script failed");
       });
    }
}
