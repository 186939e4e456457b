/*
 * Schedules buyer offers for one house in a neighborhood. Init drops past offer timestamps, reads
 * the market index for the current hour and schedules the first offer. GenerateMonoOfferSchedule
 * appends a timestamp and moves offerReleaseTime one market-dependent interval later. Once that
 * release time passes, CheckMonoOfferUnitList backfills the intervals missed since then.
 * Neturalization returns the object to the unassigned state, and the JSON operators save and
 * restore every field.
 */
using UnityEngine;
using WyrmTale;
using System.Collections.Generic;

#region offer schedule

public class OfferSchedule
{
	public OfferSchedule()
	{
		
	}

	/// <summary>
	/// A value of -1 here or in houseId marks the schedule as unassigned; generating, checking and
	/// Init all return at once in that state.
	/// </summary>
	private int neighborhoodId = -1;

	public int NeighborhoodId
	{
		get{ return neighborhoodId; }
		set{ neighborhoodId = value; }
	}

	private int houseId = -1;

	public int HouseId
	{
		get{ return houseId; }
		set{ houseId = value; }
	}

	private ulong previousScheduleTimeStamp;

	public ulong PreviousScheduleTimeStamp
	{ 
		get{ return previousScheduleTimeStamp; }
		set{ previousScheduleTimeStamp = value; }
	}

	private ulong currentScheduleTimeStamp;

	public ulong CurrentScheduleTimeStamp
	{ 
		get{ return currentScheduleTimeStamp; }
		set{ currentScheduleTimeStamp = value; }
	}

	private ulong futureScheduleTimeStamp;

	public ulong FutureScheduleTimeStamp
	{ 
		get{ return futureScheduleTimeStamp; }
		set{ futureScheduleTimeStamp = value; }
	}

	private ulong offerReleaseTime;

	public ulong OfferReleaseTime
	{
		get{ return offerReleaseTime; }
		set{ offerReleaseTime = value; }
	}
		
	private List<ulong> previousOfferUnitList = new List<ulong>();

	public List<ulong> PreviousOfferUnitList
	{
		get{ return previousOfferUnitList; }
		set{ previousOfferUnitList = value; }
	}

	private List<ulong> currentOfferUnitList = new List<ulong>();

	public List<ulong> CurrentOfferUnitList
	{
		get{ return currentOfferUnitList; }
		set{ currentOfferUnitList = value; }
	}

	private List<ulong> futureOfferUnitList = new List<ulong>();

	public List<ulong> FutureOfferUnitList
	{
		get{ return futureOfferUnitList; }
		set{ futureOfferUnitList = value; }
	}
			
	/// <summary>
	/// Minutes between offers, chosen by exact market index: slot 0 for 1.2, slot 1 for 1.1, slot 2
	/// for 1.0, slot 3 for 0.9 and slot 4 for 0.8. A 1.0 index gives 10 × 60 × 1000 = 600,000 ms.
	/// </summary>
	public static ulong[] offerScheduleGeneratingTimeMappingArray_Minute =
		{
		    5,
            7,
		    10,
		    13,
		    15
		};

	public static int watchVideoReduceTime = 90;

	private float marketIndex;

	public static implicit operator WyrmTale.JSON(OfferSchedule offerSchedule)
	{
		WyrmTale.JSON writer = new WyrmTale.JSON();
		writer["neighborhoodId"] = offerSchedule.NeighborhoodId;
		writer["houseId"] = offerSchedule.HouseId;
		writer["previousScheduleTimeStamp"] = offerSchedule.PreviousScheduleTimeStamp;
		writer["currentScheduleTimeStamp"] = offerSchedule.CurrentScheduleTimeStamp;
		writer["futureScheduleTimeStamp"] = offerSchedule.FutureScheduleTimeStamp;
		writer["offerReleaseTime"] = offerSchedule.OfferReleaseTime;
		writer["previousOfferUnitList"] = offerSchedule.PreviousOfferUnitList;
		writer["currentOfferUnitList"] = offerSchedule.CurrentOfferUnitList;
		writer["futureOfferUnitList"] = offerSchedule.FutureOfferUnitList;
		writer["marketIndex"] = offerSchedule.MarketIndex;

		
		return writer;
	}

