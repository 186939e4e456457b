// The rules the jobs rest on: prices, timers and rush costs from the game's tables (here), offers and their schedule
// (RuleTests.Offers.cs), mission, achievement and level progress (RuleTests.Progress.cs), saved data (RuleTests.Saves.cs).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public partial class RuleTests
{
    // The main menu's persistent objects (ManagerScript with its managers, the HUD) without sign-in, and the game's
    // tables read as ManagerScript reads them: the bundles the server serves, through AssetManager.ProcessAssetBundle.
    static ManagerScript Managers()
    {
        Game.Boot(TestGame.Fresh());
        SceneManager.LoadScene("MainMenu");     // in place of the splash (its download and sign-in)
        EngineHost.Build(() => new GameObject("GameTextManager").AddComponent<GameTextManager>());
        EngineHost.Run(1);
        string[] bundles = { "spreadsheets", "neighbortexts", "city" };
        for (int i = 0; i < bundles.Length; i++)
        {
            WWW www = new WWW(Game.Server.Url + "/bundles/Android/" + bundles[i]);
            EngineHost.RunUntil(() => www.isDone);
            ManagerScript.S.GetComponent<AssetManager>().ProcessAssetBundle(www.assetBundle, i);
        }
        // the HUD's closed menus and badges the rules reach, where the host's HUD has none yet
        ManagerUIScript hud = ManagerUIScript.S;
        GameObject menus = SceneKit.Path(hud.gameObject, "Menus");
        menus.SetActive(false);
        hud.checklistMenuUIScript ??= SceneKit.At<ChecklistCardsMenuUIScript>(menus, "Checklist");
        if (hud.missionMenuUIScript == null)
        {
            hud.missionMenuUIScript = SceneKit.At<MissionMenuUIScript>(menus, "Missions");
            hud.missionMenuUIScript.notificationIcon = SceneKit.Path(hud.gameObject, "MissionButton/Notification");
        }
        hud.achievementsNotification ??= SceneKit.Path(hud.gameObject, "AchievementsButton/Notification");
        return ManagerScript.S;
    }

    // Signs in as this device (a new player), as ManagerScript's setup does, before rewards are claimed.
    static GameServer.Account SignIn()
    {
        string id = null;
        CloudStorageDataManager.Init();
        CloudStorageDataManager.LoginWithIOSDevice(() => CloudStorageDataManager.GetAccountInfomation(true,
            (CloudStorageUserAccountInfo info) => id = ManagerScript.S.PlayerPlayfabID = info.PlayfabId, e => Assert.Fail(e)), e => Assert.Fail(e));
        Assert.True(EngineHost.RunUntil(() => id != null));
        return Game.Server.Player(id);
    }

    // A table of the game data (or a neighborhood or city file), read here for the expected values.
    static JsonElement Data(string name)
    {
        string file = Directory.GetFiles(Path.Combine(Game.Server.DataFolder, "Bundles"), name + ".json", SearchOption.AllDirectories)[0];
        return JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty(name);
    }
    static JsonElement Row(string table, Func<JsonElement, bool> match) { return Data(table).EnumerateArray().First(match); }
    static JsonElement Rc(string size, string capability, string material)
    {
        return Row("RCtoBCTable", r => r.GetProperty("S").GetString() == size && r.GetProperty("RC").GetString() == capability && r.GetProperty("M").GetString() == material);
    }
    // Uptown, and the Renovationtimers row of its level.
    static JsonElement UptownTimers(ManagerScript ms)
    {
        ms.CurrentNeighborhoodID = Data("uptown").GetProperty("neighborhoodID").GetInt32();
        string level = Data("uptown").GetProperty("level").GetString();
        return Row("Renovationtimers", r => r.GetProperty("Neighborhoodlevel").GetString() == level);
    }

    [Fact]
    public void RenovationPriceIsTheMaterialsRowTimesTheNeighborhoodsModifier()
    {
        ManagerScript ms = Managers();
        double modifier = UptownTimers(ms).GetProperty("Modifier").GetDouble();
        Assert.Equal(Rc("Medium", "Tile", "Premium").GetProperty("CC").GetInt32() * modifier,
            ms.AppraiseManagerGetRenoPrice("TIL01002", RenovationType.Size.Medium, "Tile", "Premium"), 2);
        Assert.Equal(0f, ms.AppraiseManagerGetRenoPrice("TIL01002", RenovationType.Size.Medium, "Tile", "Gold"));   // no row: no price
        Assert.Null(ms.AppraiseManagerGetRenoPreferences(RenovationType.Size.Medium, "Tile", "Gold"));
    }

    [Fact]
    public void RenovationTimeAndElbowGreaseFollowTheLevelLessTheSkillSaving()
    {
        ManagerScript ms = Managers();
        int seconds = UptownTimers(ms).GetProperty("Medium").GetInt32();
        ms.HouseLvl = 1;
        JsonElement progression = Data("ProgressionTable")[1];
        double handicap = progression.GetProperty("G").GetDouble(), hourly = progression.GetProperty("C").GetDouble();
        ms.UnlockedAbilities = new System.Collections.Generic.List<string> { "TIL01003" };
        double saving = 1 - 0.1 * (3 - 1);      // 10% a skill level above the one required

        ms.AppraiseManagerGetRenoTime(RenovationType.Size.Medium, "TIL01001", out int timer);
        Assert.Equal((int)Math.Round(seconds * handicap * saving), timer);
        ms.AppraiseManagerGetRenoTime(RenovationType.Size.Medium, "PAM01001", out timer);   // no skill in that tree
        Assert.Equal((int)Math.Round(seconds * handicap), timer);

        ms.AppraiseManagerGetRenoSoftPrice(RenovationType.Size.Medium, "TIL01001", out int soft, out int softBase);
        Assert.Equal((int)Math.Ceiling(hourly * seconds / 3600), softBase);
        Assert.Equal((int)Math.Ceiling(hourly * seconds / 3600 * saving), soft);
        ms.AppraiseManagerGetRenoSoftPrice(RenovationType.Size.Medium, "PAM01001", out soft, out softBase, true);
        Assert.Equal((int)Math.Ceiling(hourly * seconds / 3600 / 2), soft);     // staging: half
    }

    [Theory]
    [InlineData(-10, 0)]        // past the deadline: nothing to rush
    [InlineData(30, 1)]         // a minute or less: one heart
    [InlineData(3680, 19)]      // (s - 60) / 182, whole hearts
    public void RushHeartsFollowTheTimeLeft(int secondsLeft, int hearts)
    {
        ManagerScript ms = Managers();
        Assert.Equal(hearts, ms.AppraiseManagerGetRenoBlood((ulong)((long)ms.CurrentTime + secondsLeft * 1000L)));
    }

    [Fact]
    public void AppraisedValueWeighsTheBuyersLikingAndTheNeighborhoodsPenalties()
    {
        ManagerScript ms = Managers();
        double modifier = UptownTimers(ms).GetProperty("Modifier").GetDouble();
        string[] penalty = Row("Problemareasscaling", r => r.GetProperty("N").GetInt32() == ms.CurrentNeighborhoodID).GetProperty("P").GetString().Split(',');
        double construction = double.Parse(penalty[0]), staging = double.Parse(penalty[1]);
        JsonElement row = Rc("Medium", "Tile", "Premium");
        double price = row.GetProperty("CC").GetInt32() * modifier;
        double liking = (row.GetProperty("F1").GetDouble() + 3) / 4;    // a couple; no column for the rest: neutral (1)
        SaveState house = new SaveState { HouseOwned = new Vector2(ms.CurrentNeighborhoodID, 0) };
        int Appraise(float[] score, bool bonus, bool isStaging) => ms.AppraiseManagerAppraise(score, RenovationType.Size.Medium, "Tile", "Premium", house,
            Offer.FamilySizeCharacteristic.Couple, Offer.JobCharacteristic.BlueCollar, Offer.LifeStyleCharacteristic.Commuter,
            Offer.LifeStyleCharacteristic.NewFamily, Offer.AestheticsCharacteristic.Modern, bonus, isStaging);

        float[] score = { 0, 0, 0, 0 };
        Assert.Equal((int)Math.Round(price * construction * liking), Appraise(score, false, false));
        Assert.Equal(row.GetProperty("F1").GetDouble(), score[0], 3);
        Assert.Equal((int)Math.Round(price * staging * liking), Appraise(null, false, true));
        Assert.Equal((int)Math.Round(price * construction * liking * 1.25), Appraise(null, true, false));   // a fortune's bonus

        RCToBCRow paint = ms.AppraiseManagerGetRenoPreferences(RenovationType.Size.Medium, "Paint", "Basic");
        ms.AppraiseManagerGetRoomValue(new System.Collections.Generic.List<RCToBCRow> { paint, ms.AppraiseManagerGetRenoPreferences(RenovationType.Size.Medium, "Tile", "Premium") },
            new System.Collections.Generic.List<bool> { false, true }, out int roomValue);
        Assert.Equal((int)Math.Round(Rc("Medium", "Paint", "Basic").GetProperty("CC").GetInt32() * modifier * construction + price * staging), roomValue);

        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");     // where a comma marks decimals, the penalties read the same
        try { Assert.Equal((float)staging, ((ProblemAreasScalingRow)new WyrmTale.JSON { serialized = Row("Problemareasscaling", r => r.GetProperty("N").GetInt32() == ms.CurrentNeighborhoodID).GetRawText() }).StagingPenalty); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }
}
