/*
 * Holds one neighborhood's settings (identity, ratings, min and max house prices, room limit,
 * descriptive strings, four integer arrays and a per-offer value) and converts them to and from
 * WyrmTale.JSON. The implicit operator writes every property under a key and the explicit operator
 * reads the same keys into a new instance, so key names must match on both sides. WriteJSON always
 * nests the object under the caller's key and does not consult the cloud storage type.
 */
using UnityEngine;

public class Neighborhood
{
    private int neighborhoodID = -1;
    private string neighborhoodName = string.Empty;
    private string neighborhoodCityName = string.Empty;
    /// <summary>
    /// Level is a string, defaulting to "1", and is written and read back as a string rather than a
    /// number.
    /// </summary>
    private string level = "1";

    private int schoolRating = 0;
    private int avgIncomeRating = 0;
    private int growthRating = 0;

    private int minHousePrice = 0;
    private int maxHousePrice = 0;
    private int maxRooms = 1;

    private string neighborhoodType = string.Empty;
    private string architecture = string.Empty;
    private string medianRange = string.Empty;

    /// <summary>
    /// Default arrays have five, five, ten and four entries, each 100; decoding assigns whatever
    /// arrays are stored without checking their lengths.
    /// </summary>
    private int[] charFamilySize = { 100, 100, 100, 100, 100 };
    private int[] charJob = { 100, 100, 100, 100, 100 };
    private int[] charLifestyle = { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };
    private int[] charAesthetics = { 100, 100, 100, 100 };

    private int secondPerOffer = 10;

    public Neighborhood() { }

    /// <summary>
    /// Scalars and strings are copied, but the four arrays are assigned by reference, so editing an
    /// element through either instance changes both.
    /// </summary>
    public Neighborhood(Neighborhood neighborhood)
    {
        NeighborhoodID = neighborhood.NeighborhoodID;
        NeighborhoodName = neighborhood.NeighborhoodName;
        NeighborhoodCityName = neighborhood.NeighborhoodCityName;
        Level = neighborhood.Level;

        SchoolRating = neighborhood.SchoolRating;
        AvgIncomeRating = neighborhood.AvgIncomeRating;
        GrowthRating = neighborhood.GrowthRating;

        MinHousePrice = neighborhood.MinHousePrice;
        MaxHousePrice = neighborhood.MaxHousePrice;

        maxRooms = neighborhood.maxRooms;
        architecture = neighborhood.Architecture;
        neighborhoodType = neighborhood.NeighborhoodType;

        MedianRange = neighborhood.MedianRange;

        charFamilySize = neighborhood.CharFamilySize;
        charJob = neighborhood.CharJob;
        charLifestyle = neighborhood.CharLifestyle;
        charAesthetics = neighborhood.CharAesthetics;

        secondPerOffer = neighborhood.SecondPerOffer;
    }

    /// <summary>
    /// Ints and arrays are assigned directly, not as text; the explicit operator reads them back
    /// with ToInt and ToArray&lt;int&gt;.
    /// </summary>
    public static implicit operator WyrmTale.JSON(Neighborhood neighborhood)
    {
        return new WyrmTale.JSON
        {
            ["neighborhoodID"] = neighborhood.NeighborhoodID,
            ["neighborhoodName"] = neighborhood.NeighborhoodName,
            ["neighborhoodCityName"] = neighborhood.NeighborhoodCityName,
            ["level"] = neighborhood.Level,

            ["schoolRating"] = neighborhood.SchoolRating,
            ["avgIncomeRating"] = neighborhood.AvgIncomeRating,
            ["growthRating"] = neighborhood.GrowthRating,

            ["minHousePrice"] = neighborhood.MinHousePrice,
            ["maxHousePrice"] = neighborhood.MaxHousePrice,

            ["maxRooms"] = neighborhood.MaxRooms,

            ["neighborhoodType"] = neighborhood.NeighborhoodType,
            ["architecture"] = neighborhood.Architecture,
            ["medianRange"] = neighborhood.MedianRange,

            ["charFamilySize"] = neighborhood.CharFamilySize,
            ["charJob"] = neighborhood.charJob,
            ["charLifestyle"] = neighborhood.charLifestyle,
            ["charAesthetics"] = neighborhood.charAesthetics,

            ["secondPerOffer"] = neighborhood.secondPerOffer
        };
    }

