/*
 * Keeps a client copy of the server's heart-gift state, made of daily gifts plus one final weekly
 * gift. GetHeartsGifts fetches and parses that state, then refreshes the neighborhood gift UI if
 * one exists. CollectGift changes local state before calling the server and rolls those changes
 * back if the call fails. CollectWeekly marks the weekly gift collected only after the server
 * succeeds, and on failure subtracts the weekly reward from Blood.
 */
using UnityEngine;
using WyrmTale;
using System.Collections.Generic;
using System;

public class GiftManager : MonoBehaviour
{
    #region Core
    private int[] currentDailyGiftRewards = new int[7];
    private DailyGift[] currentDailyGifts = new DailyGift[7];
    /// <summary>
    /// Counts the daily gifts collected so far, and CollectGift also uses it as the index into
    /// currentDailyGiftRewards.
    /// </summary>
    private int daysCollected;
    private bool weeklyGiftCollected;
    private int weeklyGiftReward;
    #endregion
    #region Properties
    public int DaysCollected
    {
        get
        {
            return daysCollected;
        }
        set
        {
            daysCollected = value;
        }
    }
    public bool WeeklyGiftCollected
    {
        get
        {
            return weeklyGiftCollected;
        }
        set
        {
            weeklyGiftCollected = value;
        }
    }
    public int WeeklyGiftReward
    {
        get
        {
            return weeklyGiftReward;
        }
        set
        {
            weeklyGiftReward = value;
        }
    }
    public int[] CurrentDailyGiftRewards
    {
        get
        {
            return currentDailyGiftRewards;
        }
        set
        {
            currentDailyGiftRewards = value;
        }
    }
    public DailyGift[] CurrentDailyGifts
    {
        get
        {
            return currentDailyGifts;
        }
        set
        {
            currentDailyGifts = value;
        }
    }
    #endregion
    #region Methods
    public void GetHeartsGifts()
    {
        CloudStorageDataManager.HF_GetHeartGifts((result) =>
        {
            JSON heartLandmarkJson = (JSON)result.fields["heartLandmarkJson"];
            daysCollected = heartLandmarkJson.ToInt("daysCollected");
            // The weekly gift counts as collected only when finalGiftState is exactly this string;
            // any other value, including a missing one, reads as not collected.
            weeklyGiftCollected = (heartLandmarkJson.ToString("finalGiftState")=="final_gift_collected");
            weeklyGiftReward = heartLandmarkJson.ToInt("finalGift");
            currentDailyGiftRewards = heartLandmarkJson.ToArray<int>("giftsReward");
            List<JSON> giftsList = new List<JSON>(heartLandmarkJson.ToArray<JSON>("giftsList"));
            for (int i = 0; i < giftsList.Count; i++)
            {
                DailyGift gift = new DailyGift();
                gift.startTime = giftsList[i].ToULong("startTime");
                gift.endTime = giftsList[i].ToULong("endTime");
                // Enum.Parse throws if the server's state text does not match a DailyGiftState
                // member name.
                gift.state = (DailyGift.DailyGiftState)Enum.Parse(typeof(DailyGift.DailyGiftState), giftsList[i].ToString("state"));
                gift.giftAmount = giftsList[i].ToInt("giftAmount");
                // The array has seven slots, so a giftsList with more than seven entries throws
                // here.
                currentDailyGifts[i] = gift;
            }
            if (NeighborhoodManagerScript.S != null)
            {
                NeighborhoodManagerScript.S.ResetGiftUI();
            }
        }, (error) =>
        {
        });
    }
    /// <summary>
    /// The day argument must be a valid index into currentDailyGifts.
    /// </summary>
    public void CollectGift(int day)
    {
        //fake update
        currentDailyGifts[day].state = DailyGift.DailyGiftState.collected;
        // The reward comes from the running count rather than from day; with two gifts already
        // collected, this gift gets giftsReward[2] whichever day it is.
        currentDailyGifts[day].giftAmount = currentDailyGiftRewards[daysCollected];
        daysCollected++;

        CloudStorageDataManager.HF_CollectHeartGift(() =>
        {
            AnalyticsManager.S.RegisterDailyGiftReceived();
        }, (error) =>
        {
            // Decrementing first brings the index back to the value used above, so exactly the
            // reward that was assigned is taken out of Blood.
            daysCollected--;
            currentDailyGifts[day].state = DailyGift.DailyGiftState.ready;
            ManagerScript.S.Blood -= currentDailyGiftRewards[daysCollected];
            ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
            if (NeighborhoodManagerScript.S != null)
            {
                NeighborhoodManagerScript.S.ResetGiftUI();
                NeighborhoodManagerScript.S.ShowHeartsLandmarkVFX(true);
            }
        });
    }
    public void CollectWeekly()
    {
        CloudStorageDataManager.HF_CollectFinalHeartsGift(() =>
        {
            // The flag is set only on success, so unlike CollectGift there is no local state to
            // undo on error.
            WeeklyGiftCollected = true;
            AnalyticsManager.S.RegisterWeeklyGiftRecieved();
        }, (error) =>
        {
            ManagerScript.S.Blood -= WeeklyGiftReward;
            ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
            if (NeighborhoodManagerScript.S != null)
            {
                NeighborhoodManagerScript.S.ResetGiftUI();
                NeighborhoodManagerScript.S.ShowHeartsLandmarkVFX(true);
            }
        });
    }
    #endregion
}
