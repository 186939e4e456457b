/*
 * Converts three kinds of metadata rows to and from WyrmTale.JSON objects and serializes them to
 * text. Each class keeps its data in private fields behind plain properties. An implicit operator
 * writes each property under a fixed key, and an explicit operator reads the same keys back into a
 * new instance, so key names must match on both sides. Nested list properties are flattened into
 * one string, with items joined by commas and rows joined by pipes, and are split back the same
 * way when read. WriteJSON picks the conversion from the global cloud storage type and returns the
 * serialized text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts with empty strings and empty lists, so a newly constructed row can be written at once;
/// the writer reads .Count on every list and would throw if one were set to null.
/// </summary>
public class MetaDataBuilderRow
{
    private int baseLevel = 0;

    private string id = string.Empty;
    private string renoCapability = string.Empty;
    private string baseMaterial = string.Empty;
    private string baseRequiredID = string.Empty;
    private string suiteName = string.Empty;

    /// <summary>
    /// These flat lists go into the JSON as lists, but the reader gets them back by splitting one
    /// comma-separated string.
    /// </summary>
    private List<string> materialTypes = new List<string>();
    private List<string> requiredIDs = new List<string>();

    /// <summary>
    /// Each outer element is one row; the writer flattens all three nested lists to a
    /// pipe-separated string of comma-joined items.
    /// </summary>
    private List<List<string>> colorIDs = new List<List<string>>();
    private List<List<int>> levels = new List<List<int>>();
    private List<List<string>> materialIDs = new List<List<string>>();

    public MetaDataBuilderRow() { }

    /// <summary>
    /// Builds a new JSON object from the row: scalar fields and the two flat lists are assigned as
    /// they are, while the three nested lists are flattened to strings by three identical loops.
    /// </summary>
    public static implicit operator WyrmTale.JSON(MetaDataBuilderRow metaDataBuilderRow)
    {
        WyrmTale.JSON value = new WyrmTale.JSON();

        // These key names are the contract with the explicit operator below; renaming a key on one
        // side alone breaks the round trip.
        value["ID"] = metaDataBuilderRow.ID;
        value["BaseLevel"] = metaDataBuilderRow.BaseLevel;
        value["RenoCapability"] = metaDataBuilderRow.RenoCapability;
        value["BaseMaterial"] = metaDataBuilderRow.BaseMaterial;
        value["BaseRequiredID"] = metaDataBuilderRow.BaseRequiredID;
        value["MaterialTypes"] = metaDataBuilderRow.MaterialTypes;
        value["RequiredIDs"] = metaDataBuilderRow.RequiredIDs;

        // Flattens ColorIDs: each item gets a trailing comma, the last comma of a non-empty row is
        // trimmed, and a pipe closes every row. For example, [["a","b"],[],["c"]] builds "a,b|",
        // then "a,b||", then "a,b||c|".
        string csvString = string.Empty;
        for (int i = 0, length = metaDataBuilderRow.ColorIDs.Count; i < length; i++)
        {
            for (int ii = 0, length2 = metaDataBuilderRow.ColorIDs[i].Count; ii < length2; ii++)
            {
                csvString += metaDataBuilderRow.ColorIDs[i][ii] + ",";
            }
            // The count check keeps an empty row from trimming the pipe that closed the previous
            // row instead of a comma.
            if (metaDataBuilderRow.ColorIDs[i].Count > 0) csvString = csvString.Remove(csvString.Length - 1);
            csvString += "|";
        }
        // Drops the pipe after the last row, giving "a,b||c" in the example; the length guard
        // leaves an empty outer list as an empty string instead of calling Remove(-1), which
        // throws.
        if (csvString.Length > 0) csvString = csvString.Remove(csvString.Length - 1);
        value["ColorIDs"] = csvString;

        csvString = string.Empty;
        // Same encoding for Levels; the ints become text through string concatenation, so
        // [[1,2],[3]] becomes "1,2|3".
        for (int i = 0, length = metaDataBuilderRow.Levels.Count; i < length; i++)
        {
            for (int ii = 0, length2 = metaDataBuilderRow.Levels[i].Count; ii < length2; ii++)
            {
                csvString += metaDataBuilderRow.Levels[i][ii] + ",";
            }
            if (metaDataBuilderRow.Levels[i].Count > 0) csvString = csvString.Remove(csvString.Length - 1);
            csvString += "|";
        }
        if (csvString.Length > 0) csvString = csvString.Remove(csvString.Length - 1);
        value["Levels"] = csvString;

        csvString = string.Empty;
        for (int i = 0, length = metaDataBuilderRow.MaterialIDs.Count; i < length; i++)
        {
            for (int ii = 0, length2 = metaDataBuilderRow.MaterialIDs[i].Count; ii < length2; ii++)
            {
                csvString += metaDataBuilderRow.MaterialIDs[i][ii] + ",";
            }
            if (metaDataBuilderRow.MaterialIDs[i].Count > 0) csvString = csvString.Remove(csvString.Length - 1);
            csvString += "|";
        }
        if (csvString.Length > 0) csvString = csvString.Remove(csvString.Length - 1);
        value["MaterialIDs"] = csvString;

        value["SuiteName"] = metaDataBuilderRow.SuiteName;

        return value;
    }

    /// <summary>
    /// Reads each key back into a fresh row; the nested lists start empty from the field
    /// initializers, so decoded rows are appended in their stored order.
    /// </summary>
    public static explicit operator MetaDataBuilderRow(WyrmTale.JSON value)
    {
        MetaDataBuilderRow metaDataBuilderRow = new MetaDataBuilderRow();

        metaDataBuilderRow.ID = value.ToString("ID");
        metaDataBuilderRow.BaseLevel = value.ToInt("BaseLevel");
        metaDataBuilderRow.RenoCapability = value.ToString("RenoCapability");
        metaDataBuilderRow.BaseMaterial = value.ToString("BaseMaterial");
        metaDataBuilderRow.BaseRequiredID = value.ToString("BaseRequiredID");

        // String.Split on an empty stored value still returns one empty item, so an empty flat
        // list comes back holding a single empty string.
        string csvString = value.ToString("MaterialTypes");
        metaDataBuilderRow.MaterialTypes = new List<string>(csvString.Split(','));
        csvString = value.ToString("RequiredIDs");
        metaDataBuilderRow.RequiredIDs = new List<string>(csvString.Split(','));

        csvString = value.ToString("ColorIDs");
        // An empty string means no rows at all; otherwise "a,b||c" splits into the rows "a,b", ""
        // and "c".
        List<string> csvStringRows = csvString == string.Empty ? new List<string>() : new List<string>(csvString.Split('|'));
        for (int i = 0, length = csvStringRows.Count; i < length; i++)
        {
            List<string> colorIDs = new List<string>(csvStringRows[i].Split(','));
            // Splitting an empty row on commas yields one empty item, so this branch stores an
            // empty list instead, matching the empty row that was written.
            if (csvStringRows[i] == string.Empty)
            {
                metaDataBuilderRow.ColorIDs.Add(new List<string>());
            }
            else
            {
                metaDataBuilderRow.ColorIDs.Add(colorIDs);
            }
        }

        csvString = value.ToString("Levels");
        csvStringRows = csvString == string.Empty ? new List<string>() : new List<string>(csvString.Split('|'));
        for (int i = 0, length = csvStringRows.Count; i < length; i++)
        {
            // Every item goes through int.Parse, which throws FormatException on non-integer text;
            // "1,2|3" yields [[1,2],[3]].
            List<string> levels = new List<string>(csvStringRows[i].Split(','));
            List<int> intLevels = new List<int>();

            foreach (string level in levels)
            {
                intLevels.Add(int.Parse(level));
            }
            metaDataBuilderRow.Levels.Add(intLevels);
        }

        csvString = value.ToString("MaterialIDs");
        csvStringRows = csvString == string.Empty ? new List<string>() : new List<string>(csvString.Split('|'));
        for (int i = 0, length = csvStringRows.Count; i < length; i++)
        {
            List<string> materialIDs = new List<string>(csvStringRows[i].Split(','));
            if (csvStringRows[i] == string.Empty)
            {
                metaDataBuilderRow.MaterialIDs.Add(new List<string>());
            }
            else
            {
                metaDataBuilderRow.MaterialIDs.Add(materialIDs);
            }
        }

        metaDataBuilderRow.SuiteName = value.ToString("SuiteName");

        return metaDataBuilderRow;
    }

    /// <summary>
    /// Only the WYRMTALE storage type converts this row; for any other value of
    /// CloudStorageDataManager.usingCouldStorageType, the empty JSON object made here is what gets
    /// serialized.
    /// </summary>
    public string WriteJSON(string name)
    {
        WyrmTale.JSON buildingSettingsParent = new WyrmTale.JSON();
        switch (CloudStorageDataManager.usingCouldStorageType)
        {
            case CloudStorageType.WYRMTALE:
                buildingSettingsParent = (WyrmTale.JSON)this;
                break;
        }
        return buildingSettingsParent.serialized;
    }
    #region Equivalent Getters and Setters
    public string ID { get { return id; } set { id = value; } }
    public int BaseLevel { get { return baseLevel; } set { baseLevel = value; } }
    public string RenoCapability { get { return renoCapability; } set { renoCapability = value; } }
    public string BaseMaterial { get { return baseMaterial; } set { baseMaterial = value; } }
    public string BaseRequiredID { get { return baseRequiredID; } set { baseRequiredID = value; } }
    public List<string> MaterialTypes { get { return materialTypes; } set { materialTypes = value; } }
    public List<string> RequiredIDs { get { return requiredIDs; } set { requiredIDs = value; } }
    public List<List<string>> ColorIDs { get { return colorIDs; } set { colorIDs = value; } }
    public List<List<int>> Levels { get { return levels; } set { levels = value; } }
    public List<List<string>> MaterialIDs { get { return materialIDs; } set { materialIDs = value; } }
    public string SuiteName { get { return suiteName; } set { suiteName = value; } }
    #endregion
}

/// <summary>
/// Pairs an ID and a mesh with a nested list of renovation material IDs, using the same comma and
/// pipe encoding as MetaDataBuilderRow.
/// </summary>
public class MetaDataPropRow
{
    private string id = string.Empty;
    private string mesh = string.Empty;

    private List<List<string>> renovationMaterialIDs = new List<List<string>>();

    public MetaDataPropRow() { }

    public static implicit operator WyrmTale.JSON(MetaDataPropRow metaDataPropRow)
    {
        WyrmTale.JSON value = new WyrmTale.JSON();

        value["ID"] = metaDataPropRow.ID;
        value["Mesh"] = metaDataPropRow.Mesh;

        string csvString = string.Empty;
        // This outer guard replaces the length check used in MetaDataBuilderRow: with no rows, the
        // string stays empty and the final Remove, which would otherwise get -1, is skipped.
        if (metaDataPropRow.RenovationMaterialIDs.Count > 0)
        {
            for (int i = 0, length = metaDataPropRow.RenovationMaterialIDs.Count; i < length; i++)
            {
                for (int ii = 0, length2 = metaDataPropRow.RenovationMaterialIDs[i].Count; ii < length2; ii++)
                {
                    csvString += metaDataPropRow.RenovationMaterialIDs[i][ii] + ",";
                }
                if (metaDataPropRow.RenovationMaterialIDs[i].Count > 0) csvString = csvString.Remove(csvString.Length - 1);
                csvString += "|";
            }
            // Removes the pipe that closed the last row, so [["m1","m2"],["m3"]] is stored as
            // "m1,m2|m3".
            csvString = csvString.Remove(csvString.Length - 1);
        }
        value["RenovationMaterialIDs"] = csvString;

        return value;
    }

    public static explicit operator MetaDataPropRow(WyrmTale.JSON value)
    {
        MetaDataPropRow metaDataPropRow = new MetaDataPropRow();

        metaDataPropRow.ID = value.ToString("ID");
        metaDataPropRow.Mesh = value.ToString("Mesh");

        // An empty stored string leaves RenovationMaterialIDs as the empty list from the field
        // initializer.
        string csvString = value.ToString("RenovationMaterialIDs");
        if (csvString != string.Empty)
        {
            // Each pipe-separated part becomes one inner list, so "m1,m2|m3" gives
            // [["m1","m2"],["m3"]].
            List<string> csvStringRows = new List<string>(csvString.Split('|'));
            for (int i = 0, length = csvStringRows.Count; i < length; i++)
            {
                List<string> renovationMaterialIDs = new List<string>(csvStringRows[i].Split(','));
                if (renovationMaterialIDs.Count == 0)
                {
                    metaDataPropRow.RenovationMaterialIDs.Add(new List<string>());
                }
                else
                {
                    metaDataPropRow.RenovationMaterialIDs.Add(renovationMaterialIDs);
                }
            }
        }

        return metaDataPropRow;
    }

    /// <summary>
    /// Same storage-type switch as the other rows; any type other than WYRMTALE yields the
    /// serialized empty object.
    /// </summary>
    public string WriteJSON(string name)
    {
        WyrmTale.JSON buildingSettingsParent = new WyrmTale.JSON();
        switch (CloudStorageDataManager.usingCouldStorageType)
        {
            case CloudStorageType.WYRMTALE:
                buildingSettingsParent = (WyrmTale.JSON)this;
                break;
        }
        return buildingSettingsParent.serialized;
    }

    #region Equivalent Getters and Setters
    public string ID { get { return id; } set { id = value; } }
    public string Mesh { get { return mesh; } set { mesh = value; } }
    public List<List<string>> RenovationMaterialIDs { get { return renovationMaterialIDs; } set { renovationMaterialIDs = value; } }
    #endregion
}

/// <summary>
/// Holds flat starter settings, fortune and pitfall ID lists, and a nested Levels list kept as
/// strings. Defaults are empty strings and lists, false flags, and the zero value of
/// RenovationType.Size.
/// </summary>
public class MetaDataStarterRow
{
    private int level = 0;

    private bool pieceMeal = false;
    private bool isStaging = false;
    private bool replaceFirst = false;

    private RenovationType.Size size;

    private string id = string.Empty;
    private string metaID = string.Empty;
    private string renoCapability = string.Empty;
    private string baseMaterial = string.Empty;
    private string requiredUnlockedID = string.Empty;
    private string assetBundle = string.Empty;

    private List<string> fortuneIDs = new List<string>();
    private List<string> pitfallIDs = new List<string>();

    /// <summary>
    /// Levels here stays text on both write and read, so no number parsing happens, unlike the int
    /// levels of MetaDataBuilderRow.
    /// </summary>
    private List<List<string>> levels = new List<List<string>>();

    public MetaDataStarterRow() { }

    /// <summary>
    /// The three flags and Size are written as their ToString text, so Size is stored by enum
    /// member name, which the reader parses back.
    /// </summary>
    public static implicit operator WyrmTale.JSON(MetaDataStarterRow metaDataStarterRow)
    {
        WyrmTale.JSON value = new WyrmTale.JSON();

        value["ID"] = metaDataStarterRow.ID;
        value["Level"] = metaDataStarterRow.Level;
        value["MetaID"] = metaDataStarterRow.MetaID;
        value["PieceMeal"] = metaDataStarterRow.PieceMeal.ToString();
        value["IsStaging"] = metaDataStarterRow.IsStaging.ToString();
        value["ReplaceFirst"] = metaDataStarterRow.ReplaceFirst.ToString();
        value["Size"] = metaDataStarterRow.Size.ToString();
        value["RenoCapability"] = metaDataStarterRow.RenoCapability;
        value["BaseMaterial"] = metaDataStarterRow.BaseMaterial;
        value["RequiredUnlockedID"] = metaDataStarterRow.RequiredUnlockedID;
        value["AssetBundle"] = metaDataStarterRow.AssetBundle;

        // The keys are singular (FortuneID, PitfallID) while the properties are plural; the reader
        // uses the same singular keys, so both sides must change together.
        value["FortuneID"] = metaDataStarterRow.FortuneIDs;
        value["PitfallID"] = metaDataStarterRow.PitfallIDs;

        string csvString = string.Empty;
        // Same flattening as the other rows, guarded by the count so an empty Levels list is
        // stored as an empty string; [["1","2"],["3"]] becomes "1,2|3".
        if (metaDataStarterRow.Levels.Count > 0)
        {
            for (int i = 0, length = metaDataStarterRow.Levels.Count; i < length; i++)
            {
                for (int ii = 0, length2 = metaDataStarterRow.Levels[i].Count; ii < length2; ii++)
                {
                    csvString += metaDataStarterRow.Levels[i][ii] + ",";
                }
                if (metaDataStarterRow.Levels[i].Count > 0) csvString = csvString.Remove(csvString.Length - 1);
                csvString += "|";
            }
            csvString = csvString.Remove(csvString.Length - 1);
        }
        value["Levels"] = csvString;

        return value;
    }

    public static explicit operator MetaDataStarterRow(WyrmTale.JSON value)
    {
        MetaDataStarterRow metaDataStarterRow = new MetaDataStarterRow();

        metaDataStarterRow.ID = value.ToString("ID");
        metaDataStarterRow.Level = value.ToInt("Level");
        metaDataStarterRow.MetaID = value.ToString("MetaID");
        metaDataStarterRow.PieceMeal = value.ToBoolean("PieceMeal");
        metaDataStarterRow.IsStaging = value.ToBoolean("IsStaging");
        metaDataStarterRow.ReplaceFirst = value.ToBoolean("ReplaceFirst");
        // Enum.Parse needs a member name such as the one written by Size.ToString(); a name that
        // is not in RenovationType.Size, an empty one included, makes it throw ArgumentException.
        metaDataStarterRow.Size = (RenovationType.Size)Enum.Parse(typeof(RenovationType.Size), value.ToString("Size"));
        metaDataStarterRow.RenoCapability = value.ToString("RenoCapability");
        metaDataStarterRow.BaseMaterial = value.ToString("BaseMaterial");
        metaDataStarterRow.RequiredUnlockedID = value.ToString("RequiredUnlockedID");
        metaDataStarterRow.AssetBundle = value.ToString("AssetBundle");

        // As in MetaDataBuilderRow, splitting an empty stored value gives a list with one empty
        // string rather than an empty list.
        string csvString = value.ToString("FortuneID");
        metaDataStarterRow.FortuneIDs = new List<string>(csvString.Split(','));
        csvString = value.ToString("PitfallID");
        metaDataStarterRow.PitfallIDs = new List<string>(csvString.Split(','));

        csvString = value.ToString("Levels");
        // An empty stored string leaves Levels empty; otherwise each pipe-separated part becomes
        // one inner list of strings, so "1,2|3" gives [["1","2"],["3"]].
        if (csvString != string.Empty)
        {
            List<string> csvStringRows = new List<string>(csvString.Split('|'));
            for (int i = 0, length = csvStringRows.Count; i < length; i++)
            {
                List<string> levels = new List<string>(csvStringRows[i].Split(','));
                if (levels.Count == 0)
                {
                    metaDataStarterRow.Levels.Add(new List<string>());
                }
                else
                {
                    metaDataStarterRow.Levels.Add(levels);
                }
            }
        }

        return metaDataStarterRow;
    }

    /// <summary>
    /// Converts through the implicit operator only when the storage type is WYRMTALE; otherwise the
    /// empty JSON object is serialized.
    /// </summary>
    public string WriteJSON(string name)
    {
        WyrmTale.JSON buildingSettingsParent = new WyrmTale.JSON();
        switch (CloudStorageDataManager.usingCouldStorageType)
        {
            case CloudStorageType.WYRMTALE:
                buildingSettingsParent = (WyrmTale.JSON)this;
                break;
        }
        return buildingSettingsParent.serialized;
    }

    #region Equivalent Getters and Setters

    public string ID { get { return id; } set { id = value; } }
    public int Level { get { return level; } set { level = value; } }
    public string MetaID { get { return metaID; } set { metaID = value; } }

    public bool PieceMeal { get { return pieceMeal; } set { pieceMeal = value; } }
    public bool IsStaging { get { return isStaging; } set { isStaging = value; } }
    public bool ReplaceFirst { get { return replaceFirst; } set { replaceFirst = value; } }

    public RenovationType.Size Size { get { return size; } set { size = value; } }

    public string RenoCapability { get { return renoCapability; } set { renoCapability = value; } }
    public string BaseMaterial { get { return baseMaterial; } set { baseMaterial = value; } }
    public string RequiredUnlockedID { get { return requiredUnlockedID; } set { requiredUnlockedID = value; } }
    public string AssetBundle { get { return assetBundle; } set { assetBundle = value; } }

    public List<string> FortuneIDs { get { return fortuneIDs; } set { fortuneIDs = value; } }
    public List<string> PitfallIDs { get { return pitfallIDs; } set { pitfallIDs = value; } }

    public List<List<string>> Levels { get { return levels; } set { levels = value; } }
    #endregion
}