	/// <summary>
	/// Parses a serialized string rather than a JSON object; the three timestamp lists become new
	/// List copies of the parsed arrays.
	/// </summary>
	public static explicit operator OfferSchedule(string jsonString)
	{
		WyrmTale.JSON value = new WyrmTale.JSON();
		value.serialized = jsonString;
		OfferSchedule offerSchedule = new OfferSchedule();
		offerSchedule.NeighborhoodId = value.ToInt("neighborhoodId");
		offerSchedule.HouseId = value.ToInt("houseId");
		offerSchedule.PreviousScheduleTimeStamp = value.ToULong("previousScheduleTimeStamp");
		offerSchedule.CurrentScheduleTimeStamp = value.ToULong("currentScheduleTimeStamp");
		offerSchedule.FutureScheduleTimeStamp = value.ToULong("futureScheduleTimeStamp");
		offerSchedule.OfferReleaseTime = value.ToULong("offerReleaseTime");
		offerSchedule.PreviousOfferUnitList = new List<ulong>(value.ToArray<ulong>("previousOfferUnitList"));
		offerSchedule.CurrentOfferUnitList = new List<ulong>(value.ToArray<ulong>("currentOfferUnitList"));
		offerSchedule.FutureOfferUnitList = new List<ulong>(value.ToArray<ulong>("futureOfferUnitList"));
		offerSchedule.MarketIndex = value.ToFloat("marketIndex");

		
		return offerSchedule;
	}

	private void RecordMarketIndex()
	{
		MarketIndexGroup record = new MarketIndexGroup();
		// If no group has a NeighborhoodIndexString equal to this ID as text, record stays a
		// freshly constructed group.
		for(int i = 0; i < ManagerScript.S.MarketIndexGroupList.Count; i++)
		{
			if(ManagerScript.S.MarketIndexGroupList[i].NeighborhoodIndexString == neighborhoodId.ToString())
			{
				record = ManagerScript.S.MarketIndexGroupList[i];
				break;
			}
		}
		// Treating CurrentTime as milliseconds, the remainder modulo one day divided by one hour
		// gives the hour 0–23. For example, 90,000,000 ms leaves 3,600,000 and yields hour 1, so
		// CurrentMarketFrequencies needs at least 24 entries.
		int value = (int)(ManagerScript.S.CurrentTime % 86400000ul / 3600000ul);
		marketIndex = record.CurrentMarketFrequencies[value];
	}

	public float MarketIndex
	{
		get{ return marketIndex; }
		set{ marketIndex = value; }
	}

	public void GenerateMonoOfferSchedule(ulong adjustTime)
	{
		if (neighborhoodId == -1 || houseId == -1)
		{
			return;
		}

		bool gotNeighborhood = false;
		Neighborhood neighborhood = null;
		if (ManagerScript.S.Neighborhoods.TryGetValue(neighborhoodId, out neighborhood))
		{
			gotNeighborhood = true;
		}
		if (!gotNeighborhood)
		{
			Debug.LogError("neighborhood no found");
			return;
		}			
			
		// The timestamp is now + adjustTime. When CheckMonoOfferUnitList passes a negative offset
		// as ulong, the unchecked addition wraps and gives a time in the past.
		currentOfferUnitList.Add(ManagerScript.S.CurrentTime + adjustTime);

		ulong stayingTime = 0;

		// These are exact float comparisons, so only these five values choose a staying time. Any
		// other value is logged and leaves stayingTime at 0, so the release time becomes now +
		// adjustTime.
		if(marketIndex == 1.2f)
		{
			stayingTime = offerScheduleGeneratingTimeMappingArray_Minute[0] * 60 * 1000;
		}
		else if(marketIndex == 1.1f)
		{
				stayingTime = offerScheduleGeneratingTimeMappingArray_Minute[1] * 60 * 1000;
		}
		else if(marketIndex == 1.0f)
		{
				stayingTime = offerScheduleGeneratingTimeMappingArray_Minute[2] * 60 * 1000;
		}
		else if(marketIndex == 0.9f)
		{
				stayingTime = offerScheduleGeneratingTimeMappingArray_Minute[3] * 60 * 1000;
		}
		else if(marketIndex == 0.8f)
		{
				stayingTime = offerScheduleGeneratingTimeMappingArray_Minute[4] * 60 * 1000;
		}
		else
		{
			Debug.Log(marketIndex);
		}
		offerReleaseTime = ManagerScript.S.CurrentTime + stayingTime + adjustTime;
	}

