using System;
using WyrmTale;

// A renovatable item's metadata at runtime: a row of the "MetaDataTable" spreadsheet (the fields of MetaDataStarterRow).
// metaTypeID names its MetaDataType ("Type_..."); AssetManager keys it by id in lower case.
public class MetaData
{
    public string id = string.Empty;
    public string metaTypeID = string.Empty;
    public RenovationType.Size size = RenovationType.Size.Small;
    public string renovationCapability = string.Empty;
    public string requiredUnlockedID = string.Empty;
    public bool isStaging = false;
    public bool piecemeal = false;
    public bool replaceFirst = false;

    public static explicit operator MetaData(JSON value)
    {
        MetaData metaData = new MetaData();
        metaData.id = value.ToString("ID");
        metaData.metaTypeID = value.ToString("MetaID");
        Enum.TryParse(value.ToString("Size"), true, out metaData.size);
        metaData.renovationCapability = value.ToString("RenoCapability");
        metaData.requiredUnlockedID = value.ToString("RequiredUnlockedID");
        metaData.isStaging = value.ToBoolean("IsStaging");
        metaData.piecemeal = value.ToBoolean("PieceMeal");
        metaData.replaceFirst = value.ToBoolean("ReplaceFirst");
        return metaData;
    }
}
