using System.Collections.Generic;
using WyrmTale;

// A metadata type at runtime: a row of the "MetaDataTypeTable" spreadsheet (the fields of MetaDataBuilderRow).
// Per material tier m: materialTypes[m], requiredIDs[m], levels[m], colorIDs[m][c] and materialIDs[m][c]
// (+ "_Dil" for the dilapidated material). id is "Type_NN" or "Type_[S|M|L|X]_NN".
public class MetaDataType
{
    public string id = string.Empty;
    public List<string> requiredIDs = new List<string>();
    public List<string> materialTypes = new List<string>();
    public List<List<int>> levels = new List<List<int>>();
    public List<List<string>> colorIDs = new List<List<string>>();
    public List<List<string>> materialIDs = new List<List<string>>();

    // Lists are spreadsheet text: "a,b,c" and, nested, "a,b|c,d" (a JSON array is read too for the flat ones).
    public static explicit operator MetaDataType(JSON value)
    {
        MetaDataType metaDataType = new MetaDataType();
        metaDataType.id = value.ToString("ID");
        metaDataType.requiredIDs = Row(value, "RequiredIDs");
        metaDataType.materialTypes = Row(value, "MaterialTypes");
        metaDataType.colorIDs = Rows(value.ToString("ColorIDs"));
        metaDataType.materialIDs = Rows(value.ToString("MaterialIDs"));
        foreach (List<string> row in Rows(value.ToString("Levels")))
        {
            List<int> levels = new List<int>();
            foreach (string level in row)
            {
                int parsed;
                if (int.TryParse(level.Trim(), out parsed))
                {
                    levels.Add(parsed);
                }
            }
            metaDataType.levels.Add(levels);
        }
        return metaDataType;
    }

    static List<string> Row(JSON value, string key)
    {
        if (value[key] is string || value[key] == null)
        {
            return new List<string>(value.ToString(key).Split(','));
        }
        return new List<string>(value.ToArray<string>(key));
    }

    static List<List<string>> Rows(string csv)
    {
        List<List<string>> rows = new List<List<string>>();
        foreach (string row in csv.Split('|'))
        {
            rows.Add(new List<string>(row.Split(',')));
        }
        return rows;
    }
}
