using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement; //So we can restart the current scene.
 

/// <summary>
/// Holds player progression, skill unlock state and lifetime stats. SetLevel derives the worker
/// count, caps and sweat from the progression table.
/// </summary>
public class ProfileManager : MonoBehaviour 
{
    private Dictionary<int, ProgressionRow> tableProgression = new Dictionary<int, ProgressionRow>();
    private Dictionary<int, LevelExpRow> tableLevelExp = new Dictionary<int, LevelExpRow>();
    private int houseLvl;
    private int neighborhoodLvl;
    private bool doneTutorial;
    private List<string> unlockedAbilities = new List<string>();
    private List<int> nextLevel = new List<int>();
    private ulong largestCapital;
    private ulong lifeTimeEarnings;
    private int numHousesFlipped;
    private int highestHouseValue;
    private int largestPercentProfit;
    private int largestProfit;
    private int numFriendsHelped;
    private int numDonationConsults;
    private int openHousesVisited;
    private ulong lifeTimeSoft;
    private List<string> landmarksVisited = new List<string>();
    private List<string> stylesBought = new List<string>();

    private int pitfallsFortuneFound;
    private int pitfallsFortuneFixed;

    private List<Vector2> soldList = new List<Vector2>();  // house credited for selling only, not buying
    private List<Vector3> availableHouses = new List<Vector3>();

    /// <summary>
    /// This method should be run when...<p></p>
    /// * changing to a different city<p></p>
    /// 	-City level is changed<p></p>
    /// * when loading game<p></p>
    /// * when selling a house, because it might have just unlocked a new sweat level!
    /// </summary>
    public void SetLevel()
    {
        // When the table is empty, the method returns before any indexer lookup.
        if (tableProgression.Count == 0) //not set yet!
            return;

        // The sold-list recalculation runs only after startup. While Starting is true, houseLvl is
        // taken as loaded.
        if (!ManagerScript.S.Starting) //failsafe so that we shouldn't lose money or a house if we manually switch times in the save file.
        {
            float largestCityHouseLevelInSoldList = 0;

            for (int i = 0; i < soldList.Count; ++i)
            {
                largestCityHouseLevelInSoldList = Mathf.Max(soldList[i].x, largestCityHouseLevelInSoldList);
            }
            // The highest sold x is grouped in threes. For example, a max of 7 gives floor(6 / 3)
            // = 2, and entries with x <= 6 are dropped. An empty list gives floor(-1 / 3) = -1,
            // which removes nothing and leaves houseLvl unchanged.
            int calculatedHouseLvl = Mathf.FloorToInt((largestCityHouseLevelInSoldList - 1) / 3f);
            // The save goes to the cloud only when records were actually removed.
            int numRecordsRemoved = soldList.RemoveAll(x => (x.x <= calculatedHouseLvl * 3));
            if (numRecordsRemoved > 0)
            {
                //optimized for only the actual switching of the save file via the loading screen.
                ManagerScript.S.SaveSoldListToCloud();
            }

            if (calculatedHouseLvl >= 0) //new houseLvl calculated
            {
                houseLvl = calculatedHouseLvl;
            }
        }

        bool newCityUnlocked = false;
        // The table must hold a row for the current houseLvl, or the indexer throws.
        ProgressionRow progRow = tableProgression[houseLvl];

        //need to check if player should unlock a new city when logged in at level 0
        if (soldList.Count >= progRow.HousesNeeded && ManagerScript.S.Starting)
        {
            List<City> cities = new List<City>(ManagerScript.S.Cities.Values);
            // Level is parsed as an int, so a non-numeric city level throws. The city sought is
            // one above the current neighborhood.
            City foundCity = cities.Find(x => int.Parse(x.Level) == progRow.Neighborhood + 1);
            if (foundCity != null)
            {
                //unlock new city!!
                AnalyticsManager.S.UnlockedCity();
                SetupNewCityUnlock(foundCity);
                newCityUnlocked = true;
            }

            // Sold records are counted per level, so they restart after advancing.
            soldList.Clear();
            //move to next lowest level
            progRow = tableProgression[houseLvl + 1];

            // A free worker may have been granted at level 0, so the MainMenu saves user data and
            // the cleared sold list.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {//if level 0 then here might have gotten a free worker 
                ManagerScript.S.UpdateUserData();

                ManagerScript.S.SaveSoldListToCloud();
            }
        }

