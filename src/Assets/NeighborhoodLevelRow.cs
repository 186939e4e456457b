/// <summary>
/// Stores one neighborhood level's renovation timers for four sizes plus a float modifier, and
/// converts them to and from a WyrmTale.JSON object under the keys Neighborhoodlevel, Small,
/// Medium, Large, XLarge and Modifier. The implicit operator writes those keys and the explicit
/// operator reads the same keys back, so a key renamed in one must be renamed in the other.
/// WriteJSON goes through the implicit operator only when the cloud storage type is local; for any
/// other storage type it returns the serialization of a fresh, empty JSON object. Every timer
/// starts at 0 and the modifier at 1.
/// </summary>
public class NeighborhoodLevelRow{
    private string level = string.Empty;
    private int smallRenoTimer = 0;
    private int mediumRenoTimer = 0;
    private int largeRenoTimer = 0;
    private int xLargeRenoTimer = 0;
    private float modifier = 1;

    public NeighborhoodLevelRow(){

    }

    public static implicit operator WyrmTale.JSON(NeighborhoodLevelRow neighborhoodLevelRow)
    {
        WyrmTale.JSON writer = new WyrmTale.JSON();
        writer["Neighborhoodlevel"] = neighborhoodLevelRow.level;
        writer["Small"] = neighborhoodLevelRow.SmallRenoTimer;
        writer["Medium"] = neighborhoodLevelRow.MediumRenoTimer;
        writer["Large"] = neighborhoodLevelRow.LargeRenoTimer;
        writer["XLarge"] = neighborhoodLevelRow.XLargeRenoTimer;
        writer["Modifier"] = neighborhoodLevelRow.Modifier;
        return writer;
    }

    public static explicit operator NeighborhoodLevelRow(WyrmTale.JSON value)
    {
        NeighborhoodLevelRow row = new NeighborhoodLevelRow();
        row.Level = value.ToString("Neighborhoodlevel");
        row.SmallRenoTimer = value.ToInt("Small");
        row.MediumRenoTimer = value.ToInt("Medium");
        row.LargeRenoTimer = value.ToInt("Large");
        row.XLargeRenoTimer = value.ToInt("XLarge");
        row.Modifier = value.ToFloat("Modifier");
        return row;
    }

    public string WriteJSON(string name)
    {
        WyrmTale.JSON category = new WyrmTale.JSON();
        if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.local)
        {
            category = this;
        }
        return category.serialized;
    }

    public string Level{
        get { return this.level; }
        set { this.level = value; }
    }

    public int SmallRenoTimer{
        get { return this.smallRenoTimer; }
        set { this.smallRenoTimer = value; }
    }

    public int MediumRenoTimer{
        get { return this.mediumRenoTimer; }
        set { this.mediumRenoTimer = value; }
    }

    public int LargeRenoTimer{
        get { return this.largeRenoTimer; }
        set { this.largeRenoTimer = value; }
    }

    public int XLargeRenoTimer{
        get { return this.xLargeRenoTimer; }
        set { this.xLargeRenoTimer = value; }
    }

    public float Modifier{
        get { return this.modifier; }
        set { this.modifier = value; }
    }
}
