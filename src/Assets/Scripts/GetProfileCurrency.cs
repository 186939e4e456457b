/*
 * Shows the profile's currency values from ManagerScript.S on a debug panel and provides button
 * handlers that edit currencies, forced problem areas, house templates, profile and ability state.
 * Update copies the currency values into the text fields every frame. After ManagerScript.S
 * reports setupComplete, Update fills the two dropdowns once, and the loaded flag stops it from
 * doing so again. The templates and techTypes lists keep the dropdown options in order, so
 * GotoHouseType and ForceProblemArea can map a selected index back to its key. Nearly all state
 * lives in ManagerScript.S; the ability debug methods rewrite UnlockedAbilities and NextLevel
 * together and then save the profile to the cloud.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

public class GetProfileCurrency : MonoBehaviour 
{
    public Text capitalCurrencyValueTextbar;
    public Text sweatValueTextbar;
    public Text tearValueTextbar;
    public Text bloodValueTextbar;
    public Dropdown houseDropDown;
    public Dropdown forceProblemAreas;
    public Text forceProblemAreasDisplay;
    public Text totalAdsWatched;

    /// <summary>
    /// Holds the dropdown option strings in the same order they were added, so a dropdown's value
    /// is a direct index into this list.
    /// </summary>
    List<string> templates = new List<string>();
    List<string> techTypes = new List<string>();

    /// <summary>
    /// Doubles before each grant in IncreaseCapitalCurrencyButton, so successive presses grant
    /// 50000, then 100000, then 200000.
    /// </summary>
    private int CapitalCurrency = 25000;
    private int sweatCurrency = 1000;

    /// <summary>
    /// Set once the dropdowns have been filled, so their options are not appended again on every
    /// frame.
    /// </summary>
    private bool loaded = false;

    // Update is called once per frame
    void Update() 
    {
        // Each text field is written only when both the field and ManagerScript.S exist; a field
        // left unassigned is skipped.
        if(capitalCurrencyValueTextbar != null 
            && ManagerScript.S != null)
        {
            capitalCurrencyValueTextbar.text = ManagerScript.S.CapitalCurrency.ToString();
        }
        
        if(sweatValueTextbar != null
            && ManagerScript.S != null)
        {
            sweatValueTextbar.text = ManagerScript.S.Sweat.ToString();
        }
        
        if(tearValueTextbar != null
            && ManagerScript.S != null)
        {
            // No tears currency
            tearValueTextbar.text = "0";
        }
        
        if(bloodValueTextbar != null
            && ManagerScript.S != null)
        {
            bloodValueTextbar.text = ManagerScript.S.Blood.ToString();
        }

        // Re-applied every frame, so the parent canvas keeps sorting order 10 even if something
        // else changes it.
        transform.parent.GetComponent<Canvas>().overrideSorting = true;
        transform.parent.GetComponent<Canvas>().sortingOrder = 10;

        // Dropdown setup waits for ManagerScript.S.setupComplete so the Templates and Abilities
        // dictionaries are filled first.
        if(!loaded && ManagerScript.S.setupComplete)
        {
            // Setup Drop Down Template
            templates = new List<string>(ManagerScript.S.Templates.Keys);
            techTypes = new List<string>(ManagerScript.S.Abilities.Keys);
            // Keeps only level-001 abilities, dropping keys that start with SCL or SCO or whose
            // fourth and fifth characters are "00"; for example "ABC01001" stays while "ABC01002"
            // and "ABC00001" go. Keys shorter than eight characters make Substring throw
            // ArgumentOutOfRangeException.
            techTypes.RemoveAll(x => x.Substring(0,3) == "SCL" || x.Substring(0,3) == "SCO" || x.Substring(3,2) == "00" || x.Substring(5,3) != "001");

            houseDropDown.AddOptions(templates);
            forceProblemAreas.AddOptions(techTypes);
            
            // Lists the areas already forced, each followed by a comma, for example
            // "ABC01,DEF02,".
            foreach(string area in ManagerScript.S.ForceProblemAreas)
            {
                forceProblemAreasDisplay.text += area + ",";
            }
            
            loaded = true;
        }

        // The ad count is green while it is below MaxAdsPerDay and red once it reaches or passes
        // it.
        totalAdsWatched.text = DebugInfo.ColorString(AdvertisementManager.S.NumTotalAdsWatched.ToString(), AdvertisementManager.S.NumTotalAdsWatched < AdvertisementManager.S.MaxAdsPerDay ? Color.green : Color.red);
    }

    public void IncreaseCapitalCurrencyButton()
    {
        if(ManagerScript.S != null)
        {
            CapitalCurrency += CapitalCurrency;
            ManagerScript.S.IncreaseCapitalCurrency(CapitalCurrency);
        }
    }

    public void DecreaseCapitalCurrencyButton()
    {
            if(ManagerScript.S != null)
        {
            // Always removes a fixed 25000, whatever amount the increase button last granted.
            ManagerScript.S.DecreaseCapitalCurrency(25000);
        }
    }

    public void IncreaseSweatButton()
    {
        if(ManagerScript.S != null)
        {
            sweatCurrency += sweatCurrency;
            ManagerScript.S.IncreaseSweat(1000);
        }
    }

    public void DecreaseSweatButton()
    {
            if(ManagerScript.S != null)
        {
            ManagerScript.S.DecreaseSweat(1000);
        }
    }

    public void IncreaseTearButton()
    {
    }

    public void DecreaseTearButton()
    {
    }

    public void IncreaseBloodButton()
    {
        if(ManagerScript.S != null)
        {
            ManagerScript.S.IncreaseBlood(1000);
        }
    }

    public void DecreaseBloodButton()
    {
            if(ManagerScript.S != null)
        {
            ManagerScript.S.DecreaseBlood(1000);
        }
    }

    public void GotoHouseType()
    {
        // The flag is set before the coroutine starts, so it is already true during the delay.
        ManagerScript.S.UsingHousePicker = true;
        StartCoroutine(DoGotoHouseType());
    }

    IEnumerator DoGotoHouseType()
    {
        // Waits 0.2 seconds before it reads the dropdown and changes scene.
        yield return new WaitForSeconds(0.2f);

        string templateName = templates[houseDropDown.value];

        // Every lowercase 'h' becomes 'H', so "house1" is passed as "House1".
        NeighborhoodManagerScript.S.GotoDebug(templateName.Replace('h', 'H'));
    }

    public void ForceProblemArea()
    {
        // Stores only the five-character tree prefix of the selected ability and skips prefixes
        // already present, so the list and the display text never get a duplicate.
        if(ManagerScript.S.ForceProblemAreas.FindIndex(x => x == techTypes[forceProblemAreas.value].Substring(0,5)) == -1)
        {
            ManagerScript.S.ForceProblemAreas.Add(techTypes[forceProblemAreas.value].Substring(0,5));
            forceProblemAreasDisplay.text += techTypes[forceProblemAreas.value].Substring(0,5) + ",";
        }
    }

    public void ResetForceProblemAreas()
    {
        // Clears both the list and its display text, so the two stay in step.
        ManagerScript.S.ForceProblemAreas.Clear();
        forceProblemAreasDisplay.text = string.Empty;
    }

    public void ResetProfileButton(bool skipTutorial)
    {
        // Clears the "rate" preference even when ManagerScript.S is missing and no reset happens.
        PlayerPrefs.SetInt("rate", 0);
        if (ManagerScript.S != null)
        {
            ManagerScript.S.ResetProfileFromCloud(skipTutorial); 
        }
    }

    public void StartConsultationTutorial()
    {
        ManagerUIScript.S.IsConnectedToFacebook = true;
        // Marks Facebook as connected and stores 3 under ConsultationTutorialDone, then cancels
        // the current UI.
        PlayerPrefs.SetInt("ConsultationTutorialDone", 3);
        ManagerUIScript.S.Cancel();
    }

    // Unlocks every ability tree at level 9
    public void DebugAllAbilities()
    {
        List<string> unlockedAbilities = new List<string>();

        // Copies the keys into an array first, then walks each key once.
        string[] keys = new string[ManagerScript.S.Abilities.Keys.Count];
        ManagerScript.S.Abilities.Keys.CopyTo(keys,0);

        foreach(string key in keys)
        {
            string tree = key.Substring(0,5);

            // One entry per five-character tree: for keys "ABC01001", "ABC01002" and "DEF01001"
            // the result is "ABC01009" and "DEF01009". A 0 is appended to the existing NextLevel
            // for each new tree.
            int found = unlockedAbilities.FindIndex(x => x.Contains(tree));

            if(found == -1)
            {
                unlockedAbilities.Add(tree + "009");

                ManagerScript.S.NextLevel.Add(0);
            }

        }

        ManagerScript.S.UnlockedAbilities = unlockedAbilities;

        ManagerScript.S.SaveProfileToCouldWithServerTimeStamp();
    }

    public void DebugAddOneToAbilities()
    {
        // Works on copies and assigns them back at the end, so ManagerScript.S sees the whole
        // change at once.
        List<string> unlockedAbilities = new List<string>(ManagerScript.S.UnlockedAbilities);
        List<int> nextExp = new List<int>(ManagerScript.S.NextLevel);

        // Keep track of children unlocked
         List<string> newChildren = new List<string>();
         List<int> newChildExp = new List<int>();

        for(int i = 0; i < unlockedAbilities.Count; ++i)
        {
            string abilityID = unlockedAbilities[i];
            string tree = abilityID.Substring(0,5);
            string val = abilityID.Substring(5,3);
            // Characters 5 to 7 of the id are its level; only levels below 9 are raised.
            int intVal = int.Parse(val);

            if(intVal < 9)
            {
                // increase the level of this ability
                
                string newId = tree + (intVal+1).ToString("D3");
                unlockedAbilities[i] = newId;
                int newIntVal = intVal+1;

                // Go find this ability
                Ability abilityLevel;
                // unlockedAbilities[i] already holds newId here, so this lookup and the next one
                // use the same raised id.
                ManagerScript.S.Abilities.TryGetValue(unlockedAbilities[i], out abilityLevel);


                // Looking at the next level of this ability
                Ability abilitylevel_N;
                // Children are handled only when the raised level exists in Abilities; otherwise
                // the id is raised and nothing else changes.
                bool aFound = ManagerScript.S.Abilities.TryGetValue(tree + newIntVal.ToString("D3"), out abilitylevel_N);
                
                // Go find the children of this ability
                if(aFound)
                {
                    foreach(string childId in abilitylevel_N.UnlocksID)
                    {
                        string childTree = childId.Substring(0,5);
                        // A child in another tree is unlocked at level 001; a child in the same
                        // tree sets this ability's next experience to int.MaxValue.
                        if(childTree != tree)
                        {
                            newChildren.Add(childTree + "001");

                            int tier = ManagerScript.S.Abilities[childTree + "001"].Tier;

                            // The parent's tier shifts the table row: tier 1 adds nothing, tier 2
                            // adds 4, tier 3 adds 7, so a tier-2 ability raised to level 3 uses
                            // row 7. Abilities starting with SCO or SCL use the raw level.
                            int newTier = newIntVal;
                            if(unlockedAbilities[i].Substring(0,3) != "SCO" && unlockedAbilities[i].Substring(0,3) != "SCL")
                            {
                                switch(abilityLevel.Tier)
                                {
                                    case 1:    
                                        newTier=newTier;
                                        break;
                                    case 2:
                                        newTier+=4;
                                        break;
                                    case 3:
                                        newTier+=7;
                                        break;
                                }
                            }
                            
                            LevelExpRow levelExpRow = null;
                            if(unlockedAbilities[i].Substring(0,3) != "SCO" && unlockedAbilities[i].Substring(0,3) != "SCL")
                            {
                                // The child's starting experience comes from row 1, 4 or 7 for
                                // tiers 1, 2 or 3; children of SCO or SCL abilities always use row
                                // 1.
                                switch(tier)
                                {
                                    case 1:
                                        if(ManagerScript.S.TableLevelExp.TryGetValue(1, out levelExpRow))
                                        {
                                            newChildExp.Add(levelExpRow.ExpNeeded);
                                        }
                                        break;
                                    case 2:
                                        if(ManagerScript.S.TableLevelExp.TryGetValue(4, out levelExpRow))
                                        {
                                            newChildExp.Add(levelExpRow.ExpNeeded);
                                        }
                                        break;
                                    case 3:
                                        if(ManagerScript.S.TableLevelExp.TryGetValue(7, out levelExpRow))
                                        {
                                            newChildExp.Add(levelExpRow.ExpNeeded);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                if(ManagerScript.S.TableLevelExp.TryGetValue(1, out levelExpRow))
                                {
                                    newChildExp.Add(levelExpRow.ExpNeeded);
                                }
                            }

                            LevelExpRow levelExpRow2 = null;
                            // Adds the row's experience to this ability's total once for each
                            // cross-tree child; if the row is missing, the total becomes
                            // int.MaxValue.
                            if(ManagerScript.S.TableLevelExp.TryGetValue(newTier, out levelExpRow2))
                            {
                                nextExp[i] += levelExpRow2.ExpNeeded;
                            }
                            else
                            {
                                nextExp[i] = int.MaxValue;
                            }
                        }
                        else
                        {
                            nextExp[i] = int.MaxValue;
                        }
                    }
                }
            }
        } 

        // The children are appended after all existing entries, so the loop above never processes
        // them in this call.
        unlockedAbilities.AddRange(newChildren);
        nextExp.AddRange(newChildExp);

        ManagerScript.S.UnlockedAbilities = unlockedAbilities;
        ManagerScript.S.NextLevel = nextExp;

        ManagerScript.S.SaveProfileToCouldWithServerTimeStamp();
    }

    public void DebugAddSoldHouse()
    {
        // Records a sold house at x = NeighborhoodLvl * 3, so level 2 adds (6, 0), then SetLevel
        // recomputes from the list.
        ManagerScript.S.SoldList.Add(new Vector2(ManagerScript.S.NeighborhoodLvl * 3, 0));
        ManagerScript.S.SetLevel();
    }

    public void DebugMaxLevel()
    {
        ManagerScript.S.NeighborhoodLvl = 7;
        // Pads each per-slot list up to 7 entries, using Deadlines.Count as the length; when it
        // already holds 7 or more, diff is not positive and nothing is added.
        int diff = 7 - ManagerScript.S.Deadlines.Count;

        for(int i = 0; i < diff; ++i)
        {
            ManagerScript.S.NumRenoAdsWatched.Add(0);
            ManagerScript.S.Deadlines.Add(0);
            ManagerScript.S.Renovations.Add(new RenovationInProgress());
            ManagerScript.S.HadEvents.Add(0);
            ManagerScript.S.EventIDs.Add(string.Empty);
            ManagerScript.S.ExpEscrow.Add(0);
            ManagerScript.S.CapitalCostEscrow.Add(0);
            ManagerScript.S.RenovationTime.Add(0);
        }

        // Refreshes the worker display before saving the profile and the sold list.
        ManagerUIScript.S.UpdateDisplayWorkers();

        ManagerScript.S.SaveProfileToCouldWithServerTimeStamp();
        ManagerScript.S.SaveSoldListToCloud(true);
    }

    public void DebugSaveSoldList()
    {
        ManagerScript.S.SaveSoldListToCloud(true);
    }

    public void RegenerateDailyMissions()
    {
        ManagerScript.S.MissionManagerGenerateDailyMissions(0, true);
    }

    public void RefreshOpenHouses()
    {
        // Empties the visited houses, visited seeds and available houses.
        ManagerScript.S.VisitedHouses.Clear();
        ManagerScript.S.VisitedSeeds.Clear();
        ManagerScript.S.AvailableHouses.Clear();
    }

    public void SendLogs()
    {
    }

    public void TestMissionGeneration()
    {
        Debug.Log("XTestMissionGeneration XXXXXXXXXXXXX@@@@@@@@@@@@@@@@@@@@@");

        // GameObject.Find returns null when no active object named TestCases exists.
        GameObject testCaseGo = GameObject.Find("TestCases");

        DailyMissionTest testMissions = testCaseGo.GetComponent<DailyMissionTest>();

        testMissions.GenerateTestMissions();

    }

    public void ClearKeyChain()
    {
        KeyChainBinding.DeleteKeyChainData();
    }
}