	public bool CheckMonoOfferUnitList()
	{
		if (neighborhoodId == -1 || houseId == -1)
		{
			return false;
		}
			
		// A release time of 0 means nothing is scheduled yet, as after Neturalization, so no
		// catch-up runs.
		if(ManagerScript.S.CurrentTime >= offerReleaseTime && offerReleaseTime != 0)
		{
			ulong totalTimePast = ManagerScript.S.CurrentTime - offerReleaseTime;
			ulong timeInterval = 0;

				if(marketIndex == 1.2f)
				{
					timeInterval = offerScheduleGeneratingTimeMappingArray_Minute[0] * 60 * 1000;
				}
				else if(marketIndex == 1.1f)
				{
					timeInterval = offerScheduleGeneratingTimeMappingArray_Minute[1] * 60 * 1000;
				}
				else if(marketIndex == 1.0f)
				{
					timeInterval = offerScheduleGeneratingTimeMappingArray_Minute[2] * 60 * 1000;
				}
				else if(marketIndex == 0.9f)
				{
					timeInterval = offerScheduleGeneratingTimeMappingArray_Minute[3] * 60 * 1000;
				}
				else if(marketIndex == 0.8f)
				{
					timeInterval = offerScheduleGeneratingTimeMappingArray_Minute[4] * 60 * 1000;
				}
			else
			{
				Debug.Log("CheckMonoOfferUnitList error:"+marketIndex);
			}
				
			// For example, 1,500,000 ms past with a 600,000 ms interval gives index 2, temp 2.5
			// and leftover 0.5.
			int index = (int)(totalTimePast / timeInterval);
			float temp = (float)totalTimePast / (float)timeInterval;
			float leftover = temp - (float)(index);

            ulong adjustTime = 0;

            // Backfills oldest first, at most MAX_LEGACY_OFFERS + 2 times. With the numbers above
            // the offsets are −1,500,000, −900,000 and −300,000 ms, one per missed boundary. Each
            // call also resets offerReleaseTime, so the final i = 0 call leaves it at the next
            // boundary, now + 300,000.
            for (int i = Mathf.Min(index, OfferManager.MAX_LEGACY_OFFERS + 1); i >= 0; i--)
            {
                // The float is negated and cast through long to ulong, which keeps the
                // two's-complement bit pattern; the addition in GenerateMonoOfferSchedule turns
                // that back into a subtraction.
                adjustTime = (ulong)(long)(-1 * (float)(i + leftover) * timeInterval);
                GenerateMonoOfferSchedule(adjustTime);
            }
			return true;
		}
		return false;
	}

	public void Init()
	{
		if (neighborhoodId == -1 || houseId == -1)
		{
			return;
		}

		// The i-- re-examines the element that RemoveAt shifted into slot i.
		for(int i=0;i<currentOfferUnitList.Count; i++)
		{
			if(currentOfferUnitList[i] < ManagerScript.S.CurrentTime)
			{
				currentOfferUnitList.RemoveAt(i);
				i--;
			}
		}
		// The market index is recorded first so that the staying time in the next call uses the
		// current hour's value.
		RecordMarketIndex();
		GenerateMonoOfferSchedule(ManagerScript.LIST_HOUSE_STARTING_OFFER_TIME*1000);
		// Overrides the release time just set, which included the staying interval, so the first
		// release coincides with the first offer timestamp.
		offerReleaseTime = ManagerScript.S.CurrentTime + ManagerScript.LIST_HOUSE_STARTING_OFFER_TIME * 1000;
	}

	public void Neturalization()
	{
		neighborhoodId = -1;
		houseId = -1;
		previousOfferUnitList.Clear();
		currentOfferUnitList.Clear();
		futureOfferUnitList.Clear();
		previousScheduleTimeStamp = 0;
		currentScheduleTimeStamp = 0;
		futureScheduleTimeStamp = 0;
		offerReleaseTime = 0;
		marketIndex = 0;
	}

	void Update()
	{

	}

	/// <summary>
	/// Without backup, name is ignored and the object is filled only for local storage; with
	/// backup, the schedule nests under name whatever the storage type.
	/// </summary>
	public string WriteJSON (string name, bool backup = false)
	{
		WyrmTale.JSON category = new WyrmTale.JSON ();
		if (!backup) {
			if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.local) {
				category = this;
			}
		}
		else {
			category[name] = (WyrmTale.JSON)this;
		}
		return category.serialized;
	}

}
#endregion