        // This overwrites houseLvl from the row actually used, so after a city advance houseLvl
        // and neighborhoodLvl follow the houseLvl + 1 row.
        houseLvl = progRow.Neighborhood - 1;
        neighborhoodLvl = progRow.Neighborhood;

        // Achievements are checked after neighborhoodLvl has been updated.
        ManagerScript.S.AchievementManagerCheckAchievements("CITY0");
        ManagerScript.S.AchievementManagerCheckAchievements("CITY1");
        ManagerScript.S.AchievementManagerCheckAchievements("CITY2");

        #region checkWorkerChanges

        //update workers here since need to make sure the worker lists are setup correctly beforehand
        if (ManagerScript.S.Deadlines.Count < progRow.Workers)
        {
            // Deadlines.Count is the worker count, so every per-worker list below gets exactly one
            // entry per new worker to stay the same length.
            int numNewWorkers = progRow.Workers - ManagerScript.S.Deadlines.Count;
            for (int i = 0; i < numNewWorkers; ++i)
            {
                //new worker
                ManagerScript.S.Renovations.Add( new RenovationInProgress() ); 
				ManagerScript.S.HadEvents.Add( 0 );
                ManagerScript.S.EventIDs.Add(string.Empty);
                ManagerScript.S.ExpEscrow.Add(0);
                ManagerScript.S.CapitalCostEscrow.Add(0);
                ManagerScript.S.NumRenoAdsWatched.Add(0);

                //Deadline has to be widened
                ManagerScript.S.Deadlines.Add(0);
                //set <int> for resetting deadline info
                ManagerScript.S.RenovationTime.Add(0);
            }
            // The UI is refreshed only after all the per-worker lists have grown.
            ManagerUIScript.S.UpdateDisplayWorkers();
            if (SceneManager.GetActiveScene().name == "Neighborhood")
                NeighborhoodManagerScript.S.RefreshAvailableHouses(); //make sure we can bid the number of houses available equal to new number of workers.
        }
        #endregion

        // Cap is scaled to per second and multiplied by REFRESH_COLLECTION_TIME_10S, doubling with
        // each worker. For example, 2 workers and Cap 1800 give 2 * 1800 / 3600 = 1 before the
        // multiplier.
        ManagerScript.S.CollectionRate = Mathf.Pow(2f, ManagerScript.S.Deadlines.Count - 1) * progRow.Cap / 3600 * ManagerScript.REFRESH_COLLECTION_TIME_10S;
        ManagerScript.S.CollectionCap = progRow.Cap;
        // The soft cap doubles per worker the same way. For example, 1 worker, Cap 100 and
        // CollectionTime 2 give 200.
        ManagerScript.S.CurrencySoftCap = Mathf.RoundToInt(Mathf.Pow(2, ManagerScript.S.Deadlines.Count - 1) *
            progRow.Cap * progRow.CollectionTime);
        ManagerScript.S.CurrencyHardCap = progRow.StorageMax;
		ManagerScript.S.RenovationHandicap = progRow.RenovationHandicap;

        ManagerUIScript.S.SetDisplaySoftMax(progRow.StorageMax);