    /// <summary>
    /// Builds a new instance through the property setters. There is no try/catch, so any exception
    /// from reading a key reaches the caller, unlike the mission classes that return null.
    /// </summary>
    public static explicit operator Neighborhood(WyrmTale.JSON value)
    {
        return new Neighborhood
        {
            NeighborhoodID = value.ToInt("neighborhoodID"),
            NeighborhoodName = value.ToString("neighborhoodName"),
            NeighborhoodCityName = value.ToString("neighborhoodCityName"),
            Level = value.ToString("level"),

            SchoolRating = value.ToInt("schoolRating"),
            AvgIncomeRating = value.ToInt("avgIncomeRating"),
            GrowthRating = value.ToInt("growthRating"),

            MinHousePrice = value.ToInt("minHousePrice"),
            MaxHousePrice = value.ToInt("maxHousePrice"),

            MaxRooms = value.ToInt("maxRooms"),

            NeighborhoodType = value.ToString("neighborhoodType"),
            Architecture = value.ToString("architecture"),
            MedianRange = value.ToString("medianRange"),

            CharFamilySize = value.ToArray<int>("charFamilySize"),
            CharJob = value.ToArray<int>("charJob"),
            CharLifestyle = value.ToArray<int>("charLifestyle"),
            CharAesthetics = value.ToArray<int>("charAesthetics"),

            SecondPerOffer = value.ToInt("secondPerOffer")
        };
    }

    /// <summary>
    /// The output is a one-key object whose value holds the fields, so the value under name must be
    /// taken out before casting it back with the explicit operator.
    /// </summary>
    public string WriteJSON(string name)
    {
        WyrmTale.JSON neighborhoodData = new WyrmTale.JSON();
        neighborhoodData[name] = (WyrmTale.JSON)this;
        return neighborhoodData.serialized;
    }

    #region Equivalent Getters and Setters
    public int NeighborhoodID { get { return neighborhoodID; } set { neighborhoodID = value; } }
    public string NeighborhoodName { get { return neighborhoodName; } set { neighborhoodName = value; } }
    public string NeighborhoodCityName { get { return neighborhoodCityName; } set { neighborhoodCityName = value; } }
    public string Level { get { return level; } set { level = value; } }

    public int SchoolRating { get { return schoolRating; } set { schoolRating = value; } }
    public int AvgIncomeRating { get { return avgIncomeRating; } set { avgIncomeRating = value; } }
    public int GrowthRating { get { return growthRating; } set { growthRating = value; } }

    public int MinHousePrice { get { return minHousePrice; } set { minHousePrice = value; } }
    public int MaxHousePrice { get { return maxHousePrice; } set { maxHousePrice = value; } }
    public int MaxRooms { get { return maxRooms; } set { maxRooms = value; } }

    public string NeighborhoodType { get { return neighborhoodType; } set { neighborhoodType = value; } }
    public string Architecture { get { return architecture; } set { architecture = value; } }
    public string MedianRange { get { return medianRange; } set { medianRange = value; } }
    public int[] CharFamilySize { get { return charFamilySize; } set { charFamilySize = value; } }
    public int[] CharJob { get { return charJob; } set { charJob = value; } }
    public int[] CharLifestyle { get { return charLifestyle; } set { charLifestyle = value; } }
    public int[] CharAesthetics { get { return charAesthetics; } set { charAesthetics = value; } }
    public int SecondPerOffer { get { return secondPerOffer; } set { secondPerOffer = value; } }
    #endregion
}
