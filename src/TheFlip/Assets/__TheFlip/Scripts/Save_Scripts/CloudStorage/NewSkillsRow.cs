/*
 * Holds a skill row's ID and the Version it was introduced in, and converts it to and from a
 * WyrmTale.JSON object with those two keys, storing the version in its string form.
 */
using System;
/// <summary>
/// Place holder for JSON convert functionality
/// </summary>
public class NewSkillsRow
{
    private string id = string.Empty;
    private Version versionIntroduced = new Version("0.0.0");

    public NewSkillsRow()
    {
    }

    public string ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public Version VersionIntroduced
    {
        get
        {
            return versionIntroduced;
        }
        set
        {
            versionIntroduced = value;
        }
    }

    public static implicit operator WyrmTale.JSON(NewSkillsRow newSkillsRow)
    {
        return new WyrmTale.JSON
        {
            ["ID"] = newSkillsRow.ID,
            ["VersionIntroduced"] = newSkillsRow.VersionIntroduced.ToString()
        };
    }

    /// <summary>
    /// A stored version string that System.Version cannot parse makes this conversion throw.
    /// </summary>
    public static explicit operator NewSkillsRow(WyrmTale.JSON value)
    {
        return new NewSkillsRow {
            ID = value.ToString("ID"),
            VersionIntroduced = new Version( value.ToString("VersionIntroduced" ) )
        };
    }

    /// <summary>
    /// Under JSONDotNet storage nothing is copied in, so an empty JSON object is serialized; every
    /// other storage type serializes this row.
    /// </summary>
    public string WriteJSON(string name)
    {
        var json = new WyrmTale.JSON();

        switch (CloudStorageDataManager.usingCouldStorageType)
        {
            case CloudStorageType.JSONDotNet:
                break;
            default:
                json = (WyrmTale.JSON)this;
                break;
        }

        return json.serialized;
    }


}