        ManagerScript.S.MaxSweat = progRow.StorageMax;
        if (newCityUnlocked)
        {
            // MaxSweat must already be set above, because a new city refills sweat to the new
            // maximum.
            ManagerScript.S.Sweat = ManagerScript.S.MaxSweat;
            ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
        }
    }

    /// <summary>
    /// Queues the city fanfare everywhere except MainMenu. It always sets the PlayerPrefs flag and
    /// requests the unlock reward.
    /// </summary>
    private void SetupNewCityUnlock(City foundCity)
    {
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            GameObject cityFanfare = null;

            // cityFanfare is filled by GetCityFanfares when the queued action runs, not when it is
            // queued.
            ManagerUIScript.S.EnqueueAction(() =>
            {
                if (ManagerScript.S.GetCityFanfares(foundCity.CityName, out cityFanfare))
                {
                    Instantiate(cityFanfare);
                }
                else
                {
                    Debug.LogError("Couldn't find city fanfare for " + foundCity.CityName);
                }
            });
        }

        //from now on we store this in the playerprefs since we can't count on any session to run this functionality here..
        PlayerPrefs.SetInt("NewCityUnlocked", 1);
        // Both callbacks are empty, so the result of the reward request is not acted on here.
        CloudStorageDataManager.HF_UnlockedCityReward(() => { }, (error) => { });
    }

    public void CheckForNewSkills(System.Version lastAppVersion)
    {
        // Only skills introduced after the last app version are checked.
        List<NewSkillsRow> checkList = new List<NewSkillsRow>(
            ManagerScript.S.NewSkillsList.FindAll(x => lastAppVersion.CompareTo(x.VersionIntroduced) < 0));

        foreach (NewSkillsRow newSkill in checkList)
        {
            string newUnlockedTree = newSkill.ID.Substring(0, 5); //i.e. BUY00',  'SCO01'
            // Contains matches the tree ID anywhere in an unlocked ID. A result of -1 means the
            // tree has not been unlocked yet.
            int unlockedAbilityIdx = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(newUnlockedTree));

            if (unlockedAbilityIdx == -1)
            {
                //this is a new one!
                Ability newlyUnlocked_000Skill = new Ability();
                if (ManagerScript.S.Abilities.TryGetValue(newUnlockedTree + "000", out newlyUnlocked_000Skill))
                {
                    //check if we meet the prereqs
                    int prereqsMetCount = 0;
                    // The tree unlocks when the met count reaches the prereq count minus
                    // PrereqsOptional. For example, 3 prereqs with 1 optional need 2 met.
                    List<string> prereqs = new List<string>(newlyUnlocked_000Skill.PrereqsID);
                    foreach (string prereqSkill in prereqs)  // i.e. 000 or 001 or 002 or 003
                    {
                        int unlockedPrereqSkillIdx = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Contains(prereqSkill.Substring(0, 5)));  // get our unlocked equivalent

                        if (unlockedPrereqSkillIdx > -1)
                        {
                            // Unlocked ability IDs carry their tier in characters 5 to 7, after
                            // the five-character tree ID.
                            int unlockedPrereq = int.Parse(ManagerScript.S.UnlockedAbilities[unlockedPrereqSkillIdx].Substring(5, 3)); // get our unlocked tier first
                            int requiredPrereq = int.Parse(prereqSkill.Substring(5, 3)); //i.e. for 000=0, 001=1, 002=2, etc
                            // This is strictly greater: a required tier of 1 is met only by an
                            // unlocked tier of 2 or more.
                            if (unlockedPrereq > requiredPrereq)
                            {
                                //we beat the prereq
                                ++prereqsMetCount;
                            }
                        }
                    }

                    //check if it's enough for us to unlock this tree
                    if (prereqsMetCount >= prereqs.Count - newlyUnlocked_000Skill.PrereqsOptional)
                    {
                        //need to show the fanfare for the new ability and add our proper skill to our (unlocked list and update stats)
                        ManagerScript.S.UnlockedAbilities.Add(newUnlockedTree + "001");
                        // This is read after the add and needs a "001" entry in Abilities, or the
                        // indexer throws.
                        int newlyUnlocked_newUnlockedTree001_Tier = ManagerScript.S.Abilities[newUnlockedTree + "001"].Tier; // after we did the add, we're at tier 1+ of the specified skill i.e. 'BUY00' tier 2
                        Sprite sprite = null;
                        ManagerScript.S.GetTechTreeIcons(newUnlockedTree, out sprite);
                        //Don't show the fanfare for the first few items of the tech tree.
                        if (newlyUnlocked_newUnlockedTree001_Tier < 3)
                        {
                            Ability ability000 = ManagerScript.S.Abilities[newUnlockedTree + "000"];
                            ManagerUIScript.S.ShowFanfare(sprite, GameTextManager._instance.GetText("unlockedText", GameTextManager.GameTextType.game, "Unlocked") + " " + ManagerScript.S.Abilities[newUnlockedTree + "000"].AbilityName, "Congratulations!");
                        }

                        //now unlock the next level for the specified skill..
                        if (newUnlockedTree.Substring(0, 3) == "SCO" || newUnlockedTree.Substring(0, 3) == "SCL")//these are singleton skills
                        {
                            LevelExpRow row;
                            // Singleton trees always start at experience level 1, whatever their
                            // tier.
                            if (ManagerScript.S.TableLevelExp.TryGetValue(1, out row))
                            {
                                ManagerScript.S.NextLevel.Add(row.ExpNeeded);
                            }
                        }
                        else
                        {
                            // Tiers 1, 2 and 3 take experience table levels 1, 4 and 7. Any other
                            // tier adds no NextLevel entry.
                            switch (newlyUnlocked_newUnlockedTree001_Tier)
                            {
                                case 1:
                                    {
                                        LevelExpRow row;
                                        if (ManagerScript.S.TableLevelExp.TryGetValue(1, out row))
                                        {
                                            ManagerScript.S.NextLevel.Add(row.ExpNeeded);
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        LevelExpRow row;
                                        if (ManagerScript.S.TableLevelExp.TryGetValue(4, out row))
                                        {
                                            ManagerScript.S.NextLevel.Add(row.ExpNeeded);
                                        }
                                        break;
                                    }
                                case 3:
                                    {
                                        LevelExpRow row;
                                        if (ManagerScript.S.TableLevelExp.TryGetValue(7, out row))
                                        {
                                            ManagerScript.S.NextLevel.Add(row.ExpNeeded);
                                        }
                                        break;
                                    }
                            }
                        }
                    } //end if (prereqsMetCount >= prereqs.Count - newlyUnlocked_000Skill.PrereqsOptional)
                } //end if (ManagerScript.S.Abilities.TryGetValue(newUnlockedTree + "000", out newlyUnlocked_000Skill))
            } //end if (unlockedAbilityIdx == -1)
        } //end foreach (NewSkillsRow newSkill in checkList)
    }

    #region public variables
    public Dictionary<int, ProgressionRow> TableProgression
    {
        get { return tableProgression; }
    }
    public Dictionary<int, LevelExpRow> TableLevelExp
    {
        get
        {
            return tableLevelExp;
        }
    }

    public int NeighborhoodLvl
    {
        get { return neighborhoodLvl; }
        set { neighborhoodLvl = value; }
    }
    public int HouseLvl
    {
        get { return houseLvl; }
        set { houseLvl = value; }
    }
    public bool DoneTutorial
    {
        get { return doneTutorial; }
        set { doneTutorial = value; }
    }
    public List<string> UnlockedAbilities
    {
        get { return unlockedAbilities; }
        set { unlockedAbilities = value; }
    }
    public List<int> NextLevel
    {
        get { return nextLevel; }
        set { nextLevel = value; }
    }

    #region stats
    public ulong LargestCapital
    {
        get { return largestCapital; }
        set { largestCapital = value; }
    }
    public ulong LifeTimeEarnings
    {
        get { return lifeTimeEarnings; }
        set { lifeTimeEarnings = value; }
    }
    public int NumHousesFlipped
    {
        get { return numHousesFlipped; }
        set { numHousesFlipped = value; }
    }
    public int HighestHouseValue
    {
        get { return highestHouseValue; }
        set { highestHouseValue = value; }
    }
    public int LargestPercentProfit
    {
        get { return largestPercentProfit; }
        set { largestPercentProfit = value; }
    }
    public int LargestProfit
    {
        get { return largestProfit; }
        set { largestProfit = value; }
    }
    public int NumFriendsHelped
    {
        get { return numFriendsHelped; }
        set { numFriendsHelped = value; }
    }
    public int NumDonationConsults
    {
        get { return numDonationConsults; }
        set { numDonationConsults = value; }
    }

    public ulong LifeTimeSoft
    {
        get { return lifeTimeSoft; }
        set { lifeTimeSoft = value; }
    }

    public List<string> LandmarksVisited
    {
        get { return landmarksVisited; }
        set { landmarksVisited = value; }
    }

    public List<string> StylesBought
    {
        get { return stylesBought; }
        set { stylesBought = value; }
    }

    public int PitfallsFortuneFound
    {
        get { return pitfallsFortuneFound; }
        set { pitfallsFortuneFound = value; }
    }

    public int PitfallsFortuneFixed
    {
        get { return pitfallsFortuneFixed; }
        set { pitfallsFortuneFixed = value; }
    }

    public int OpenHousesVisited
    {
        get { return openHousesVisited; }
        set { openHousesVisited = value; }
    }
    #endregion

    public List<Vector2> SoldList
    {
        get { return soldList; }
        set { soldList = value; }
    }

    public List<Vector3> AvailableHouses
    {
        get { return availableHouses; }
        set { availableHouses = value; }
    }
    #endregion
}
