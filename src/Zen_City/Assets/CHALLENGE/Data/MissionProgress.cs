/*
 * Holds mission progress, namely the unlocked tier, three lists of medal IDs and a DailyMission
 * with one entry per daily mission, and converts it to and from WyrmTale.JSON. Serialization
 * nests: MissionProgress embeds a DailyMission object, which embeds an array of
 * DailyMissionProgress objects, each produced by its implicit operator. Reading runs the same
 * chain in reverse through explicit operators that catch any exception and return null;
 * MissionProgress replaces a null DailyMission with a new one and DailyMission drops null entries.
 * Numbers and booleans are written as strings and read back with ToInt, ToULong and ToBoolean.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MissionProgress
{
    /// <summary>
    /// We enumerate whch tier we have unlocked to
    /// </summary>
    private int tierUnlocked = 0;

    /// <summary>
    /// Show the ID of the medal we have not claimed
    /// </summary>
    private List<string> unclaimed = new List<string>();

    /// <summary>
    /// Show the IDs of the medals we are currenlty working on
    /// </summary>
    private List<string> currentLinearTypes = new List<string>();

    /// <summary>
    /// Show the IDs of the medals we have completed
    /// </summary>
    private List<string> finishedLinearTypes = new List<string>();

    /// <summary>
    /// Stores the DailyMissions
    /// </summary>
    private DailyMission dailyMission = new DailyMission();

    public MissionProgress() {}

    /// <summary>
    /// Copies by reference: the three lists and the DailyMission become the same objects as in the
    /// source, so a change made through either instance shows in both.
    /// </summary>
    public MissionProgress(MissionProgress missionProgress)
    {
        TierUnlocked = missionProgress.TierUnlocked;
        Unclaimed = missionProgress.Unclaimed;
        CurrentLinearTypes = missionProgress.CurrentLinearTypes;
        FinishedLinearTypes = missionProgress.FinishedLinearTypes;
        DailyMission = missionProgress.DailyMission;
    }

    /// <summary>
    /// The tier is written as text and read back with ToInt; the daily mission is nested as its own
    /// JSON object under "dailyMission".
    /// </summary>
    public static implicit operator WyrmTale.JSON(MissionProgress missionProgress)
    {
        return new WyrmTale.JSON
        {
            ["tier"] = missionProgress.TierUnlocked.ToString(),
            ["unclaimed"] = missionProgress.unclaimed,
            ["linearCurrent"] = missionProgress.CurrentLinearTypes,
            ["linearDone"] = missionProgress.FinishedLinearTypes,
            ["dailyMission"] = (WyrmTale.JSON)missionProgress.DailyMission
        };
    }

    /// <summary>
    /// Parses from a raw JSON string rather than a WyrmTale.JSON. Any exception while reading makes
    /// it return null, so callers must check the result before use.
    /// </summary>
    public static explicit operator MissionProgress(string jsonString)
    {
        try
        {
            WyrmTale.JSON value = new WyrmTale.JSON();
            value.serialized = jsonString;

            // The cast binds before ??, so when the nested daily mission converts to null it is
            // replaced by a fresh, empty DailyMission instead of failing the whole record.
            return new MissionProgress
            {
                TierUnlocked = value.ToInt("tier"),
                Unclaimed = new List<string>(value.ToArray<string>("unclaimed")),
                CurrentLinearTypes = new List<string>(value.ToArray<string>("linearCurrent")),
                FinishedLinearTypes = new List<string>(value.ToArray<string>("linearDone")),
                DailyMission = (DailyMission)value.ToJSON("dailyMission") ?? new DailyMission()
            };
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Serializes to a JSON string
    /// </summary>
    /// <param name="name">The key used for a backup</param>
    /// <param name="backup">If a backup should be made.</param>
    public string WriteJSON(string name, bool backup = false)
    {
        // A regular save serializes this object itself, and only when the shared storage type is
        // WYRMTALE; a backup save ignores the storage type and nests the object under the key
        // given by name.
        WyrmTale.JSON newJSON = new WyrmTale.JSON();
        if (!backup)
        {
            //regular saving
            switch (CloudStorageDataManager.usingCouldStorageType)
            {
                case CloudStorageType.WYRMTALE:
                    newJSON = (WyrmTale.JSON)this;
                    break;
            }
        }
        else
        {
            //backup saving
            newJSON[name] = (WyrmTale.JSON)this;
        }

        return newJSON.serialized;
    }

    #region Equivalent Getters/Setters
    public int TierUnlocked { get { return tierUnlocked; } set { tierUnlocked = value; } }
    public List<string> Unclaimed { get { return unclaimed; } set { unclaimed = value; } }
    public List<string> CurrentLinearTypes { get { return currentLinearTypes; } set { currentLinearTypes = value; } }
    public List<string> FinishedLinearTypes { get { return finishedLinearTypes; } set { finishedLinearTypes = value; } }
    public DailyMission DailyMission { get { return dailyMission; } set { dailyMission = value; } }
    #endregion
}

/// <summary>
/// Daily mission set: a deadline value plus one progress entry per daily mission, serialized as a
/// nested JSON object.
/// </summary>
public class DailyMission
{
    //how long until the player can get new dailies
    private ulong dailyDeadline;

    //progress of each daily mission
    private List<DailyMissionProgress> dailyMissionProgress = new List<DailyMissionProgress>();

    public DailyMission() {}

    public DailyMission(DailyMission dailyMission)
    {
        DailyDeadline = dailyMission.DailyDeadline;
        DailyMissionProgress = dailyMission.DailyMissionProgress;
    }

    public static implicit operator WyrmTale.JSON(DailyMission dailyMission)
    {
        WyrmTale.JSON json = new WyrmTale.JSON();
        // The ulong deadline is written as text and read back with ToULong.
        json["deadline"] = dailyMission.DailyDeadline.ToString();

        // Each entry becomes its own JSON object through DailyMissionProgress's implicit operator,
        // and the array keeps list order.
        WyrmTale.JSON[] dailies = new WyrmTale.JSON[dailyMission.DailyMissionProgress.Count];
        for (int i = 0; i < dailyMission.DailyMissionProgress.Count; i++)
        {
            dailies[i] = dailyMission.DailyMissionProgress[i];
        }
        json["dailies"] = dailies;

        return json;
    }

    public static explicit operator DailyMission(WyrmTale.JSON value)
    {
        try
        {
            DailyMission dailyMission = new DailyMission();

            dailyMission.DailyDeadline = value.ToULong("deadline");
            List<WyrmTale.JSON> missionProgress = new List<WyrmTale.JSON>(value.ToArray<WyrmTale.JSON>("dailies"));
            
            //clear
            dailyMission.DailyMissionProgress.Clear();
            
            // Entries whose conversion fails come back as null and are skipped, so one malformed
            // entry is dropped while the others still load.
            foreach (WyrmTale.JSON i in missionProgress)
            {
                DailyMissionProgress entry = (DailyMissionProgress)i;
                if (entry != null)
                {
                    dailyMission.DailyMissionProgress.Add(entry);
                }
            }

            return dailyMission;
        }
        catch
        {
            // Returning null here lets MissionProgress fall back to a new DailyMission.
            return null;
        }
    }

    /// <summary>
    /// Serializes to a JSON string
    /// </summary>
    /// <param name="name">The key used for a backup</param>
    /// <param name="backup">If a backup should be made.</param>
    public string WriteJSON(string name, bool backup = false)
    {
        WyrmTale.JSON newJSON = new WyrmTale.JSON();
        if (!backup)
        {
            //regular saving
            switch (CloudStorageDataManager.usingCouldStorageType)
            {
                case CloudStorageType.WYRMTALE:
                    newJSON = (WyrmTale.JSON)this;
                    break;
            }
        }
        else
        {
            //backup saving
            newJSON[name] = (WyrmTale.JSON)this;
        }

        return newJSON.serialized;
    }

    #region Equivalent Getters/Setters
    public ulong DailyDeadline { get { return dailyDeadline; } set { dailyDeadline = value; } }
    public List<DailyMissionProgress> DailyMissionProgress { get { return dailyMissionProgress; } set { dailyMissionProgress = value; } }
    #endregion
}

public class DailyMissionProgress
{
    //name of the mission
    private string id = string.Empty;

    //if we have not claimed
    private bool unclaimed = false;

    //if we have completed
    private bool completed = false;

    //which city index is used
    private int citySelect = -1;

    //what is our target goal
    private int target = 0;

    //current progress towards target
    private int progress = 0;

    //skill requirement
    private string  skill = string.Empty;

    public DailyMissionProgress() {}

    public DailyMissionProgress(DailyMissionProgress dailyMissionProgress)
    {
        ID = dailyMissionProgress.ID;
        Unclaimed = dailyMissionProgress.Unclaimed;
        Completed = dailyMissionProgress.Completed;
        CitySelect = dailyMissionProgress.CitySelect;
        Target = dailyMissionProgress.Target;
        Progress = dailyMissionProgress.Progress;
        Skill = dailyMissionProgress.Skill;
    }

    /// <summary>
    /// Every non-string field is written as its ToString text, for example a citySelect of -1 as
    /// "-1", and parsed back by the explicit operator.
    /// </summary>
    public static implicit operator WyrmTale.JSON(DailyMissionProgress dailyMissionProgress)
    {
        return new WyrmTale.JSON
        {
            ["id"] = dailyMissionProgress.ID,
            ["unclaimed"] = dailyMissionProgress.Unclaimed.ToString(),
            ["completed"] = dailyMissionProgress.Completed.ToString(),
            ["citySelect"] = dailyMissionProgress.CitySelect.ToString(),
            ["target"] = dailyMissionProgress.Target.ToString(),
            ["progress"] = dailyMissionProgress.Progress.ToString(),
            ["skill"] = dailyMissionProgress.Skill
        };
    }

    /// <summary>
    /// Any exception while reading returns null, which DailyMission's decoder then skips.
    /// </summary>
    public static explicit operator DailyMissionProgress(WyrmTale.JSON value)
    {
        try
        {
            return new DailyMissionProgress
            {
                ID = value.ToString("id"),
                Unclaimed = value.ToBoolean("unclaimed"),
                Completed = value.ToBoolean("completed"),
                CitySelect = value.ToInt("citySelect"),
                Target = value.ToInt("target"),
                Progress = value.ToInt("progress"),
                Skill = value.ToString("skill")
            };
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Unlike the other two classes here there is no backup option: the entry serializes itself
    /// only under WYRMTALE storage, otherwise an empty object's serialization is returned.
    /// </summary>
    public string WriteJSON(string name)
    {
        WyrmTale.JSON missionProgress = new WyrmTale.JSON();
        switch (CloudStorageDataManager.usingCouldStorageType)
        {
            case CloudStorageType.WYRMTALE:
                missionProgress = (WyrmTale.JSON)this;
                break;
        }
        return missionProgress.serialized;
    }

    #region Equivalent Getters/Setters
    public string ID { get { return id; } set { id = value; } }
    public bool Unclaimed { get { return unclaimed; } set { unclaimed = value; } }
    public bool Completed { get { return completed; } set { completed = value; } }
    public int CitySelect { get { return citySelect; } set { citySelect = value; } }
    public int Target { get { return target; } set { target = value; } }
    public int Progress { get { return progress; } set { progress = value; } }
    public string Skill { get { return skill; } set { skill = value; } }
    #endregion
}
