/// <summary>
/// Holds one welcome-message row for a new city and converts it to and from WyrmTale.JSON under
/// one-letter keys: an unlock flag, a neighborhood level, message text, an analytics ID, and a
/// tutorial speaker and expression. The unlock flag and the level share key N as one prefixed
/// string, so an unlocked level 3 is written as U_3 and a locked one as E_3. Reading splits N on
/// the underscore and treats only a first part equal to U as unlocked. int.Parse then turns the
/// second part into the level and throws if that part is absent or not a number. Speaker and
/// expression are read back with Enum.Parse, which throws on a name the enum lacks. WriteJSON fills
/// the object only when storage is local.
/// </summary>
public class NewCityWelcomeRow{
    private bool isUnlockedMsg = false;
    private int neighborhoodLvl = 0;
    private string message = string.Empty;
    private string analyticsID = string.Empty;
    private TutorialDialogueSystem.character speaker;
    private TutorialDialogueSystem.Expression expression;

    public NewCityWelcomeRow(){

    }

    public static implicit operator WyrmTale.JSON(NewCityWelcomeRow newCityWelcome)
    {
        WyrmTale.JSON writer = new WyrmTale.JSON();
        if (newCityWelcome.IsUnlockedMsg)
        {
            writer["N"] = "U_" + newCityWelcome.NeighborhoodLvl;
        }
        else
        {
            writer["N"] = "E_" + newCityWelcome.NeighborhoodLvl;
        }
        writer["M"] = newCityWelcome.Message;
        writer["A"] = newCityWelcome.AnalyticsID;
        writer["S"] = newCityWelcome.Speaker;
        writer["E"] = newCityWelcome.Expression;
        return writer;
    }

    public static explicit operator NewCityWelcomeRow(WyrmTale.JSON value)
    {
        NewCityWelcomeRow row = new NewCityWelcomeRow();
        string levelKey = value.ToString("N");
        string[] parts = levelKey.Split(new char[] { '_' });
        row.isUnlockedMsg = parts[0] == "U";
        row.NeighborhoodLvl = int.Parse(parts[1]);
        row.Message = value.ToString("M");
        row.AnalyticsID = value.ToString("A");
        row.Speaker = (TutorialDialogueSystem.character)System.Enum.Parse(typeof(TutorialDialogueSystem.character), value.ToString("S"));
        row.Expression = (TutorialDialogueSystem.Expression)System.Enum.Parse(typeof(TutorialDialogueSystem.Expression), value.ToString("E"));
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

    public bool IsUnlockedMsg{
        get { return isUnlockedMsg; }
        set { isUnlockedMsg = value; }
    }
    public int NeighborhoodLvl{
        get { return neighborhoodLvl; }
        set { neighborhoodLvl = value; }
    }

    public string Message{
        get { return message; }
        set { message = value; }
    }

    public string AnalyticsID{
        get { return analyticsID; }
        set { analyticsID = value; }
    }

    public TutorialDialogueSystem.character Speaker{
        get { return speaker; }
        set { speaker = value; }
    }

    public TutorialDialogueSystem.Expression Expression{
        get { return expression; }
        set { expression = value; }
    }
}
