/*
 * Decides when tiered achievements are earned and reports progress toward them by comparing
 * counters on ManagerScript.S with each Achievement's Amount. Achievement IDs are a five-character
 * type code followed by a three-digit tier, and earned IDs are appended to the achievements list
 * with a trailing "u". CheckAchievements works out the next tier of a type from the last recorded
 * entry, and when its threshold is met it shows a fanfare, logs analytics and updates user data.
 * ProgressTowardsAchievement reads the same list and counters to fill a progress value for one
 * achievement. Type codes missing from the switches are never earned and report zero progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Definitions keyed by the full eight-character ID, for example "HSLD0002"; CheckAchievements
    /// looks each tier up here.
    /// </summary>
    Dictionary<string, Achievement> tableAchievement = new Dictionary<string, Achievement>();
    /// <summary>
    /// Earned IDs in the order they were added, each ending in "u"; a type's latest tier is the
    /// last entry that contains its type code.
    /// </summary>
    List<string> achievements = new List<string>();

    #region Properties
    public Dictionary<string, Achievement> TableAchievement
    {
        get { return tableAchievement; }
    }

    public List<string> Achievements
    {
        get { return achievements; }
        // Replaces the whole list; both methods read the new list on their next call.
        set { achievements = value; }
    }
    #endregion

    /// <summary>
    /// Returns true when the next unearned tier of type meets its threshold, and records that tier;
    /// num and str are not read. Returns false before the profile is loaded, or when the next tier
    /// has no entry in tableAchievement, which is how the top tier stops further awards.
    /// </summary>
    public bool CheckAchievements(string type, int num = 0, string str = "")
    {
        if (!ManagerUIScript.S.IsProfileLoaded)
            return false;

        bool earnedAchievement = false;

        string id = type;
        int nextNumber = 0;
        // Contains matches the type code anywhere in an entry, and FindLastIndex picks the most
        // recently added match.
        int found = achievements.FindLastIndex(x => x.Contains(type));
        if (found > -1)
        {
            id = achievements[found];
            // Characters 5 to 7 hold the tier, so type must be five characters long. For example,
            // the entry "HSLD0002u" gives 2, so the next id is "HSLD0003".
            nextNumber = int.Parse(id.Substring(5, 3)) + 1;
            id = type + nextNumber.ToString("D3");
        }
        else
        {
            // No tier of this type has been recorded yet, so the check starts at tier one.
            id = type + "001";
            nextNumber = 1;
        }

        Achievement a = null;

        Debug.Log(id);
        // The first eight characters form the lookup key; a missing key means there is no further
        // tier to award.
        if (!tableAchievement.TryGetValue(id.Substring(0, 8), out a))
        {
            return false;
        }

        // Each case compares a running counter with the tier's Amount.
        switch (type)
        {
            case "HSLD0":
                if (ManagerScript.S.NumHousesFlipped >= a.Amount)
                    earnedAchievement = true;
                break;
            case "HSLD1":
                if (ManagerScript.S.NumHousesFlipped >= a.Amount)
                    earnedAchievement = true;
                break;
            case "OPNV0":
                if (ManagerScript.S.OpenHousesVisited >= a.Amount)
                    earnedAchievement = true;
                break;
            case "CONS0":
                if (ManagerScript.S.NumFriendsHelped >= a.Amount)
                    earnedAchievement = true;
                break;
            case "DONA0":
                if (ManagerScript.S.NumDonationConsults >= a.Amount)
                    earnedAchievement = true;
                break;
            case "LANV0":
                if (ManagerScript.S.LandmarksVisited.Count >= a.Amount)
                    earnedAchievement = true;
                break;
            case "PFDS0":
                if (ManagerScript.S.PitfallsFortuneFound >= a.Amount)
                    earnedAchievement = true;
                break;
            case "PFFX0":
                if (ManagerScript.S.PitfallsFortuneFixed >= a.Amount)
                    earnedAchievement = true;
                break;
            case "COLL0":
                // Amount is cast to ulong to match the type of the lifetime counter.
                if (ManagerScript.S.LifeTimeSoft >= (ulong)a.Amount)
                    earnedAchievement = true;
                break;
            case "CITY0":
                // CITY types also need NeighborhoodLvl - 1 below Cities.Count, so with 4 cities a
                // level of 5 or more does not count.
                if (ManagerScript.S.NeighborhoodLvl >= a.Amount &&
                    ManagerScript.S.NeighborhoodLvl - 1 < ManagerScript.S.Cities.Count)
                    earnedAchievement = true;
                break;
            case "CITY1":
                if (ManagerScript.S.NeighborhoodLvl >= a.Amount &&
                    ManagerScript.S.NeighborhoodLvl - 1 < ManagerScript.S.Cities.Count)
                    earnedAchievement = true;
                break;
            case "CITY2":
                if (ManagerScript.S.NeighborhoodLvl >= a.Amount &&
                    ManagerScript.S.NeighborhoodLvl - 1 < ManagerScript.S.Cities.Count)
                    earnedAchievement = true;
                break;
        }

        if (earnedAchievement)
        {
            // First tier of this type: a is the tier that was just earned.
            if (found == -1)
            {
                ManagerUIScript.S.ShowFanfare(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), a.Name, GameTextManager._instance.GetText("achievementRewardedHeader", GameTextManager.GameTextType.game, "Achievement Rewarded!"), false, AudioManager.UISoundType.FANFARE_GENERIC_01);

                // Only the text before the last comma of CurrentCity is reported, so "Town,
                // Region" gives "Town"; an empty city is reported as "On startup".
                if (ManagerScript.S.CurrentCity != string.Empty)
                    AnalyticsManager.S.RegisterAchievementEarned(a.ID, ManagerScript.S.CurrentCity.Substring(0, ManagerScript.S.CurrentCity.LastIndexOf(',')));
                else
                    AnalyticsManager.S.RegisterAchievementEarned(a.ID, "On startup");

                // The "u" suffix marks the tier as earned, and ProgressTowardsAchievement checks
                // for it.
                Achievements.Add(id + "u");

                ManagerUIScript.S.HideAchievementButton(false);
                ManagerScript.S.UpdateUserData(false, false, true, false, 0, 0, 0);
            }
            else
            {
                Achievement next = null;
                // For a later tier, the same key is looked up again in
                // ManagerScript.S.TableAchievement, and the award is shown and recorded only if it
                // is found there.
                if (ManagerScript.S.TableAchievement.TryGetValue(type + nextNumber.ToString("D3"), out next))
                {
                    ManagerUIScript.S.ShowFanfare(Resources.Load<Sprite>("UI/Sprites/Store Icons/icon_heartDirty"), next.Name, GameTextManager._instance.GetText("achievementRewardedHeader", GameTextManager.GameTextType.game, "Achievement Rewarded!"), false, AudioManager.UISoundType.FANFARE_GENERIC_01);

                    if (ManagerScript.S.CurrentCity != string.Empty)
                        AnalyticsManager.S.RegisterAchievementEarned(next.ID, ManagerScript.S.CurrentCity.Substring(0, ManagerScript.S.CurrentCity.LastIndexOf(',')));
                    else
                        AnalyticsManager.S.RegisterAchievementEarned(a.ID, "On startup");

                    Achievements.Add(type + nextNumber.ToString("D3") + "u");

                    ManagerUIScript.S.HideAchievementButton(false);
                    ManagerScript.S.UpdateUserData(false, false, true, false, 0, 0, 0);
                }
            }
            // Returns true whenever the threshold was met, even if the later-tier lookup found
            // nothing and nothing was recorded.
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Sets progress to the type's current counter. Returns true when the tier is marked earned,
    /// when the counter is still below Amount, or when Stars is 3. Returns false when the counter
    /// has reached Amount and none of those hold. A null achievement returns false with progress 0.
    /// </summary>
    public bool ProgressTowardsAchievement(Achievement achievement, out ulong progress)
    {
        string type = string.Empty;
        progress = 0;
        bool completedAchievement = false;

        if (achievement != null)
            type = achievement.ID.Substring(0, 5);
        else
            return false;

        // The tier counts as marked only if the last entry containing its full ID ends in "u". If
        // the type has no entries at all, any tier above 001 returns false at once with progress
        // 0.
        int found = achievements.FindLastIndex(x => x.Contains(type));
        if (found > -1)
        {
            found = achievements.FindLastIndex(x => x.Contains(achievement.ID));
            if (found > -1 && achievements[found].Substring(achievements[found].Length - 1, 1) == "u")
                completedAchievement = true;
        }
        else if (int.Parse(achievement.ID.Substring(5, 3)) > 1)
            return false;

        // Once completedAchievement is true, nothing below sets it back to false; type codes not
        // listed leave progress at 0.
        switch (type)
        {
            case "HSLD0":
                progress = (ulong)ManagerScript.S.NumHousesFlipped;
                if (ManagerScript.S.NumHousesFlipped < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "HSLD1":
                progress = (ulong)ManagerScript.S.NumHousesFlipped;
                if (ManagerScript.S.NumHousesFlipped < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "OPNV0":
                progress = (ulong)ManagerScript.S.OpenHousesVisited;
                if (ManagerScript.S.OpenHousesVisited < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "CONS0":
                progress = (ulong)ManagerScript.S.NumFriendsHelped;
                if (ManagerScript.S.NumFriendsHelped < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "DONA0":
                progress = (ulong)ManagerScript.S.NumDonationConsults;
                if (ManagerScript.S.NumDonationConsults < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "LANV0":
                progress = (ulong)ManagerScript.S.LandmarksVisited.Count;
                if (ManagerScript.S.LandmarksVisited.Count < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "PFDS0":
                progress = (ulong)ManagerScript.S.PitfallsFortuneFound;
                if (ManagerScript.S.PitfallsFortuneFound < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "PFFX0":
                progress = (ulong)ManagerScript.S.PitfallsFortuneFixed;
                if (ManagerScript.S.PitfallsFortuneFixed < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "COLL0":
                // LifeTimeSoft is already ulong, so only Amount is cast for the comparison.
                progress = ManagerScript.S.LifeTimeSoft;
                if (ManagerScript.S.LifeTimeSoft < (ulong)achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "CITY0":
                progress = (ulong)ManagerScript.S.NeighborhoodLvl;
                // Also true when the level equals Amount and is exactly one more than the city
                // count, for example level 5 with 4 cities.
                if (ManagerScript.S.NeighborhoodLvl == achievement.Amount && ManagerScript.S.NeighborhoodLvl - 1 == ManagerScript.S.Cities.Count)
                    completedAchievement = true;
                else if (ManagerScript.S.NeighborhoodLvl < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "CITY1":
                progress = (ulong)ManagerScript.S.NeighborhoodLvl;
                if (ManagerScript.S.NeighborhoodLvl == achievement.Amount && ManagerScript.S.NeighborhoodLvl - 1 == ManagerScript.S.Cities.Count)
                    completedAchievement = true;
                else if (ManagerScript.S.NeighborhoodLvl < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
            case "CITY2":
                progress = (ulong)ManagerScript.S.NeighborhoodLvl;
                if (ManagerScript.S.NeighborhoodLvl == achievement.Amount && ManagerScript.S.NeighborhoodLvl - 1 == ManagerScript.S.Cities.Count)
                    completedAchievement = true;
                else if (ManagerScript.S.NeighborhoodLvl < achievement.Amount || achievement.Stars == 3)
                    completedAchievement = true;
                break;
        }

        return completedAchievement;
    }
}
