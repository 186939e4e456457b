/*
 * Keeps the owned house's offers in step with the clock and archives ended offers per house.
 * UpdateOffers stops an expired listing. Otherwise it archives and removes offers whose end time
 * has passed and turns each due entry of the matching OfferSchedule into an offer through
 * GenerateOffer. For a house not being sold, it clears the offers and neutralizes the schedule.
 * Its two out flags tell the caller whether the save state and the schedule need saving. Archived
 * offers sit in legacyOfferRecorders, keyed by neighborhood and house, and every change reloads
 * them from, and writes them back to, one PlayerPrefs JSON string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

public class OfferManager : MonoBehaviour
{
    /// <summary>
    /// Archived offers grouped per neighborhood and house, mirrored in a single PlayerPrefs string.
    /// </summary>
    private List<LegacyOfferRecorder> legacyOfferRecorders = new List<LegacyOfferRecorder>();
    private OfferSchedule offerSchedule = new OfferSchedule();
    /// <summary>
    /// Each house keeps at most five archived offers, newest first.
    /// </summary>
    public static int MAX_LEGACY_OFFERS = 5;
	/// <summary>
	/// Houses listed at most this many times get the bonus in GenerateOffer.
	/// </summary>
	private static int FRESHLIST_THRESHOLD = 1;

    /// <summary>
    /// Re-creates the same empty list and schedule that the field initializers already made.
    /// </summary>
    public OfferManager()
    {
        legacyOfferRecorders = new List<LegacyOfferRecorder>();
        offerSchedule = new OfferSchedule();
    }

    //===============================================================================
    //-------------------------------Offer Logic-------------------------------------
    //===============================================================================
    public void UpdateOffers(SaveState saveState, out bool needSaveProfile, out bool needSaveOfferSchedule)
    {
        needSaveProfile = false;
        needSaveOfferSchedule = false;
		// HouseOwned.x is the neighborhood ID and y the house ID; -1 in either means no house is
		// owned, and nothing is done.
		if (saveState.HouseOwned.x > -1 && saveState.HouseOwned.y > -1)	//non-default status
        {
            if (saveState.IsSelling)	//If is Selling
            {
                if (ManagerScript.S.CurrentTime > saveState.ListExpiration)//List Expired but still listing
                {
                    // Once ListExpiration has passed, the listing is stopped and no offers are
                    // processed on this call.
                    ManagerScript.S.HouseManagerStopListingHouse((int)saveState.HouseOwned.y, (int)saveState.HouseOwned.x);
                }
                else
                {
                    //because I do not trigger the offer generation at selling, so when selling, check to refresh
                    for (int i = 0; i < saveState.Offers.Count; )
                    {
                        // The index only advances when nothing is removed, because RemoveAt shifts
                        // the next offer into slot i.
                        if (saveState.Offers[i].OfferEndTime < ManagerScript.S.CurrentTime)
                        {
                            saveState.Offers[i].CurrentOfferState = Offer.CurrentOfferStatus.Expired;
                            AddOfferToLegacyOfferRecorder(saveState.Offers[i], (int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y);
                            saveState.Offers.RemoveAt(i);
                            needSaveProfile = true;
                        }
                        else
                        {
                            i++;
                        }
                    }
					// Scheduled entries are turned into offers only when the schedule belongs to
					// the owned house.
					if (offerSchedule.NeighborhoodId == (int)saveState.HouseOwned.x && offerSchedule.HouseId == (int)saveState.HouseOwned.y)
                    {
                        for (int i = 0; i < offerSchedule.CurrentOfferUnitList.Count; i++)
                        {
                            // Stops at the first entry still in the future, so any due entries
                            // after it wait for a later call.
                            if (offerSchedule.CurrentOfferUnitList[i] <= ManagerScript.S.CurrentTime)
                            {
                                ulong offerStayingTime = 0;
                                // MarketIndex picks a staying time, from 0.8 at array slot 4 down
                                // to 1.2 at slot 0, converted from minutes to milliseconds (30
                                // minutes becomes 1,800,000); any other index leaves the time at
                                // 0.
                                float progression = offerSchedule.MarketIndex;
                                if (progression == (float)0.8)
                                {
                                    offerStayingTime = Offer.offerStayingTimeMappingArray_Minute[4] * 60UL * 1000UL;
                                }
                                else if (progression == (float)0.9)
                                {
                                    offerStayingTime = Offer.offerStayingTimeMappingArray_Minute[3] * 60UL * 1000UL;
                                }
                                else if (progression == (float)1)
                                {
                                    offerStayingTime = Offer.offerStayingTimeMappingArray_Minute[2] * 60UL * 1000UL;
                                }
                                else if (progression == (float)1.1)
                                {
                                    offerStayingTime = Offer.offerStayingTimeMappingArray_Minute[1] * 60UL * 1000UL;
                                }
                                else if (progression == (float)1.2)
                                {
                                    offerStayingTime = Offer.offerStayingTimeMappingArray_Minute[0] * 60UL * 1000UL;
                                }

                                //Generate the offer if the coming offer is not expired yet
                                if (GenerateOffer(saveState, ManagerScript.S.Neighborhoods[(int)saveState.HouseOwned.x], saveState.Template, offerSchedule.CurrentOfferUnitList[i], offerStayingTime, (int)saveState.HouseOwned.x, (int)saveState.HouseOwned.y))
                                {
                                    needSaveProfile = true;
                                }

                                // The due entry is consumed whether or not an offer came from it;
                                // i-- cancels the loop's i++, so the entry shifted into slot i is
                                // checked next.
                                offerSchedule.CurrentOfferUnitList.RemoveAt(i);
                                i--;
                                needSaveOfferSchedule = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                
            }
            else
            {
                if (saveState.Offers.Count > 0)
                {
                    // A house that is not selling keeps no offers; they are dropped without
                    // archiving.
                    saveState.Offers.Clear();
                    needSaveProfile = true;
                }
                if (offerSchedule.NeighborhoodId == (int)saveState.HouseOwned.x && offerSchedule.HouseId == (int)saveState.HouseOwned.y)
                {
                    offerSchedule.Neturalization();
                    needSaveOfferSchedule = true;
                }
            }
        }
    }

    /// <summary>
    /// Generates the offer.
    /// </summary>
    /// <returns><c>true</c>, if offer was generated, <c>false</c> otherwise.</returns>
    /// <param name="neighborhood">Neighborhood.</param>
    /// <param name="templateFileName">Template file name.</param>
    /// <param name="newOfferGenerateTime">New offer generate time.</param>
    /// <param name="offerStayingTime">Offer staying time.</param>
    public bool GenerateOffer(SaveState saveState, Neighborhood neighborhood, string templateFileName, ulong newOfferGenerateTime, ulong offerStayingTime, int neighborhoodID, int houseID)
    {
        // The offer is fully built before deciding where it goes: it starts at
        // newOfferGenerateTime, ends offerStayingTime later, and takes its traits from the
        // neighborhood and its value from the template and save state.
        Offer newOffer = new Offer();
		// Random.Range with ints excludes the upper bound, so the ID is always a valid index into
		// familyNamePool.
		newOffer.FamilyID = UnityEngine.Random.Range(0, ManagerScript.familyNamePool.Length);
        newOffer.OfferStartTime = newOfferGenerateTime;
        newOffer.OfferEndTime = newOffer.OfferStartTime + offerStayingTime;
        newOffer.DetermineCharacteristics(neighborhood);	//we need the neighborhood to determine character of the offer
        newOffer.OfferValue = newOffer.GetOfferValue(templateFileName, saveState);
        newOffer.IconCode = ManagerScript.S.avatarGenerator.GetAvatarString((int)newOffer.OfferFamilySizeChar + 1);
        // With FRESHLIST_THRESHOLD at 1, a house listed zero or one times gets the bonus added to
        // its offer value.
        if (saveState.ListedTimes <= FRESHLIST_THRESHOLD) 
		{
			newOffer.AddOfferBonus (newOffer.OfferValue);
		}
        // An offer whose whole window already lies in the past is archived as expired through
        // ManagerScript instead of being added, and false tells the caller nothing was added; e.g.
        // start 1,000, staying 500, now 2,000.
        if (newOfferGenerateTime + offerStayingTime < ManagerScript.S.CurrentTime)
        {
            newOffer.CurrentOfferState = Offer.CurrentOfferStatus.Expired;
            ManagerScript.S.OfferManagerAddOfferToLegacyOfferRecorder(newOffer, neighborhoodID, houseID);
            return false;
        }
        else
        {
            newOffer.CurrentOfferState = Offer.CurrentOfferStatus.Normal;
            saveState.Offers.Add(newOffer);

            //Send Push Notification.
            if (ManagerScript.S.OfferSchedule.NeighborhoodId == saveState.HouseOwned.x && ManagerScript.S.OfferSchedule.HouseId == saveState.HouseOwned.y)
            {
                // The notification is scheduled only while the release time is ahead of now, which
                // also keeps the unsigned subtraction from wrapping below zero.
                ulong offerReleaseTime = ManagerScript.S.OfferSchedule.OfferReleaseTime;
                //open push notification for new offer
                if (offerReleaseTime > ManagerScript.S.CurrentTime)
                {
                    NotificationScript.S.ScheduleNotification("NewOffer", "Your House Flip has a new offer! Take it or leave it?", (offerReleaseTime - ManagerScript.S.CurrentTime), true);
                }
            }
            return true;
        }
    }

    //==================================================================================
    //----------------------------Legacy Offer Logic------------------------------------
    //==================================================================================
    public void AddOfferToLegacyOfferRecorder(Offer currentOffer, int neighborhoodId, int houseId)
    {
        // Reloads from PlayerPrefs first so the change is applied to the stored list, then writes
        // the whole set back.
        LoadLegacyOfferRecordersFromPlayerPref();
        int index = legacyOfferRecorders.FindIndex(x => x.NeighborhoodID == neighborhoodId && x.HouseID == houseId);
        //current save has legacy offer, add into the old list
        if (index > -1)
        {
            // A full list drops the entry at index 4 before the new one goes in front: [e,d,c,b,a]
            // plus f becomes [f,e,d,c,b].
            if (legacyOfferRecorders[index].legacyOffers.Count >= MAX_LEGACY_OFFERS)
            {
                legacyOfferRecorders[index].legacyOffers.RemoveAt(MAX_LEGACY_OFFERS - 1);
            }
            legacyOfferRecorders[index].legacyOffers.Insert(0, currentOffer);
        }
        //current save does not have legacy offer, create a new offerRecorder and record it.
        else
        {
            LegacyOfferRecorder newOfferRecorder = new LegacyOfferRecorder();
            newOfferRecorder.NeighborhoodID = neighborhoodId;
            newOfferRecorder.HouseID = houseId;
            newOfferRecorder.legacyOffers.Insert(0, currentOffer);
            legacyOfferRecorders.Add(newOfferRecorder);
        }
        SaveLegacyOfferRecordersToPlayerPref();
    }


    private void SaveLegacyOfferRecordersToPlayerPref()
    {
        // Each recorder becomes JSON through its conversion to WyrmTale.JSON, and the array is
        // wrapped under one key so a single string holds every house.
        WyrmTale.JSON[] legacyOfferRecordersSet = new WyrmTale.JSON[legacyOfferRecorders.Count];
        for(int i = 0; i < legacyOfferRecorders.Count; i++)
        {
            legacyOfferRecordersSet[i] = legacyOfferRecorders[i];
        }
        //Pack as a string through WyrmTale.JSON
        WyrmTale.JSON savedLegacyRecordersArray = new WyrmTale.JSON();
        savedLegacyRecordersArray["LegacyOfferRecordersString"] = legacyOfferRecordersSet;
        PlayerPrefs.SetString("LegacyOfferRecordersStringInPlayerPref", savedLegacyRecordersArray.serialized);
    }

    public void LoadLegacyOfferRecordersFromPlayerPref()
    {
        string savedLegacyRecordersArray = PlayerPrefs.GetString("LegacyOfferRecordersStringInPlayerPref");
        // An empty or missing pref leaves the in-memory list as it was; otherwise the list is
        // replaced wholesale by the stored recorders.
        if (savedLegacyRecordersArray != string.Empty)
        {
            legacyOfferRecorders.Clear();
            WyrmTale.JSON json = new WyrmTale.JSON();
            json.serialized = savedLegacyRecordersArray;
            WyrmTale.JSON[] legacyOfferRecordersSet = json.ToArray<WyrmTale.JSON>("LegacyOfferRecordersString");
            for (int i = 0; i < legacyOfferRecordersSet.Length; i++)
            {
                LegacyOfferRecorder livingLegacyOfferRecorder = (LegacyOfferRecorder)legacyOfferRecordersSet[i];
                legacyOfferRecorders.Add(livingLegacyOfferRecorder);
            }
        }
    }
    public List<Offer> GetLegacyOffers(int neighborhoodId, int houseId)
    {
        // Reads the in-memory list without reloading and returns that house's list itself, so
        // changes to it show in the archive until the next reload; null when the house has none.
        int index = legacyOfferRecorders.FindIndex(x => x.NeighborhoodID == neighborhoodId && x.HouseID == houseId);
        //current save has legacy offer, return it
        if (index > -1)
        {
            return legacyOfferRecorders[index].legacyOffers;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
	/// Cleans the legacy offer recorders for player pref.
	/// </summary>
    /// <param name="neighborhoodId">Neighborhood identifier.</param>
    /// <param name="houseId">House identifier.</param>
    public void CleanLegacyOfferRecordersForPlayerPref(int neighborhoodId, int houseId)
    {
        LoadLegacyOfferRecordersFromPlayerPref();
        int index = legacyOfferRecorders.FindIndex(x => x.NeighborhoodID == neighborhoodId && x.HouseID == houseId);
        // Only the offers are cleared and the house's recorder stays; the set is saved even when
        // no recorder matched.
        if (index > -1)
        {
            legacyOfferRecorders[index].legacyOffers.Clear();
        }
        SaveLegacyOfferRecordersToPlayerPref();
    }

    public OfferSchedule OfferSchedule
    {
        get
        {
            return offerSchedule;
        }

        set
        {
            offerSchedule = value;
        }
    }
}
