/*
 * Manages the player's one owned house and the per-house records around it. It handles listing the
 * house for sale and stopping a listing, buying a house, and generating a house's starting
 * renovations from a template and a seed. RetrieveHouseSeed returns the owned house's original
 * seed, a seed already stored in visitedSeeds, or a fresh random seed that it records.
 * SetupStartingHouseRenovations seeds UnityEngine.Random with that value and builds
 * lastGeneratedSaveState. Buy then prices the house and submits lastGeneratedSaveState through
 * cloud storage, adopting it as saveState when the request succeeds, so Setup must run for a house
 * before Buy. ListHouse calls DetermineSaveStateCharacteristics to derive budget, staging style
 * and family style, and most calls go through the ManagerScript.S singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A Unity component whose fields are shared state across all the methods below; several methods
/// read other singletons (ManagerScript.S, GameUIScript.S, GameManagerScript.S), so those must
/// exist when they run.
/// </summary>
public class HouseManager : MonoBehaviour {
		public SaveState SaveState
		{
				get{ return saveState; }
				set{ saveState = value; }
		}
  /// <summary>
  /// The owned house's save state; HouseOwned.x holds the neighborhood ID and HouseOwned.y the
  /// house ID, and ListHouse and Buy treat HouseOwned.x &gt; -1 as "a house is owned".
  /// </summary>
  private SaveState saveState;
  /// <summary>
  /// Written fresh by each SetupStartingHouseRenovations call and consumed by Buy, so it always
  /// reflects the most recently generated house, whichever that was.
  /// </summary>
  private SaveState lastGeneratedSaveState;
  /// <summary>
  /// When true, RetrieveHouseSeed stops using visitedSeeds and returns the owned house's
  /// OriginalSeed (or 0 for any other house); Buy sets it on a successful purchase.
  /// </summary>
  private bool owned;
	public SaveState SoldSaveState
	{
		get{ return soldSaveState; }
		set{ soldSaveState = value; }
	}
	private SaveState soldSaveState;

  public List<Vector3> SaveStatesID
  {
    get { return saveStatesID; }
    set { saveStatesID = value; }
  }
  /// <summary>
  /// One Vector3(neighborhood, house, 0) is appended per successful purchase, mirroring the entry
  /// Buy adds to the profile's SaveStates.
  /// </summary>
  private List<Vector3> saveStatesID = new List<Vector3>();

  public List<Vector2> VisitedHouses
  {
    get { return visitedHouses; }
    set { visitedHouses = value; }
  }
  private List<Vector2> visitedHouses = new List<Vector2>();

  public Vector2 LastHouseViewed
  {
    get { return lastHouseViewed; }
    set { lastHouseViewed = value; }
  }
  /// <summary>
  /// (-1, -1) is the starting value before any house has been viewed.
  /// </summary>
  private Vector2 lastHouseViewed = new Vector2(-1, -1);

  //visited neighboorhoudID, houseID, randomSeed, renoState
  public List<Vector4> VisitedSeeds
  {
    get { return visitedSeeds; }
    set { visitedSeeds = value; }
  }
  /// <summary>
  /// Lookups compare Mathf.Abs(x), so the sign of x acts as a flag: VisitedHouseCollected reports a
  /// match as not collected when x is positive. Overworld entries store the house ID in x with y
  /// set to -1, and RetrieveHouseSeed writes w as -1 when findReno is true and 1 otherwise.
  /// </summary>
  private List<Vector4> visitedSeeds = new List<Vector4>();

  public bool Owned
  {
    get { return owned; }
    set { owned = value; }
  }

  private Dictionary<int, ProblemAreasScalingRow> tableProblemAreasScaling = new Dictionary<int, ProblemAreasScalingRow>();
  public Dictionary<int, ProblemAreasScalingRow> TableProblemAreasScaling
  {
    get { return tableProblemAreasScaling; }
  }

  /// <summary>
  /// Keyed by room name with any trailing digit removed; GetRoomSize compares a room's area against
  /// the row's Sizes[0], Sizes[1] and Sizes[2] in that order.
  /// </summary>
  private Dictionary<string, RoomSizeThresholdRow> tableRoomSizeThreshold = new Dictionary<string, RoomSizeThresholdRow>();
  public Dictionary<string, RoomSizeThresholdRow> TableRoomSizeThreshold
  {
    get { return tableRoomSizeThreshold; }
  }

  /// <summary>
  /// When true, Buy seeds from neighborhood 1, house 0, loads ManagerScript.S.CurrentTemplate and
  /// records the purchase as (1, 0, 0) instead of the current house.
  /// </summary>
  private bool debugHouse;
  public bool DebugHouse
  {
    get { return debugHouse; }
    set { debugHouse = value; }
  }


  /// <summary>
  /// Added to ManagerScript.S.CurrentTime to get ListExpiration, so CurrentTime must be in the same
  /// millisecond unit.
  /// </summary>
  public static readonly ulong HOUSE_LIST_EXPIRATION_TIME = 14400000;//4h in ms

  /// <summary>
  /// Puts the owned house on the market: it computes the characteristics, marks the house as
  /// selling, counts the listing, sets the expiry, starts a fresh OfferSchedule, saves, schedules a
  /// reminder and shows the listing UI. It returns false only when no house is owned; the ownership
  /// check ignores the index arguments, which are used only for the offer schedule.
  /// </summary>
  public bool ListHouse(int houseIndex, int neighborhoodIndex)
  {
    // These two resets and the neutralization below run before the ownership check, so they take
    // effect even when listing fails.
    ManagerScript.S.CancelledConsultation();
    ManagerScript.S.NumOfferAdsWatched = 0;
    //if there is an unaccepted offer progress for consulation
    if (ManagerScript.S.OfferSchedule.NeighborhoodId==neighborhoodIndex && ManagerScript.S.OfferSchedule.HouseId==houseIndex)
     {
      ManagerScript.S.OfferSchedule.Neturalization();
     }

    if (saveState.HouseOwned.x > -1)
    {
      // Runs before IsSelling is set so AverageBudget, StagingStyle and FamilyStyle reflect the
      // renovations as they are at the moment of listing.
      DetermineSaveStateCharacteristics(saveState);
      saveState.IsSelling = true;
      saveState.ListedTimes++;
			ManagerScript.S.OfferManagerCleanLegacyOfferRecordersForPlayerPref((int)saveState.HouseOwned.x,(int)saveState.HouseOwned.y);
      // With CurrentTime at 1,000,000, for example, the listing expires at 15,400,000.
      saveState.ListExpiration = ManagerScript.S.CurrentTime + HOUSE_LIST_EXPIRATION_TIME;

      //when the property list, update the gamescene listed variable
      if (SceneManager.GetActiveScene().name == "House" && (ManagerScript.S.CurrentNeighborhoodID == (int)saveState.HouseOwned.x && ManagerScript.S.CurrentHouseID == (int)saveState.HouseOwned.y))
      {
        // The in-scene flag is updated only when the House scene is showing this exact house;
        // otherwise only the save state changes.
        GameManagerScript.S.Listed = true;
      }

      // The new schedule is initialised before it replaces the manager's, so offers for this
      // listing start from a clean schedule.
      OfferSchedule o = new OfferSchedule();
      o.HouseId = houseIndex;
      o.NeighborhoodId = neighborhoodIndex;
      o.Init();
      ManagerScript.S.OfferSchedule = o;

      ManagerScript.S.UpdateUserData(true, false, false, false, 0, 0, 0);
      // The delay is the listing span less 1,200,000 (twenty minutes in the constant's millisecond
      // unit): 14,400,000 − 1,200,000 = 13,200,000, so the reminder comes twenty minutes before
      // expiry.
      NotificationScript.S.ScheduleNotification("ListExpire", "Check out your current offers before your listing expires!", HOUSE_LIST_EXPIRATION_TIME -1200000, false);
      GameUIScript.S.ShowListHouseUI();

      return true;
    }
    else
    {
      Debug.LogError("list house failed");
      return false;
    }
  }

  /// <summary>
  /// Takes the owned house off the market only when both indices match saveState.HouseOwned. It
  /// clears its offers, clears the scene flag when that house is being shown, neutralizes a
  /// matching offer schedule and saves; any mismatch logs an error and returns false.
  /// </summary>
  public bool StopListingHouse(int houseIndex, int neighborhoodIndex)
  {
    if (saveState.HouseOwned.x == neighborhoodIndex)
    {
      if (saveState.HouseOwned.y == houseIndex)
      {
        saveState.IsSelling = false;
        // Offers are dropped here, so a later ListHouse starts with none.
        saveState.Offers.Clear();
        
        if (SceneManager.GetActiveScene().name == "House" && (ManagerScript.S.CurrentNeighborhoodID == (int)saveState.HouseOwned.x && ManagerScript.S.CurrentHouseID == (int)saveState.HouseOwned.y))
        {
          GameManagerScript.S.Listed = false;
        }

        if ( ManagerScript.S.OfferSchedule.NeighborhoodId==neighborhoodIndex && ManagerScript.S.OfferSchedule.HouseId==houseIndex)
        {
          ManagerScript.S.OfferSchedule.Neturalization();
        }
        ManagerScript.S.UpdateUserData(true, false, false, false, 0, 0, 0);
        return true;
      }
    }
    Debug.LogError("Stop list house failed");
    return false;
  }

  /// <summary>
  /// Reports whether a house counts as collected. Outside the overworld, an entry found by (|x|, y)
  /// gives false when x is positive and true otherwise; with no entry, the result is true only if
  /// ManagerScript's save state owns that house. In the overworld, entries are keyed by houseID in
  /// x with y = -1, and neighborhoodID is not used.
  /// </summary>
  public bool VisitedHouseCollected(int neighborhoodID, int houseID, bool inOverworld = false)
  {
    bool ret = true;
    int visitedSeedIndex = 0;
    if (!inOverworld)
    {
      visitedSeedIndex = visitedSeeds.FindIndex(x => Mathf.Abs(x.x) == neighborhoodID && x.y == houseID);
      if (visitedSeedIndex > -1)
      {
        if ((int)visitedSeeds[visitedSeedIndex].x > 0)
        {
          ret = false;
        }
      }
      else
      {
        // This reads ManagerScript.S.SaveState, not this component's saveState field.
        ret = ManagerScript.S.SaveState.HouseOwned.x == neighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == houseID;
      }
    }
    else
    {
      visitedSeedIndex = visitedSeeds.FindIndex(x => Mathf.Abs(x.x) == houseID && x.y == -1);
      if (visitedSeedIndex > -1)
      {
        if ((int)visitedSeeds[visitedSeedIndex].x > 0)
        {
          ret = false;
        }
      }
      else
      {
        // The first overworld check for a house records it with a positive x and returns false;
        // for example, houseID 3 adds (3, -1, 0, 0), and later calls keep returning false while x
        // stays positive.
        visitedSeeds.Add(new Vector4(houseID, -1, 0, 0));
        ret = false;
      }
    }
    return ret;
  }

  /// <summary>
  /// Returns the seed that drives generation and pricing for a house. While a house is owned (or
  /// clickedOwnedInNeighborhood is set), only the owned house gets its OriginalSeed and every other
  /// house gets 0. Otherwise it returns the stored seed for a visited house, or creates, records
  /// and returns a new one.
  /// </summary>
  public int RetrieveHouseSeed(bool findReno, int neighborhoodID, int houseID, bool clickedOwnedInNeighborhood = false)
  {
    int ret = 0;
    if (owned|| clickedOwnedInNeighborhood) //if its owned, don't do it
    {
      if (saveState.HouseOwned.x == neighborhoodID)
      {
        if (saveState.HouseOwned.y == houseID)
        {
          ret = saveState.OriginalSeed;
        }
      }
      return ret;
    }
    else
    {
      // ret holds an index first and then the seed; for example, entry (2, 5, 4321, 1) at index 0
      // makes ret 0 and then 4321. findReno has no effect on an existing entry.
      ret = visitedSeeds.FindIndex(x => Mathf.Abs(x.x) == neighborhoodID && x.y == houseID);
      if (ret > -1)
      {
        ret = (int)visitedSeeds[ret].z;
      }
      else
      {
        //Use a random seed value to create randomness.
        ret = Random.Range(0, 10000);
        int renoValueBonus = 0;
        if (findReno)
        {
          renoValueBonus = -1;
        }
        else
        {
          renoValueBonus = 1;
        }
        // Reseeding here makes every later UnityEngine.Random call in the frame follow this seed,
        // not only the calls in SetupStartingHouseRenovations.
        Random.InitState(ret);
        visitedSeeds.Add(new Vector4(neighborhoodID, houseID, ret, renoValueBonus));
      }
    }
    return ret;
  }

  /// <summary>
  /// Builds a new SaveState for a house from its template and seed. It creates a floor renovation
  /// (Type 3) and a wall renovation (Type 2) for each room, plus one prop renovation (Type 1) per
  /// prop set. It then marks problem areas, picks improvements, and picks one pitfall and one
  /// fortune skill. Because every choice comes from Random after InitState(seed), the same seed and
  /// template always give the same house, and adding, removing or reordering any Random call
  /// changes the house generated for existing seeds.
  /// </summary>
  public SaveState SetupStartingHouseRenovations(int neighborhoodID, int houseID, bool exteriorOnly = false, string overrideTemplate = "")
  {
    //bring in seed last determined for this property. 
    //needs to be from save to retrieve the original owned seed
    int seed = RetrieveHouseSeed(false, neighborhoodID, houseID);
    Template template = null;

    // An empty override means the house's own template file from its neighborhood's city.
    if (overrideTemplate == string.Empty)
    {
      template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName, false);
    }
    else
    {
      template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, overrideTemplate, false);
    }

    // The previous generation is discarded here; Buy always uses whatever the latest call
    // produced.
    lastGeneratedSaveState = new SaveState();
    if (overrideTemplate == string.Empty)
    {
      lastGeneratedSaveState.Template = ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[neighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName;
    }
    else
    {
      lastGeneratedSaveState.Template = overrideTemplate;
    }
    lastGeneratedSaveState.HouseOwned = new Vector2(neighborhoodID, houseID);
    lastGeneratedSaveState.OriginalSeed = seed;
    ProblemAreasScalingRow lastTableProblemAreasScaling = ManagerScript.S.TableProblemAreasScaling[neighborhoodID];;
    // Stays 1 throughout; every collection and tier search below matches against this level.
    int randomCollectionLevel = 1;
    int possibleCollection = -1;
    int tempCollectionLvl = 0;
    int currentCollection = 0;
    int problemAreaCheckInd = 0;
    // Seeding here covers the case where RetrieveHouseSeed returned a stored seed without
    // reseeding.
    Random.InitState(seed);

    // categories holds the problem category IDs drawn below, and problemAreaCandidates is parallel
    // to it: x of -1 means no match yet, -2 means the category already became a problem area, and
    // 0 or more is a deferred room waiting for promotion.
    List<string> categories = new List<string>();
    List<Vector4> problemAreaCandidates = new List<Vector4>();
    
    // Each entry is (room, prop set or -1, renovation type, flag), where flag 1 marks an ELE01
    // prop whose collection is zeroed if it is picked.
    List<Vector4> improvementCandidates = new List<Vector4>();

    if(ManagerScript.S.ForceProblemAreas.Count > 0)//just for tutorial
    {
      // Random.Range(0, 100) never reaches 100, so with Chance at 100 every matching category
      // becomes an active problem area.
      lastTableProblemAreasScaling.Chance = 100;
      lastTableProblemAreasScaling.MaxProblemAreas = ManagerScript.S.ForceProblemAreas.Count;
      lastTableProblemAreasScaling.TechCanBeProblem = ManagerScript.S.ForceProblemAreas;
    }
    // The list is copied so the removals below do not change the row's TechCanBeProblem list.
    List<string> knownProblemAreas = new List<string>(lastTableProblemAreasScaling.TechCanBeProblem);
    // Draws MaxProblemAreas categories without repeats; from [A, B, C] with Max 2, drawing index 1
    // takes B and leaves [A, C], then drawing index 0 takes A.
    for (int i = 0; i < lastTableProblemAreasScaling.MaxProblemAreas; i++)
    {
      int problemCategory = Random.Range(0, knownProblemAreas.Count);
      categories.Add(knownProblemAreas[problemCategory]);
      knownProblemAreas.RemoveAt(problemCategory);
      problemAreaCandidates.Add(new Vector4(-1, 0, 0, 0));
    }
    // Room 0 has no RoomTypes entry; rooms above 0 use RoomTypes[roomInd - 1].
    for (int roomInd = 0; roomInd < template.Rooms.Count; roomInd++)
    {
      // Under exteriorOnly only room 0 gets renovations.
      if (exteriorOnly) //just exterior no renovations
      {
        if (roomInd > 0)
        {
          continue;
        }
      }
      // GetMetaDataType updates this counter by ref during the search, so it is reset for each
      // renovation.
      int tempStructSkip = 0;
      Renovation renovation = new Renovation();
      renovation = new Renovation();
      renovation.Room = roomInd;
      // Type 3 renovations come from FloorCollection; DetermineSaveStateCharacteristics decodes
      // them with the same type number.
      renovation.Type = 3;
      possibleCollection = -1;
      tempCollectionLvl = 0;
      //find the highest floor numerator that matches the chosen collection level
      for (int ind = template.Rooms[roomInd].FloorCollection.Count - 1; ind >= 0; ind--)
      {
        if (template.Rooms[roomInd].FloorCollection[ind].StructureIndex != string.Empty)
        {
          MetaData tempMetaData;
          ManagerScript.S.GetMetaData(template.Rooms[roomInd].FloorCollection[ind].StructureIndex, out tempMetaData);
          MetaDataType tempMetaDataType;
          ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, ind + tempStructSkip, tempMetaData.size, ref tempStructSkip);
          // levels[0][0] is the first level of the first tier. Scanning from the end, the highest
          // index at or below level 1 wins: with four entries where indices 1 and 3 qualify, index
          // 3 is chosen.
          if (tempMetaDataType.levels[0][0] <= randomCollectionLevel)
          {
            possibleCollection = ind;
            break;
          }
        }
      }
      
      //No found collection at or lower to the random collection level
      if (possibleCollection == -1)
      {
        // 0 decodes to collection 0, tier 0, color 0.
        renovation.Collection = 0;
      }
      else
      {
        int colNum = possibleCollection;
        int colLvl = 0;
        int colTier = 0;
        MetaData tempMetaData;
        if (!ManagerScript.S.GetMetaData(template.Rooms[roomInd].FloorCollection[colNum].StructureIndex, out tempMetaData))
        {
          // This continue belongs to the room loop, so the floor renovation is not added and this
          // room's wall and prop renovations are skipped as well.
          continue; //skip, metaData hasn't been found
        }
        // Collection packs index*10000 + tier*100 + color; index 2, tier 1 and color 3 give 20103.
        renovation.Collection = colNum * 10000;
        MetaDataType tempMetaDataType;
        // The tier is the first tier whose level list contains level 1; when none does, colTier
        // stays 0.
        if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, colNum + tempStructSkip, tempMetaData.size, ref tempStructSkip))
        {
          int curNum = 0;
          foreach (List<int> tierNums in tempMetaDataType.levels)
          {
            if (tierNums.FindLastIndex(x => x == randomCollectionLevel) > -1)
            {
              colTier = curNum;
              break;
            }
            curNum++;
          }
          // colTier starts at 0 and is only ever set to a non-negative count, so this block runs
          // every time.
          if (colTier > -1)
          {
            // This is the last level of the last tier; if level 1 exceeds it (for example levels
            // [[0]]), colTier is set to that level, here 0.
            tempCollectionLvl = tempMetaDataType.levels[tempMetaDataType.levels.Count - 1][tempMetaDataType.levels[tempMetaDataType.levels.Count - 1].Count - 1];
            if (randomCollectionLevel > tempCollectionLvl)
            {
              colTier = tempCollectionLvl;
            }
            // The color is picked uniformly from the tier's colorIDs, which uses one Random call.
            colLvl = Random.Range(0, tempMetaDataType.colorIDs[colTier].Count);
            renovation.Collection += colTier * 100;
          }
          renovation.Collection += colLvl;
          // Floors and walls in room 0, or in rooms linked to another room, never become problem
          // areas or improvement candidates.
          if (roomInd > 0 && template.RoomTypes[roomInd - 1].LinkedToRoom.Count == 0)
          {
            // The first five characters of the required unlock ID are the category key compared
            // with categories and TechCanBeProblem.
            string possibleID = tempMetaData.requiredUnlockedID.Substring(0, 5);
            problemAreaCheckInd = categories.FindIndex(x => x == possibleID);
            if (problemAreaCheckInd > -1)
            {
              // Only -2 blocks this test. A deferred room is overwritten by any later match that
              // also misses its roll, so the last miss is the one that gets promoted.
              if (problemAreaCandidates[problemAreaCheckInd].x >= -1)
              {
                // For example, with Chance 30, rolls 0 to 29 make this renovation the category's
                // problem area.
                int lActiveProblem = Random.Range(0, 100);
                if (lActiveProblem < lastTableProblemAreasScaling.Chance)
                {
                  lastGeneratedSaveState.ProblemAreas.Add(new Vector4(roomInd, -1, renovation.Type, 0));
                  problemAreaCandidates[problemAreaCheckInd] = new Vector4(-2, 0, 0, 0);
                  // The collection becomes a raw value below levels[0].Count, which
                  // DetermineSaveStateCharacteristics decodes as collection 0, tier 0.
                  renovation.Collection = Random.Range(0, tempMetaDataType.levels[0].Count);
                }
                else
                {
                  problemAreaCandidates[problemAreaCheckInd] = new Vector4(roomInd, -1, renovation.Type, 0);
                }
              }
            }
            // This tests the full TechCanBeProblem list rather than only the drawn categories;
            // entries that became problem areas are removed from the candidates after the room
            // loop.
            problemAreaCheckInd = lastTableProblemAreasScaling.TechCanBeProblem.FindIndex(x => x == possibleID);
            if (problemAreaCheckInd > -1)
            {
              improvementCandidates.Add(new Vector4(roomInd, -1, renovation.Type, 0));
            }
          }
        }
      }
      // OriginalCollection records the value after any problem-area change.
      renovation.OriginalCollection = renovation.Collection;
      lastGeneratedSaveState.Renovations.Add(renovation);

      ///Being Wall
      renovation = new Renovation();
      tempStructSkip = 0;
      renovation.Room = roomInd;
      // The wall block repeats the floor logic over WallCollection with Type 2, using Random calls
      // in the same order.
      renovation.Type = 2;
      possibleCollection = -1;
      tempCollectionLvl = 0;
      //find the highest floor numerator that matches the chosen collection level
      for (int ind = template.Rooms[roomInd].WallCollection.Count - 1; ind >= 0; ind--)
      {
        if (template.Rooms[roomInd].WallCollection[ind].StructureIndex != string.Empty)
        {
          MetaData tempMetaData;
          ManagerScript.S.GetMetaData(template.Rooms[roomInd].WallCollection[ind].StructureIndex, out tempMetaData);
          MetaDataType tempMetaDataType;
          ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, ind + tempStructSkip, tempMetaData.size, ref tempStructSkip);
          if (tempMetaDataType.levels[0][0] <= randomCollectionLevel)
          {
            possibleCollection = ind;
            break;
          }
        }
      }
      //No found collection at or lower to the random collection level
      if (possibleCollection == -1)
      {
        renovation.Collection = 0;
      }
      else
      {
        int colNum = possibleCollection;
        int colLvl = 0;
        int colTier = 0;
        MetaData tempMetaData;
        if (!ManagerScript.S.GetMetaData(template.Rooms[roomInd].WallCollection[colNum].StructureIndex, out tempMetaData))
        {
          // As with floors, this skips the rest of the room, including all its prop sets.
          continue; //skip, metaData hasn't been found
        }
        renovation.Collection = colNum * 10000;
        MetaDataType tempMetaDataType;
        if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, colNum + tempStructSkip, tempMetaData.size, ref tempStructSkip))
        {
          int curNum = 0;
          foreach (List<int> tierNums in tempMetaDataType.levels)
          {
            if (tierNums.FindLastIndex(x => x == randomCollectionLevel) > -1)
            {
              colTier = curNum;
              break;
            }
            curNum++;
          }
          if (colTier > -1)
          {
            tempCollectionLvl = tempMetaDataType.levels[tempMetaDataType.levels.Count - 1][tempMetaDataType.levels[tempMetaDataType.levels.Count - 1].Count - 1];
            if (randomCollectionLevel > tempCollectionLvl)
            {
              colTier = tempCollectionLvl;
            }
            colLvl = Random.Range(0, tempMetaDataType.colorIDs[colTier].Count);
            renovation.Collection += colTier * 100;
          }
          renovation.Collection += colLvl;
          if (roomInd > 0 && template.RoomTypes[roomInd - 1].LinkedToRoom.Count == 0)
          {
            string possibleID = tempMetaData.requiredUnlockedID.Substring(0, 5);
            problemAreaCheckInd = categories.FindIndex(x => x == possibleID);
            if (problemAreaCheckInd > -1)
            {
              if ( problemAreaCandidates[problemAreaCheckInd].x >= -1 )
              {
                int lActiveProblem = Random.Range(0, 100);
                if (lActiveProblem < lastTableProblemAreasScaling.Chance)
                {
                  lastGeneratedSaveState.ProblemAreas.Add(new Vector4(roomInd, -1, renovation.Type, 0));
                  problemAreaCandidates[problemAreaCheckInd] = new Vector4(-2, 0, 0, 0);
                  renovation.Collection = Random.Range(0, tempMetaDataType.levels[0].Count);
                }
                else
                {
                  problemAreaCandidates[problemAreaCheckInd] = new Vector4(roomInd, -1, renovation.Type, 0);
                }
              }
            }
            problemAreaCheckInd = lastTableProblemAreasScaling.TechCanBeProblem.FindIndex(x => x == possibleID);
            if (problemAreaCheckInd > -1)
            {
              improvementCandidates.Add(new Vector4(roomInd, -1, renovation.Type, 0));
            }
          }
        }
        
      }
      renovation.OriginalCollection = renovation.Collection;
      lastGeneratedSaveState.Renovations.Add(renovation);

      // Each prop set gets its own Type 1 renovation, with Set holding the prop set index.
      for (int propSetInd = 0; propSetInd < template.Rooms[roomInd].Props.Count; propSetInd++)
      {
        renovation = new Renovation();
        renovation.Room = roomInd;
        renovation.Type = 1;
        renovation.Set = propSetInd;
        possibleCollection = -1;
        tempCollectionLvl = 0;
        bool lGlimmerFairy = false;
        bool lReplaceFirst = false;
        tempStructSkip = 0;
        // Unlike floors and walls, props are searched from the first collection forward, and the
        // first one that qualifies wins.
        for (int ind = 0; ind < template.Rooms[roomInd].Props[propSetInd].Collections.Count; ind++)
        {
          if (template.Rooms[roomInd].Props[propSetInd].Collections[ind].FurnitureIndex != string.Empty)
          {
            MetaData tempMetaData;
            if (!ManagerScript.S.GetMetaData(template.Rooms[roomInd].Props[propSetInd].Collections[ind].FurnitureIndex, out tempMetaData))
            {
              // These continue statements skip only this collection entry and move on to the next
              // one.
              continue; //skip, metaData hasn't been found
            }
            MetaDataType tempMetaDataType;
            if (!ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, ind + tempStructSkip, tempMetaData.size, ref tempStructSkip))
            {
              continue; //skip, metaData hasn't been found
            }
            Debug.Log(template.Rooms[roomInd].Props[propSetInd].Collections[ind].FurnitureIndex);

            // Entries whose first required ID starts with SCL or SCO and whose first level is
            // above 0 are not selected; they only set lGlimmerFairy, which forces collection 0
            // below.
            if (tempMetaDataType.requiredIDs[0] != string.Empty && tempMetaDataType.levels[0][0]>0)
            {
              if (tempMetaDataType.requiredIDs[0].Substring(0, 3) == "SCL" || tempMetaDataType.requiredIDs[0].Substring(0, 3) == "SCO")
              {
                lGlimmerFairy = true;
                continue;
              }
            }
            lReplaceFirst = tempMetaData.replaceFirst;
            if (!lReplaceFirst)
            {
              // A non-replaceFirst entry qualifies if the first level of tier 0 or of tier 1 is
              // above 0.
              if (tempMetaDataType.levels[0][0] > 0 || (tempMetaDataType.levels.Count > 1 && tempMetaDataType.levels[1][0] > 0))
              {
                possibleCollection = ind;
                break;
              }
            }
            else
            {
              // For replaceFirst entries, only IDs that split into four underscore parts qualify,
              // and the chosen slot is the previous one; at index 0 this gives -1, which falls
              // through to collection 0.
              string[] itemIDSplit = template.Rooms[roomInd].Props[propSetInd].Collections[ind].FurnitureIndex.Split('_');
              if (itemIDSplit.Length == 4)
              {
                if (tempMetaDataType.levels[0][0] > 0)
                {
                  possibleCollection = ind-1;
                  break;
                }
              }
            }
          }
        }
        // The override applies even when a later entry qualified; if entry 0 set the flag and
        // entry 2 qualified, the result is still collection 0.
        if (lGlimmerFairy) {
                possibleCollection = 0;
        }
        //No found collection at or lower to the random collection level
        if (possibleCollection == -1)
        {
          renovation.Collection = 0;
        }
        else
        {
          int colNum = possibleCollection;
          int colLvl = 0;
          int colTier = 0;
          // The chosen index is looked up again with a fresh skip counter.
          tempStructSkip = 0;
          MetaData tempMetaData;
          ManagerScript.S.GetMetaData(template.Rooms[roomInd].Props[propSetInd].Collections[colNum].FurnitureIndex, out tempMetaData);
          renovation.Collection = colNum * 10000;
          MetaDataType tempMetaDataType;
          if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, colNum + tempStructSkip, tempMetaData.size, ref tempStructSkip))
          {
            int curNum = 0;
            foreach (List<int> tierNums in tempMetaDataType.levels)
            {
              if (tierNums.FindLastIndex(x => x == randomCollectionLevel) > -1)
              {
                colTier = curNum;
                break;
              }
              curNum++;
            }
            if (colTier > -1)
            {
              tempCollectionLvl = tempMetaDataType.levels[tempMetaDataType.levels.Count - 1][tempMetaDataType.levels[tempMetaDataType.levels.Count - 1].Count - 1];
              if (randomCollectionLevel > tempCollectionLvl)
              {
                colTier = tempCollectionLvl;
              }
              colLvl = Random.Range(0, tempMetaDataType.colorIDs[colTier].Count);
              renovation.Collection += colTier * 100;
            }
            renovation.Collection += colLvl;
            // Props with an empty unlock ID skip all problem logic, and room 0 props are eligible
            // here, unlike floors and walls.
            if (tempMetaData.requiredUnlockedID != string.Empty)
            {
              if (roomInd == 0 || (roomInd > 0 && template.RoomTypes[roomInd - 1].LinkedToRoom.Count == 0))
              {
                string possibleID = tempMetaData.requiredUnlockedID.Substring(0, 5);
                problemAreaCheckInd = categories.FindIndex(x => x == possibleID);
                // Prevents a prop that just became a problem area from also being added as an
                // improvement candidate.
                bool activateProblemArea = false;
                if (problemAreaCheckInd > -1)
                {
                  if (problemAreaCandidates[problemAreaCheckInd].x >= -1)
                  {
                    int lActiveProblem = Random.Range(0, 100);
                    if (lActiveProblem < lastTableProblemAreasScaling.Chance)
                    {
                      lastGeneratedSaveState.ProblemAreas.Add(new Vector4(roomInd, propSetInd, renovation.Type, 0));
                      problemAreaCandidates[problemAreaCheckInd] = new Vector4(-2, 0, 0, 0);
                      renovation.Collection = 0;
                      activateProblemArea = true;
                    }
                    else
                    {
                      problemAreaCandidates[problemAreaCheckInd] = new Vector4(roomInd, propSetInd, renovation.Type, 0);
                    }
                  }
                }
                problemAreaCheckInd = lastTableProblemAreasScaling.TechCanBeProblem.FindIndex(x => x == possibleID);
                if (!activateProblemArea && problemAreaCheckInd > -1)
                {
                  if (possibleID == "ELE01")
                  {
                    improvementCandidates.Add(new Vector4(roomInd, propSetInd, renovation.Type, 1));
                  }
                  else
                  {
                    improvementCandidates.Add(new Vector4(roomInd, propSetInd, renovation.Type, 0));
                  }
                }
                // Every ELE01 prop starts at collection 0, whether or not it became a problem or
                // improvement.
                if (possibleID == "ELE01")
                {
                  renovation.Collection = 0;
                }
              }
            }
          }
        }

        renovation.OriginalCollection = renovation.Collection;
        lastGeneratedSaveState.Renovations.Add(renovation);
      }
    }

    // Promotes each category that matched a renovation but never won its roll. The last recorded
    // renovation becomes a problem area and its Collection is zeroed; entries at -1 (no match) or
    // -2 (already active) are skipped.
    foreach (Vector4 lastProblemArea in problemAreaCandidates)
    {
      if (lastProblemArea.x > -1)
      {
        lastGeneratedSaveState.ProblemAreas.Add(lastProblemArea);
        lastGeneratedSaveState.Renovations.Find(x => x.Room == (int)lastProblemArea.x && x.Set == (int)lastProblemArea.y && x.Type == (int)Mathf.Abs(lastProblemArea.z)).Collection = 0;
      }
    }

    // Removes the first improvement candidate with the same room, set and type as each problem
    // area, so one renovation is never both.
    foreach (Vector4 problemArea in lastGeneratedSaveState.ProblemAreas)
    {
      int improvementIndex = improvementCandidates.FindIndex(x => x.x == problemArea.x && x.y == problemArea.y && x.z == problemArea.z);
      if (improvementIndex > -1)
      {
        improvementCandidates.RemoveAt(improvementIndex);
      }
    }
    // The number of improvements is capped at the candidates left; for example, MaxImprovements 3
    // with 2 candidates gives 2.
    int maxImprovements = lastTableProblemAreasScaling.MaxImprovements;
    if (maxImprovements > improvementCandidates.Count)
    {
      maxImprovements = improvementCandidates.Count;
    }
    // Picks improvements without repeats. ELE01 picks (w = 1) are stored with w reset to 0 and
    // have their renovation's collection zeroed; other picks are stored as they are.
    for (int improvementNum = 0; improvementNum < maxImprovements; improvementNum++)
    {
      int possibleImprovementSelected = Random.Range(0, improvementCandidates.Count);
      if (improvementCandidates[possibleImprovementSelected].w == 0)
      {
        lastGeneratedSaveState.NeedsImprovements.Add(improvementCandidates[possibleImprovementSelected]);
      }
      else
      {
        Vector4 lastPossibleImprovementParsed = new Vector4(improvementCandidates[possibleImprovementSelected].x, improvementCandidates[possibleImprovementSelected].y, improvementCandidates[possibleImprovementSelected].z, 0);

        lastGeneratedSaveState.Renovations.Find(x => x.Room == (int)lastPossibleImprovementParsed.x && x.Set == (int)lastPossibleImprovementParsed.y && x.Type == (int)Mathf.Abs(lastPossibleImprovementParsed.z)).Collection = 0;
        lastGeneratedSaveState.NeedsImprovements.Add(lastPossibleImprovementParsed);
      }
      currentCollection++;
      improvementCandidates.RemoveAt(possibleImprovementSelected);
    }
    List<string> tempAbilities = new List<string>(ManagerScript.S.UnlockedAbilities);
    // Abilities whose characters 3–4 are "00" are excluded; the two draws are independent and can
    // pick the same ability.
    tempAbilities.RemoveAll(x => x.Substring(3, 2) == "00");
    string lastRandomTech = tempAbilities[Random.Range(0, tempAbilities.Count)];
    string lastRandomTechNeg = tempAbilities[Random.Range(0, tempAbilities.Count)];
    // The first draw becomes the pitfall and the second the fortune, each cut to its first five
    // characters.
    lastGeneratedSaveState.PitfallsSkillIDs.Add(lastRandomTech.Substring(0,5));
    lastGeneratedSaveState.FortunesSkillIDs.Add(lastRandomTechNeg.Substring(0, 5));
    // Returns the field itself, which is the state Buy reads.
    return lastGeneratedSaveState;
  }

  /// <summary>
  /// Buys the current house when none is owned and capital covers the price. The price is drawn
  /// from the house seed, so it is repeatable; the state from the last
  /// SetupStartingHouseRenovations call is sent to cloud storage, and local state changes only in
  /// the success callback.
  /// </summary>
  public void Buy(int houseID)
  {
    bool gotAchievements = false;
        
        if(saveState.HouseOwned.x > -1)
        {
            ErrorTextUIScript.S.Error = "Cannot buy anymore houses!";
            return;
        }
    
		if(!debugHouse)
		{
			// The seed uses ManagerScript.S.CurrentHouseID, while the template and records below
			// use the houseID argument.
			Random.InitState(ManagerScript.S.HouseManagerRetrieveHouseSeed (
		      false, ManagerScript.S.CurrentNeighborhoodID, ManagerScript.S.CurrentHouseID, false));
		}
		else
		{
			Random.InitState(ManagerScript.S.HouseManagerRetrieveHouseSeed (
				false, 1, 0, false));
		}

    // The price is MaxHousePrice scaled by 1 ± 7%; for example, 100,000 with a draw of 0.05 rounds
    // to 105,000.
    int currentPrice =Mathf.RoundToInt((1+Random.Range (-0.07f, 0.07f))* ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].MaxHousePrice);
		Debug.Log("Buying house at price "+currentPrice+" with market index of "+ManagerScript.S.AppraiseManagerGetCurrentMarketIndex (ManagerScript.S.CurrentNeighborhoodID));
    // When capital is short, only the error is shown and nothing else changes.
    if (currentPrice > ManagerScript.S.CapitalCurrency)
    {
				ErrorTextUIScript.S.Error = "Not enough capital currency!";
    }
    else
    {
      // Taken from lastGeneratedSaveState, so SetupStartingHouseRenovations must already have run
      // for this house.
      SaveState newSaveState = lastGeneratedSaveState; 
      
      Profile p = (Profile)ManagerScript.S.Profile;
      Template t = null;

			if(!debugHouse)
			{
				t = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.Cities[ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].NeighborhoodCityName].Houses[houseID].HouseTemplateFileName, false);
			}
			else
			{
				t = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, false);
			}
			// An unseen template style is added to the profile and flags achievements for
			// CompletePurchasing; ManagerScript.S.StylesBought itself is updated only after the
			// server confirms.
			if ( ManagerScript.S.StylesBought.FindIndex(x => x == t.Style) == -1)
      {
        p.StylesBought.Add(t.Style);
        gotAchievements = true;
      }
				if(!debugHouse)
				{
					p.SaveStates.Add(new Vector3(ManagerScript.S.CurrentNeighborhoodID, houseID, 0));
				}
				else
				{
					p.SaveStates.Add(new Vector3(1, 0, 0));
				}
                lastGeneratedSaveState.Investment = currentPrice;
                lastGeneratedSaveState.OriginalPrice = currentPrice;
      
      // Sends the price and the profile and save-state JSON in one request; the first callback
      // handles success and the second handles failure.
      CloudStorageDataManager.HF_BuyHouse(currentPrice.ToString(), p.WriteJSON("profile", false), newSaveState.WriteJSON("saveState", false), () =>
      {
        //save successfully
        ManagerScript.S.CapitalCurrency -= currentPrice;
        // Capital is deducted locally only here, after the server has accepted the purchase.
        ManagerUIScript.S.SetDisplayCapital(ManagerScript.S.CapitalCurrency, true);

        NotificationScript.S.UnscheduleNotification("NoHouse");
				AnalyticsManager.S.RegisterHouseBought(currentPrice,ManagerScript.S.CurrentNeighborhoodID,houseID);

        if (ManagerScript.S.StylesBought.FindIndex(x => x == t.Style) == -1)
        {
          ManagerScript.S.StylesBought.Add(t.Style);

        }

        if (!debugHouse)
        {
          saveStatesID.Add(new Vector3(ManagerScript.S.CurrentNeighborhoodID, houseID, 0));
        }
        else
        {
          saveStatesID.Add(new Vector3(1, 0, 0));
        }


        // From here on, owned is true and RetrieveHouseSeed returns this house's OriginalSeed.
        saveState = newSaveState;

        owned = true;

        ManagerUIScript.S.HideCheckListButton(false, false);

        // Hides the first three entries of Stars, so that list needs at least three objects.
        for (var i = 0; i < 3; i++)
        {
          ManagerUIScript.S.Stars[i].SetActive(false);
        }

        if (GameUIScript.S != null)
        {
          // A CurrentRoom of -1 turns both buttons off; any other value turns them on.
          if (GameUIScript.S.CurrentRoom != -1)
          {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
          }
          else
          {
            GameUIScript.S.ToggleSetRenovationButton(false);
            GameUIScript.S.ToggleSetStagingButton(false);
          }
        }

        ManagerScript.S.MissionManagerCheckMissionProgress(MissionManager.Triggers.buyHouse, string.Empty, 0f, 0f);

        // The owned background colour is copied to the ghost as well, so the two stay matched.
        Camera.main.backgroundColor = GameManagerScript.S.backgroundOwned;
        GameManagerScript.S.CopyBackgroundColorToGhost();

        GameUIScript.S.CompletePurchasing(currentPrice, gotAchievements, true);

      }, (string error) =>
      {
        // On failure nothing local is deducted or adopted, and CompletePurchasing is told the
        // purchase did not succeed.
        ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("serverError", GameTextManager.GameTextType.game, "There was a server error, please try again later"), ManagerUIScript.GuidePanelAdditionalAction.none, 0);
        Debug.LogError("House purchased failed, not enough currency due " + error);
        GameUIScript.S.CompletePurchasing(currentPrice, gotAchievements, false);
      });
    }
  }

    /// <summary>
    /// Reads the area and room name from a "&lt;W&gt;x&lt;H&gt;_&lt;name&gt;" string and maps the
    /// area to a size. For example, "5x6_Bedroom2" has area 30 and name "Bedroom". Without a table
    /// row, the cutoffs 25, 35 and 63 apply, so 30 gives Medium; if the dimensions fail to parse,
    /// the result stays Small.
    /// </summary>
    public RenovationType.Size GetRoomSize(string roomType)
  {
    RenovationType.Size currentSize = RenovationType.Size.Small;
    string[] roomSplit = roomType.Split('_');

    string[] plotSize = roomSplit[0].Split('x');
    int width = 0;
    int height = 0;
    int area = 0;
    if (int.TryParse(plotSize[0], out width) && int.TryParse(plotSize[1], out height))
    {
      area = width * height;
      string roomName = roomSplit[1];
      // Only the last character is checked, so "Bedroom12" is looked up as "Bedroom1".
      string roomSize = roomSplit[1].Substring(roomSplit[1].Length-1);
      int numTest = 0;
      if (int.TryParse(roomSize, out numTest))
      {
        roomName = roomSplit[1].Substring(0, roomSplit[1].Length-1);
      }
      RoomSizeThresholdRow roomSizeRow = null;
      if (tableRoomSizeThreshold.TryGetValue(roomName, out roomSizeRow))
      {
        // The table cutoffs are checked in order with a strict less-than, so an area equal to
        // Sizes[0] is already Medium.
        if (area < roomSizeRow.Sizes[0])
        {
          currentSize = RenovationType.Size.Small;
        }
        else
        if (area < roomSizeRow.Sizes[1])
        {
          currentSize = RenovationType.Size.Medium;
        }
        else
        if (area < roomSizeRow.Sizes[2])
        {
          currentSize = RenovationType.Size.Large;
        }
        else
        {
          currentSize = RenovationType.Size.XLarge;
        }
      }
      else
      {
        if (area < 25) 
        {
          currentSize = RenovationType.Size.Small;
        }
        else
        if (area < 35)
        {
          currentSize = RenovationType.Size.Medium;
        }
        else
        if (area < 63)
        {
          currentSize = RenovationType.Size.Large;
        }
        else
        {
          currentSize = RenovationType.Size.XLarge;
        }
      }

    }
    return currentSize;
  }

  /// <summary>
  /// Derives AverageBudget, StagingStyle and FamilyStyle from the renovated parts of the house. For
  /// each counted renovation it adds a tier-based budget value and five persona weights from
  /// TableRCToBC. Staging props add to the count but not to the budget sum, so the average divides
  /// by the non-staging count, and the largest persona sum sets the family style.
  /// </summary>
  public void DetermineSaveStateCharacteristics(SaveState saveState)
  {
    float dividandValue = 0;
    float dividendTotal = 0;
    float staging = 0;
    float stagingStyle = 0;
    float[] tempPersonaArr = new float[5];

    Template tempTemplate = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);

    foreach (Renovation reno in saveState.Renovations)
    {
      // Unrenovated parts and parts of rooms linked to another room add nothing.
      if (!reno.Renovated || (reno.Room > 0 && tempTemplate.RoomTypes[reno.Room - 1].LinkedToRoom.Count > 0))
      { //No change due to renovation
        continue;
      }
      int tempCol = reno.Collection;
      int tempColTier = 0;

      // Unpacks the encoding from SetupStartingHouseRenovations: 20103 gives index 2 and tier
      // (20103 − 20000) / 100 = 1; the color digits are not used.
      if (reno.Collection >= 10000)
      {
        tempCol = Mathf.FloorToInt(reno.Collection / 10000);
        tempColTier = Mathf.FloorToInt((reno.Collection - tempCol * 10000) / 100);
      }
      else
        if (reno.Collection >= 100)
      {
        // For values from 100 to 9999 the index is 0 and the tier is Collection / 100, so 305
        // gives tier 3.
        tempCol = 0;
        tempColTier = Mathf.FloorToInt(reno.Collection / 100);
      }
      else
      {
        // Values below 100, such as the raw values set for problem areas, decode to index 0, tier
        // 0.
        tempColTier = 0;
        tempCol = 0;
      }

      // A fresh skip counter is used for each renovation.
      int tempStructSkip = 0;
      MetaData tempMetaData;
      MetaDataType tempMetaDataType;
      if (reno.Type == 3)
      {
        // Any exception in this block is swallowed by the empty catch, which skips the rest of
        // this renovation while leaving any totals already added in place.
        try
        {
          if (tempTemplate.Rooms[reno.Room].FloorCollection[tempCol].StructureIndex != string.Empty)
          {
            ManagerScript.S.GetMetaData(tempTemplate.Rooms[reno.Room].FloorCollection[tempCol].StructureIndex, out tempMetaData);
            string possibleID = tempMetaData.requiredUnlockedID;
            if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, tempCol + tempStructSkip, tempMetaData.size, ref tempStructSkip))
            {
              // A renovation counts toward the denominator once its metadata type resolves.
              dividendTotal++;
              possibleID = tempMetaDataType.requiredIDs[tempColTier];
              // Characters 5–7 of the tier's required ID are the base value; the ability's Tier
              // adds 3 for Tier 2 and 6 for Tier 3, so a base of 2 at Tier 3 gives 8.
              int possibleTier = int.Parse(possibleID.Substring(5, 3));
              switch (ManagerScript.S.Abilities[possibleID].Tier)
              {
                case 1:
                  break;
                case 2:
                  possibleTier = possibleTier + 3;
                  break;
                case 3:
                  possibleTier = possibleTier + 6;
                  break;
              }
              dividandValue = dividandValue + possibleTier;

              RenovationType.Size roomSize = RenovationType.Size.Small;
              // Room 0 is always sized Small; other rooms are sized by name through the room-size
              // lookup.
              if (reno.Room > 0)
              {
                roomSize = ManagerScript.S.HouseManagerGetRoomSize(tempTemplate.RoomTypes[reno.Room - 1].RoomName);
              }

              // The key joins the size name, the renovation capability and the tier's material
              // type into one lookup string.
              string rCToBCKey = roomSize + tempMetaData.renovationCapability + tempMetaDataType.materialTypes[tempColTier];
              RCToBCRow rcToBCRow = new RCToBCRow();
              bool foundRcToBCRow = ManagerScript.S.TableRCToBC.TryGetValue(rCToBCKey, out rcToBCRow);
              if (foundRcToBCRow)
              {
                // Slots F0 to F4 are summed separately, and the index of the largest total becomes
                // FamilyStyle.
                tempPersonaArr[0] += rcToBCRow.Persona["F0"];
                tempPersonaArr[1] += rcToBCRow.Persona["F1"];
                tempPersonaArr[2] += rcToBCRow.Persona["F2"];
                tempPersonaArr[3] += rcToBCRow.Persona["F3"];
                tempPersonaArr[4] += rcToBCRow.Persona["F4"];
              }
              else
              {
                Debug.LogError("Couldn't find RC to BC table row for " + rCToBCKey);
              }
            }
            else
            {
              // This continue moves on to the next renovation without counting this one.
              continue;
            }
          }
        }
        catch
        {
        }
      }
      else if (reno.Type == 2)
      {
        // Walls follow the same steps as floors, but read WallCollection.
        try
        {
          if (tempTemplate.Rooms[reno.Room].WallCollection[tempCol].StructureIndex != string.Empty)
          {
            ManagerScript.S.GetMetaData(tempTemplate.Rooms[reno.Room].WallCollection[tempCol].StructureIndex, out tempMetaData);
            string possibleID = tempMetaData.requiredUnlockedID;
            if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, tempCol + tempStructSkip, tempMetaData.size, ref tempStructSkip))
            {
              dividendTotal++;
              possibleID = tempMetaDataType.requiredIDs[tempColTier];
              int possibleTier = int.Parse(possibleID.Substring(5, 3));
              switch (ManagerScript.S.Abilities[possibleID].Tier)
              {
                case 1:
                  break;
                case 2:
                  possibleTier = possibleTier + 3;
                  break;
                case 3:
                  possibleTier = possibleTier + 6;
                  break;
              }
              dividandValue = dividandValue + possibleTier;

              RenovationType.Size roomSize = RenovationType.Size.Small;
              if (reno.Room > 0)
              {
                roomSize = ManagerScript.S.HouseManagerGetRoomSize(tempTemplate.RoomTypes[reno.Room - 1].RoomName);
              }

              string rCToBCKey = roomSize + tempMetaData.renovationCapability + tempMetaDataType.materialTypes[tempColTier];
              RCToBCRow rcToBCRow = new RCToBCRow();
              bool foundRcToBCRow = ManagerScript.S.TableRCToBC.TryGetValue(rCToBCKey, out rcToBCRow);
              if (foundRcToBCRow)
              {
                tempPersonaArr[0] += rcToBCRow.Persona["F0"];
                tempPersonaArr[1] += rcToBCRow.Persona["F1"];
                tempPersonaArr[2] += rcToBCRow.Persona["F2"];
                tempPersonaArr[3] += rcToBCRow.Persona["F3"];
                tempPersonaArr[4] += rcToBCRow.Persona["F4"];
              }
              else
              {
                Debug.LogError("Couldn't find RC to BC table row for " + rCToBCKey);
              }
            }
            else
            {
              continue;
            }
          }
        }
        catch
        {
        }
      }
      else if (reno.Type == 1)
      {
        // Props index by Set, add to the budget only when not staging, and build their persona key
        // from the item size instead of the room size.
        try
        {
          if (tempTemplate.Rooms[reno.Room].Props[reno.Set].Collections[tempCol].FurnitureIndex != string.Empty)
          {
            ManagerScript.S.GetMetaData(tempTemplate.Rooms[reno.Room].Props[reno.Set].Collections[tempCol].FurnitureIndex, out tempMetaData);
            string possibleID = tempMetaData.requiredUnlockedID;
            Debug.Log(reno.Room + " " + reno.Set + " " + tempTemplate.Rooms.Count + " " + reno.Collection + " " + possibleID);

            if (ManagerScript.S.GetMetaDataType(tempMetaData.metaTypeID, out tempMetaDataType, tempCol + tempStructSkip, tempMetaData.size, ref tempStructSkip))
            {
              dividendTotal++;
              possibleID = tempMetaDataType.requiredIDs[tempColTier];
              int possibleTier = int.Parse(possibleID.Substring(5, 3));
              switch (ManagerScript.S.Abilities[possibleID].Tier)
              {
                case 1:
                  break;
                case 2:
                  possibleTier = possibleTier + 3;
                  break;
                case 3:
                  possibleTier = possibleTier + 6;
                  break;
              }
              if (!tempMetaData.isStaging)
              {
                dividandValue = dividandValue + possibleTier;
              }

              string rCToBCKey = tempMetaData.size.ToString() + tempMetaData.renovationCapability + tempMetaDataType.materialTypes[tempColTier];
              RCToBCRow rcToBCRow = new RCToBCRow();
              bool foundRcToBCRow = ManagerScript.S.TableRCToBC.TryGetValue(rCToBCKey, out rcToBCRow);
              if (foundRcToBCRow)
              {
                tempPersonaArr[0] += rcToBCRow.Persona["F0"];
                tempPersonaArr[1] += rcToBCRow.Persona["F1"];
                tempPersonaArr[2] += rcToBCRow.Persona["F2"];
                tempPersonaArr[3] += rcToBCRow.Persona["F3"];
                tempPersonaArr[4] += rcToBCRow.Persona["F4"];
              }
              else
              {
                Debug.LogError("Couldn't find RC to BC table row for " + rCToBCKey);
              }
              // SCO items count toward both staging and stagingStyle, SCL items only toward
              // staging.
              if (possibleID.Substring(0, 3) == "SCO")
              {
                staging++;
                stagingStyle++;
              }
              else if (possibleID.Substring(0, 3) == "SCL")
              {
                staging++;
              }
            }
            else
            {
              continue;
            }
          }
        }
        catch
        {
        }
      }

    }
    if (dividendTotal == 0)
    {
      saveState.AverageBudget = 0;
    }
    else
    {
      // With 6 counted parts, 2 of them staging, and a budget sum of 20, the average is 20 / 4 =
      // 5; it is 0 when nothing counts or when every counted part is staging.
      float tempDivStage = (dividendTotal - staging);
      if (tempDivStage == 0)
      {
        saveState.AverageBudget = 0;
      }
      else
      {
        saveState.AverageBudget = dividandValue / (dividendTotal - staging);

        Debug.Log(DebugInfo.ColorString("Current house budget raw value has been calculated to: " + saveState.AverageBudget + " with " + (dividendTotal - staging) + "/" + dividendTotal + " staging done at a total budget value of " + dividandValue, Color.green));
      }
    }
    // SCO needs strictly more than half: 3 of 4 gives 0.75 and SCO, 2 of 4 gives SCL, and with no
    // staging 0/0 is NaN, so the result is SCL.
    saveState.StagingStyle = (stagingStyle / staging > 0.5f) ? "SCO" : "SCL";
    
    float greaterValue = 0;
    int greaterIndex = 0;
    // The strict greater-than starting from 0 means ties keep the earlier index, and all-zero or
    // negative totals give index 0.
    for (int i = 0; i < tempPersonaArr.Length; i++)
    {
      if (tempPersonaArr[i] > greaterValue)
      {
        greaterValue = tempPersonaArr[i];
        greaterIndex = i;
      }
    }
    saveState.FamilyStyle = (Offer.FamilySizeCharacteristic)greaterIndex;
  }

  /// <summary>
  /// Lists the rooms attached to a room's breakable wall and the room type each converts to.
  /// WallConnectedRooms holds up to four room numbers in x, y, z and w, each mapped through
  /// RoomTypes[n - 1], with renovation.Collection indexing CanConvertToRoomID. For example, (2, 3,
  /// 0, 0) with Collection 1 gives rooms [2, 3] and converted [RoomTypes[1].CanConvertToRoomID[1],
  /// RoomTypes[2].CanConvertToRoomID[1]].
  /// </summary>
  public void GetConvertedRoom(Template template, RenovationInProgress renovation, out int breakableWallID, out List<int> rooms, out List<int> converted)
  {
    List<int> tempRooms = new List<int>();
    List<int> tempConverted = new List<int>();
    Vector4 tempWallVec = template.WallConnectedRooms[template.Rooms[renovation.Room].BreakableWallID];
    breakableWallID = template.Rooms[renovation.Room].BreakableWallID;
    // Slots of 0 or less are empty, and x, y, z, w order is kept so rooms[i] pairs with
    // converted[i].
    if (tempWallVec.x > 0)
    {
      tempRooms.Add((int)tempWallVec.x );
      tempConverted.Add(template.RoomTypes[(int)tempWallVec.x - 1].CanConvertToRoomID[renovation.Collection]);
    }
    if (tempWallVec.y > 0)
    {
      tempRooms.Add((int)tempWallVec.y);
      tempConverted.Add(template.RoomTypes[(int)tempWallVec.y - 1].CanConvertToRoomID[renovation.Collection]);
    }
    if (tempWallVec.z > 0)
    {
      tempRooms.Add((int)tempWallVec.z);
      tempConverted.Add(template.RoomTypes[(int)tempWallVec.z - 1].CanConvertToRoomID[renovation.Collection]);
    }
    if (tempWallVec.w > 0)
    {
      tempRooms.Add((int)tempWallVec.w);
      tempConverted.Add(template.RoomTypes[(int)tempWallVec.w - 1].CanConvertToRoomID[renovation.Collection]);
    }
    rooms = tempRooms;
    converted = tempConverted;
  }

  /// <summary>
  /// Appends to the caller's lists an icon and a localized label for the current neighborhood's
  /// dominant job, aesthetics and family-size traits, in that order. The lists are not cleared
  /// first. Each dominant trait is the first index holding the largest positive value; without one,
  /// the starting BlueCollar, Modern and Couple values are kept.
  /// </summary>
  public void DetermineCharacteristics(List<Sprite> sprites, List<string> characteristics)
  {
    Offer.JobCharacteristic jobCharacteristic = Offer.JobCharacteristic.BlueCollar;
    int j = 0;

    Offer.AestheticsCharacteristic AestheticsCharacteristic = Offer.AestheticsCharacteristic.Modern;
    int a = 0;

    Offer.FamilySizeCharacteristic SizeCharacteristic = Offer.FamilySizeCharacteristic.Couple;
    int g = 0;

    // The loop length comes from CharJob, so CharAesthetics and CharFamilySize are read only up to
    // that length.
    for (var i = 0; i < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharJob.Length; i++)
    {
      int tempNum = 0;
      if (i < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharJob.Length)
      {
        tempNum = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharJob[i];
        if (tempNum > j)
        {
          jobCharacteristic = (Offer.JobCharacteristic)i;
          j = tempNum;
        }
      }
      if (i < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharAesthetics.Length)
      {
        tempNum = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharAesthetics[i];
        if (tempNum > a)
        {
          AestheticsCharacteristic = (Offer.AestheticsCharacteristic)i;
          a = tempNum;
        }
      }
      if (i < ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize.Length)
      {
        tempNum = ManagerScript.S.Neighborhoods[ManagerScript.S.CurrentNeighborhoodID].CharFamilySize[i];
        if (tempNum > g)
        {
          SizeCharacteristic = (Offer.FamilySizeCharacteristic)i;
          g = tempNum;
        }
      }
    }

    // Icon files are numbered from 1, one above the job enum value.
    sprites.Add(Resources.Load<Sprite>("UI/Sprites/Budget Icons/icon_budget_" + ((int)jobCharacteristic + 1)));

    switch (jobCharacteristic)
    {
      case Offer.JobCharacteristic.BlueCollar:
        characteristics.Add(GameTextManager._instance.GetText("lowIncome", GameTextManager.GameTextType.game, "Low"));
        break;
      case Offer.JobCharacteristic.IndependentWealthy:
        characteristics.Add(GameTextManager._instance.GetText("veryHighIncome", GameTextManager.GameTextType.game, "Very High"));
        break;
      case Offer.JobCharacteristic.ProfessionalExecutive:
        characteristics.Add(GameTextManager._instance.GetText("highIncome", GameTextManager.GameTextType.game, "High"));
        break;
      case Offer.JobCharacteristic.WhiteCollar:
        characteristics.Add(GameTextManager._instance.GetText("mediumIncome", GameTextManager.GameTextType.game, "Medium"));
        break;
      case Offer.JobCharacteristic.YoungProfessional:
        characteristics.Add(GameTextManager._instance.GetText("veryLowIncome", GameTextManager.GameTextType.game, "Very Low"));
        break;
    }

    // Only these two aesthetics values add a sprite and a label; any other value adds neither, so
    // the lists can end up shorter than three pairs.
    switch (AestheticsCharacteristic)
    {
      case Offer.AestheticsCharacteristic.TraditionalConservative:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_classical"));
        characteristics.Add(GameTextManager._instance.GetText("classic", GameTextManager.GameTextType.game, "Classic"));

        break;
      case Offer.AestheticsCharacteristic.Modern:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Style Icons/icon_style_contemporary"));
        characteristics.Add(GameTextManager._instance.GetText("contemporary", GameTextManager.GameTextType.game, "Contemporary"));
        break;
    }

    // Each family size adds one sprite and one label, keeping the two lists aligned.
    switch (SizeCharacteristic)
    {
      case Offer.FamilySizeCharacteristic.Couple:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerCouple"));
        characteristics.Add(GameTextManager._instance.GetText("couple", GameTextManager.GameTextType.game, "Couple"));
        break;
      case Offer.FamilySizeCharacteristic.ExtendedFamily:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_LgFamily"));
        characteristics.Add(GameTextManager._instance.GetText("extendedFamily", GameTextManager.GameTextType.game, "Extended Family"));
        break;
      case Offer.FamilySizeCharacteristic.LargeFamily:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_family_lg"));
        characteristics.Add(GameTextManager._instance.GetText("largeFamily", GameTextManager.GameTextType.game, "Large Family"));
        break;
      case Offer.FamilySizeCharacteristic.Single:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerSingle" ));
        characteristics.Add(GameTextManager._instance.GetText("single", GameTextManager.GameTextType.game, "Single" ));
        break;
      case Offer.FamilySizeCharacteristic.SmallFamily:
        sprites.Add(Resources.Load<Sprite>("UI/Sprites/Family Icons/icon_postSale_buyerMedFamily"));
        characteristics.Add(GameTextManager._instance.GetText("smallFamily", GameTextManager.GameTextType.game, "Small Family"));
        break;
    }
  }
}
