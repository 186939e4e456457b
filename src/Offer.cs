/*
 * Represents one buyer's offer on a house: its value, time window, review and rejection state, an
 * icon code, a four-slot score and five buyer characteristics. DetermineCharacteristics draws
 * those characteristics from a neighborhood's weight arrays. GetOfferValue then hands them, with
 * the shared score array, to the appraisal of every renovated floor, wall and furniture item. It
 * adds the original price and applies the problem-area penalty and the stars bonus, so
 * characteristics should be drawn before valuing. The JSON operators save enums as integers and
 * read them back by cast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region Offer

public class Offer
{
	/// <summary>
	/// Score starts at 1.0 in all four slots. GetOfferValue passes this same array to every
	/// appraisal and afterwards divides each slot by the count of appraised items.
	/// </summary>
	public Offer()
	{
		//default value for data
		offerValue = 0;
        familyID = 0;

		offerStartTime = 0;
		offerEndTime = 0;
		familySizeCharacteristic = FamilySizeCharacteristic.Single;
		jobCharacteristic = JobCharacteristic.YoungProfessional;
		lifeStyle1Characteristics = LifeStyleCharacteristic.EmptyNester;
		lifeStyle2Characteristics = LifeStyleCharacteristic.EmptyNester;
		aestheticsCharacteristics = AestheticsCharacteristic.TraditionalConservative;

		score = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };

		offerBonus = 0;

		currentOfferState = CurrentOfferStatus.Normal;

		isReviewed = false;

        iconCode = string.Empty;
    }

    /// <summary>
    /// Members of these enums are saved as their integer positions, so inserting or reordering
    /// members changes what stored offers load as. An integer outside the range still casts without
    /// error.
    /// </summary>
    public enum FamilySizeCharacteristic
	{
		Single,
		Couple,
		SmallFamily,
		LargeFamily,
		ExtendedFamily
	}

	public enum JobCharacteristic
	{
		YoungProfessional,
		BlueCollar,
		WhiteCollar,
		ProfessionalExecutive,
		IndependentWealthy
	}

	/// <summary>
	/// Ten members. DetermineCharacteristics draws two of them from CharLifestyle and leaves out
	/// the first pick's index when drawing the second.
	/// </summary>
	public enum LifeStyleCharacteristic
	{
		EmptyNester,
		Commuter,
		NewFamily,
		HomebodyAcademic,
		EcoConscious,
		NatureLoverOutdoorsy,
		SocialEntertainer,
		Luxury,
		Fashionista,
		LotsofKids
	}

	public enum AestheticsCharacteristic
	{
		TraditionalConservative,
		PrimitiveRustic,
		Modern,
		International
	}

	public enum CurrentOfferStatus
	{
		Normal,
		Rejected,
		Expired
	}

	private int offerValue;//current value for each offer

	private int familyID;

	private ulong offerStartTime;

	private ulong offerEndTime;

	private FamilySizeCharacteristic familySizeCharacteristic;
	private JobCharacteristic jobCharacteristic;
	private LifeStyleCharacteristic lifeStyle1Characteristics;
	private LifeStyleCharacteristic lifeStyle2Characteristics;
	private AestheticsCharacteristic aestheticsCharacteristics;

	/// <summary>
	/// Five minute values in the same order as OfferSchedule's generating table, each one minute
	/// shorter than its slot there.
	/// </summary>
	public static ulong[] offerStayingTimeMappingArray_Minute =
		{
		    4,
            6,
		    9,
		    12,
		    14
		};

	/// <summary>
	/// The constructor replaces this four-zero array with four 1.0 values.
	/// </summary>
	private float[] score = new float[4];

	public static implicit operator WyrmTale.JSON(Offer offer)
	{
		WyrmTale.JSON writer = new WyrmTale.JSON();
		writer["offerValue"] = offer.OfferValue;
		writer["familyID"] = offer.FamilyID;
		writer["offerStartTime"] = offer.OfferStartTime ;
		writer["offerEndTime"] = offer.OfferEndTime;
		writer["familySizeCharacteristics"] = ((int)offer.OfferFamilySizeChar);
		writer["jobCharacteristics"] = ((int)offer.OfferJobChar);
		writer["lifestyle1Characteristics"] = ((int)offer.OfferLifestyle1Char);
		writer["lifestyle2Characteristics"] = ((int)offer.OfferLifestyle2Char);
		writer["aestheticsCharacteristics"] = ((int)offer.OfferAestheticsChar);
		writer["score"] = offer.score;
		writer["offerBonus"] = (offer.OfferBonus);
		writer["currentOfferState"] = ((int)offer.CurrentOfferState);
		writer["isReviewed"] = offer.isReviewed;
        writer["iconCode"] = offer.iconCode;
		return writer;
	}

	public static explicit operator Offer(WyrmTale.JSON value)
	{
		Offer offer = new Offer();
		offer.OfferValue = value.ToInt("offerValue");
		offer.FamilyID = value.ToInt("familyID");
		// Start and end times are read as text and parsed with ulong.Parse, which throws
		// FormatException if the stored text is not an unsigned integer.
		offer.OfferStartTime = ulong.Parse(value.ToString("offerStartTime"));
		offer.OfferEndTime = ulong.Parse(value.ToString("offerEndTime"));
		offer.OfferFamilySizeChar = (Offer.FamilySizeCharacteristic)value.ToInt("familySizeCharacteristics");
		offer.OfferJobChar = (Offer.JobCharacteristic)value.ToInt("jobCharacteristics");
		offer.OfferLifestyle1Char = (Offer.LifeStyleCharacteristic)value.ToInt("lifestyle1Characteristics");
		offer.OfferLifestyle2Char = (Offer.LifeStyleCharacteristic)value.ToInt("lifestyle2Characteristics");
		offer.OfferAestheticsChar = (Offer.AestheticsCharacteristic)value.ToInt("aestheticsCharacteristics");
		// Replaces the score array with the loaded one, so its length follows the saved data
		// rather than staying at four.
		offer.Score = value.ToArray<float>("score");
		offer.OfferBonus = value.ToInt("offerBonus");
		offer.CurrentOfferState = (Offer.CurrentOfferStatus)value.ToInt("currentOfferState");
		offer.IsReviewed = value.ToBoolean("isReviewed");
        offer.IconCode = value.ToString("iconCode");
		return offer;
	}
		
	public string WriteJSON (string name)
	{
		WyrmTale.JSON category = new WyrmTale.JSON();
		if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.local) {
			category = this;
		}
		return category.serialized;
	}

	/// <summary>
	/// Each characteristic is a weighted draw. The weights are summed into a running list, and
	/// Random.Range picks an integer roll from 0 up to, but not including, the total. The last
	/// index whose running sum is below the roll, plus one, becomes the enum value.
	/// </summary>
	public void DetermineCharacteristics(Neighborhood neighborhood)
	{
        List<int> characteristicsList = new List<int>();
		int currentCharWeight = 0;
		for(int i=0; i<neighborhood.CharFamilySize.Length;i++)
		{
			int charWeight = neighborhood.CharFamilySize[i];
			currentCharWeight += charWeight;
			characteristicsList.Add(currentCharWeight);
		}
		//determine familySize priority...
		int roll = UnityEngine.Random.Range(0, currentCharWeight);
		// For CharFamilySize {3, 0, 2} the running sums are {3, 3, 5} and the roll is 0–4. On roll
		// 4, indices 0 and 1 are below it, so FindLastIndex gives 1 and 1 + 1 = 2 is SmallFamily.
		// Rolls 0–3 find nothing, and −1 + 1 = 0 is Single.
		int result = characteristicsList.FindLastIndex((int x) => x < roll);
		// Cleared because the same list is reused for each following characteristic.
		characteristicsList.Clear();
		familySizeCharacteristic = (Offer.FamilySizeCharacteristic)(result+1);

		currentCharWeight = 0;
		for(int i=0; i<neighborhood.CharJob.Length;i++)
		{
			int charWeight = neighborhood.CharJob[i];
			currentCharWeight += charWeight;
			characteristicsList.Add(currentCharWeight);
		}
		//determine Job priority...
		roll = UnityEngine.Random.Range(0, currentCharWeight);
		result = characteristicsList.FindLastIndex((int x) => x < roll);
		characteristicsList.Clear();
		jobCharacteristic = (Offer.JobCharacteristic)(result+1);


		currentCharWeight = 0;
		for(int i=0; i<neighborhood.CharLifestyle.Length;i++)
		{
			int charWeight = neighborhood.CharLifestyle[i];
			currentCharWeight += charWeight;
			characteristicsList.Add(currentCharWeight);
		}
		//determine lifestyle1 priority...
		roll = UnityEngine.Random.Range(0, currentCharWeight);
		result = characteristicsList.FindLastIndex((int x) => x < roll);
		result++;
		characteristicsList.Clear();
		lifeStyle1Characteristics = (Offer.LifeStyleCharacteristic)(result);

		// The first lifestyle's enum value doubles as the index to leave out, so the second draw
		// runs over the other lifestyle weights.
		int ignoreIndex = result;
		currentCharWeight = 0;



		// Builds running sums over every weight except ignoreIndex, so the list is one shorter
		// than CharLifestyle and positions after that index shift down by one.
		for(int i=0; i<neighborhood.CharLifestyle.Length;i++)
		{
			if(i != ignoreIndex)
			{
				int charWeight = neighborhood.CharLifestyle[i];
				currentCharWeight += charWeight;
				if(charWeight == 0)
				{
					characteristicsList.Add(currentCharWeight);
				}
				else
				{
					characteristicsList.Add(currentCharWeight);
				}
			}
		}
		//determine lifestyle2 priority...
		roll = UnityEngine.Random.Range(0, currentCharWeight);
		result = characteristicsList.FindLastIndex((int x) => x > -1 && x < roll);
		result++;
		// Maps a position in the shortened list back to an enum value. With ignoreIndex 3, list
		// position 2 gives result 3, which is at or above 3 and becomes 4, the first lifestyle
		// after the skipped one. Position 1 gives 2 and stays, so the second lifestyle never
		// equals the first.
		if (result >= ignoreIndex)
			result++;
		characteristicsList.Clear();
		lifeStyle2Characteristics = (Offer.LifeStyleCharacteristic)(result);
        
        currentCharWeight = 0;
		for(int i=0; i<neighborhood.CharAesthetics.Length;i++)
		{
			int charWeight = neighborhood.CharAesthetics[i];
			currentCharWeight += charWeight;
			characteristicsList.Add(currentCharWeight);
		}
		//determine Aesthetics priority...
		roll = UnityEngine.Random.Range(0, currentCharWeight);
		result = characteristicsList.FindLastIndex((int x) => x < roll);
		aestheticsCharacteristics = (Offer.AestheticsCharacteristic)(result+1);


		DebugInfo.LogError("Buyer characteristics: " + familySizeCharacteristic + " " + jobCharacteristic + " " + lifeStyle1Characteristics + " " + lifeStyle2Characteristics + " " + aestheticsCharacteristics);
	}


	/// <summary>
	/// Sums the appraisal of each renovated floor (Type 3), wall (Type 2) and furniture item (Type
	/// 1) in the save state. Renovations of any other type add nothing and are not counted.
	/// </summary>
	public int GetOfferValue(string templateFileName, SaveState saveState)
	{
        int value = 0;//the base value of a house
		int count = 0;
		//collect the problem areas that count towards the penalty
		List<Vector4> checkedArea = new List<Vector4>();
		// Only problem areas with a positive z count, and each one takes
		// PROBLEM_AREA_PERCENT_PENALTY percent off the final value.
		foreach (Vector4 problemArea in saveState.ProblemAreas)
		{
			if (problemArea.z > 0)
			{
				checkedArea.Add(problemArea);
			}
		}
		Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, templateFileName, false);

		//add the appraised value of every renovated floor, wall and furniture item
		foreach (Renovation renovation in saveState.Renovations)
		{
			// Room 0 has no RoomTypes entry, since RoomTypes is indexed by Room − 1. Rooms whose
			// type links to other rooms are skipped, and so are renovations not yet done.
			if (renovation.Room > 0 && template.RoomTypes[renovation.Room - 1].LinkedToRoom.Count > 0)
			{
				continue;
			}
            if (!renovation.Renovated)
                continue;// if the renovation is not renovated, skip this renovation...

			// Collection packs a collection index and a material index. From 10000 up, the
			// ten-thousands give the collection and the hundreds below that give the material, so
			// 30512 gives collection 3 and material 5. From 100 to 9999 the collection is 0 and
			// the hundreds give the material, so 512 gives material 5. Below 100 both are 0, and
			// the last two digits are never used.
			int collectionType = renovation.Collection;
			int materialType = 0;
			if (renovation.Collection >= 10000)
			{
				collectionType = Mathf.FloorToInt((float)renovation.Collection / (float)10000);
				materialType = Mathf.FloorToInt((float)((float)renovation.Collection - (float)collectionType * 10000) / (float)100);
			}
			else if (renovation.Collection >= 100)
			{
				collectionType = 0;
				materialType = Mathf.FloorToInt((float)renovation.Collection / (float)100);
			}
			else
			{//only the low version of renovation will keep the collection type from 0 as original
				materialType = 0;
				collectionType = 0;
			}

			{
				bool skip = false;
				// extraSpot starts at 0 for each renovation and is passed by ref to
				// GetMetaDataType alongside collectionType + extraSpot.
				int extraSpot = 0;
				//set the value according to renovation type
				switch (renovation.Type)
				{
					#region Floor
					case 3:
						// Any exception from these lookups is logged and drops only this
						// renovation's value. count is raised before the lookups, so an item that
						// throws afterwards still counts when the score is averaged.
						try
						{
							//the trigger is to make sure that, if one renovation collection does not have any item underneath (which is almost unhuman), the app will not totally crash...
							if (template.Rooms[renovation.Room].FloorCollection[collectionType].StructureIndex !=	string.Empty)
							{
								count++;
								MetaData metaData;
								ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].FloorCollection[collectionType].StructureIndex, out metaData);
								MetaDataType MetaType;

                                if(renovation.Room > 0)
                                {
                                    ManagerScript.S.HouseManagerGetRoomSize(template.RoomTypes[renovation.Room - 1].RoomName);
                                }
								// When no metadata type is found, the item is logged and adds no
								// value, though it has already been counted.
								if(!ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out MetaType, collectionType + extraSpot, metaData.size, ref extraSpot))
								{
									Debug.LogError("Missing material root for " + template.Rooms[renovation.Room].FloorCollection[collectionType].StructureIndex + "!");
								}
								else
								{
                                    // The shared score array and all five drawn characteristics go
                                    // into each appraisal, and the returned integer is added to
                                    // the running value.
                                    int singleValue = ManagerScript.S.AppraiseManagerAppraise(	
                                        score,
									    metaData.size,
									    metaData.renovationCapability,
                                        MetaType.materialTypes[materialType],
                                        saveState,
                                        familySizeCharacteristic,
                                        jobCharacteristic,
                                        lifeStyle1Characteristics,
                                        lifeStyle2Characteristics,
                                        aestheticsCharacteristics,
                                        renovation.HasBonus,
                                        metaData.isStaging);
                                    DebugInfo.LogError(template.Rooms[renovation.Room].FloorCollection[collectionType].StructureIndex + " appraised: " + singleValue);

									value += singleValue;
								}
							}
						}
						catch
						{
							Debug.LogError("Couldn't appraise floor renovation in " + renovation.Room + " collection " + collectionType);
						}
						break;
					#endregion
					#region Wall
					case 2:
						try
						{
							if (template.Rooms[renovation.Room].WallCollection[collectionType].StructureIndex !=	string.Empty)
							{
								count++;
								MetaData metaData;
								ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].WallCollection[collectionType].StructureIndex, out metaData);
								MetaDataType MetaType;
                                if (renovation.Room > 0)
                                {
                                    ManagerScript.S.HouseManagerGetRoomSize(template.RoomTypes[renovation.Room - 1].RoomName);
                                }

								if(!ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out MetaType, collectionType + extraSpot, metaData.size,ref extraSpot))
								{
									Debug.LogError("Missing material root for " + template.Rooms[renovation.Room].WallCollection[collectionType].StructureIndex + "!");
                                }
								else
								{
                                    int singleValue = ManagerScript.S.AppraiseManagerAppraise(	
                                        score,
									    metaData.size,
									    metaData.renovationCapability,
                                        MetaType.materialTypes[materialType],
                                        saveState,
									    familySizeCharacteristic,
                                        jobCharacteristic,
                                        lifeStyle1Characteristics,
                                        lifeStyle2Characteristics,
                                        aestheticsCharacteristics,
                                        renovation.HasBonus,
                                        metaData.isStaging);
                                    DebugInfo.LogError(template.Rooms[renovation.Room].WallCollection[collectionType].StructureIndex + " appraised: " + singleValue);

									value += singleValue;
								}

							}
						}
						catch
						{
							Debug.LogError("Couldn't appraise wall renovation in " + renovation.Room + " collection " + collectionType);
						}
						break;
					#endregion
					#region Furniture
					case 1:
						try
						{
							if(template.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionType].FurnitureIndex !=	string.Empty)
							{
								count++;
								MetaData metaData;
								ManagerScript.S.GetMetaData(template.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionType].FurnitureIndex, out metaData);
								string unlockedID = metaData.requiredUnlockedID;
								Debug.Log(renovation.Room + " " + renovation.Set + " " + template.Rooms.Count + " " + renovation.Collection + " " + unlockedID);
								MetaDataType MetaType;
								//if this meta data is a normal material type
								if(ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out MetaType, collectionType + extraSpot, metaData.size,ref extraSpot))
								{
									// A materialType above requiredIDs.Count falls back to 0
									// before appraisal.
									if(materialType > MetaType.requiredIDs.Count)
									{
										materialType = 0;
									}
									// Setting skip to true records that the metadata type was
									// found; the item is appraised only in that case.
									skip = true;
								}
								if(!skip)
								{
									Debug.LogError("Missing material root for " + template.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionType].FurnitureIndex + "!");
								}								
								else
                                {
                                    int singleValue = ManagerScript.S.AppraiseManagerAppraise(	
                                        score,
									    metaData.size,
									    metaData.renovationCapability,
                                        MetaType.materialTypes[materialType],
                                        saveState,
									    familySizeCharacteristic,
                                        jobCharacteristic,
                                        lifeStyle1Characteristics,
                                        lifeStyle2Characteristics,
                                        aestheticsCharacteristics,
                                        renovation.HasBonus,
                                        metaData.isStaging);
                                    DebugInfo.LogError(template.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionType].FurnitureIndex  + " appraised: " + singleValue);

									value += singleValue;
								}
							}
						}
						catch
						{
							Debug.LogError("Couldn't appraise furniture renovation in " + renovation.Room + " set " + renovation.Set + " collection " + collectionType);
						}
						break;
					#endregion
				}
			}
		}
		// Averages each score slot over the counted items. With no items counted, no appraisal ran
		// and the slots keep their values.
		if (count > 0)
		{
			for (int i = 0; i < score.Length; i++)
			{
				score[i] = score[i] / count;
			}
		}
        // The original price is added before both multipliers, so the penalty and the stars bonus
        // scale it as well.
        value += saveState.OriginalPrice;
        Debug.Log(DebugInfo.ColorString("Adding original price:" + saveState.OriginalPrice, Color.red));

        Debug.Log(DebugInfo.ColorString("Problem area penalty: " + (1f - (checkedArea.Count * (ManagerScript.PROBLEM_AREA_PERCENT_PENALTY / 100.0f))), Color.red));
        // The penalty grows linearly with the number of areas and is not compounded: 2 areas at a
        // 5 percent penalty give a factor of 1 − 2 × 0.05 = 0.9, turning 100,000 into 90,000.
        value = Mathf.RoundToInt(value * (1f - (checkedArea.Count * (ManagerScript.PROBLEM_AREA_PERCENT_PENALTY / 100.0f))));

        Debug.Log(DebugInfo.ColorString("Stars bonus: " + (1f + (ManagerUIScript.S.GetStars() * 0.01f)), Color.red));
        // Each star adds 1 percent: 3 stars multiply by 1.03, so 90,000 becomes 92,700 after
        // rounding.
        value = Mathf.RoundToInt(value * (1f+(ManagerUIScript.S.GetStars() * 0.01f)));
        
        Debug.Log(DebugInfo.ColorString("Price: " + value, Color.red));
        //update appraise info
        if(OfferDebug.Instance != null)
        {
            OfferDebug.Instance.SetValues();
        }
        return value;
	}

    /// <summary>
    /// offerBonus becomes 1 percent of price, truncated toward zero by the int cast, so a price of
    /// 123,456 gives 1,234.
    /// </summary>
    public void AddOfferBonus(int price)
    {
        offerBonus = (int)(price*0.01f);
        price = price + offerBonus;
    }
	
	public int OfferValue { 
		get{return offerValue;} 
		set{ offerValue = value;} 
	}

	public int FamilyID
	{
		get{ return familyID; }
		set{ familyID = value; }
	}

	public ulong OfferStartTime { 
		get{return offerStartTime;} 
		set{offerStartTime = value;} 
	}

	public ulong OfferEndTime { 
		get{return offerEndTime;} 
		set{offerEndTime = value;} 
	}

	public FamilySizeCharacteristic OfferFamilySizeChar { 
		get{return familySizeCharacteristic;} 
		set{familySizeCharacteristic = value;} 
	}

	public JobCharacteristic OfferJobChar { 
		get{ return jobCharacteristic;} 
		set{ jobCharacteristic = value;} 
	}

	public LifeStyleCharacteristic OfferLifestyle1Char { 
		get{ return lifeStyle1Characteristics; } 
		set{ lifeStyle1Characteristics = value; } 
	}

	public LifeStyleCharacteristic OfferLifestyle2Char { 
		get{ return lifeStyle2Characteristics; } 
		set{ lifeStyle2Characteristics = value; } 
	}

	public AestheticsCharacteristic OfferAestheticsChar { 
		get{ return aestheticsCharacteristics; } 
		set{ aestheticsCharacteristics = value; } 
	}

	/// <summary>
	/// The setter replaces the array reference, so later appraisals write into whatever array is
	/// assigned here.
	/// </summary>
	public float[] Score {
		get { return score; }
		set { this.score = value; }
	}

    private int offerBonus;

	public int OfferBonus
	{
		get{ return offerBonus; }
		set{ offerBonus = value; }
	}

	private CurrentOfferStatus currentOfferState;

	public CurrentOfferStatus CurrentOfferState
	{
		get{ return currentOfferState; }
		set{ currentOfferState = value;}
	}

	bool isReviewed;

	public bool IsReviewed
	{
		get{ return isReviewed; }
		set{ isReviewed = value; }
	}

    private string iconCode;

    public string IconCode
    {
        get { return iconCode; }
        set { iconCode = value; }
    }
}

#endregion
