// Jobs 5, 6, 17 and 30: pick and unlock a city, browse a neighborhood (houses, market, landmark), collect a magnolia-tree
// drop, and the stats panels.
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NeighborhoodTests
{
    // Job 5: a tap on the first city of the world map enters its neighborhood.
    [Fact]
    public void PickCity_TapOnTheWorldMapEntersItsNeighborhood()
    {
        TestGame.StartToOverworld();
        EngineHost.RunFor(1.5f);
        Tap(City(0));
        Assert.Equal(0, ManagerScript.S.CurrentCityID);
        Assert.Equal(1, ManagerScript.S.CurrentNeighborhoodID);
        Assert.True(EngineHost.RunUntil(() => NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.Market != null));
        Assert.Equal("Neighborhood", Scene);
        Assert.Equal("Waco, Texas", ManagerScript.S.CurrentCity);
    }

    // Job 6: the HUD's city picker: its button sets it up on the first city; a swipe to the left brings the next city (Dallas,
    // unlocked), whose postcard enters its first neighborhood.
    [Fact]
    public void PickCity_TheHudPickerEntersTheCitysNeighborhood()
    {
        TestGame.StartToOverworld();
        ManagerScript.S.NeighborhoodLvl = 2;
        EngineHost.RunFor(1.5f);
        GameObject.Find("UI/CitySelectButton").GetComponent<UnityEngine.UI.Button>().Press();
        EngineHost.Run(2);
        CitySelectUIScript picker = ManagerUIScript.S.citySelectUIScript;
        Assert.True(picker.gameObject.activeInHierarchy);
        EasyTouch.Feed(EasyTouch.EvtType.On_SwipeEnd, new Gesture { startPosition = new Vector2(Screen.width * 0.8f, 300f), position = new Vector2(Screen.width * 0.2f, 300f), touchCount = 1 });
        EngineHost.RunFor(1f);
        picker.transform.Find("Scroll/Content/Postcard(Clone)").GetComponent<UnityEngine.UI.Button>().Press();
        Assert.Equal((1, 4), (ManagerScript.S.CurrentCityID, ManagerScript.S.CurrentNeighborhoodID));
        Assert.True(EngineHost.RunUntil(() => NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.Market != null));
        Assert.False(picker.gameObject.activeInHierarchy);
    }

    // Job 5: Dallas stays locked until the player has sold the houses the level asks for (3); then SetLevel unlocks it, the
    // server pays the city's reward and a tap enters it.
    [Fact]
    public void UnlockCity_EnoughHousesSoldUnlocksTheNextCityWithItsReward()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        EngineHost.RunFor(1.5f);
        int hearts = account.Hearts;
        Tap(City(1));
        EngineHost.Run(5);
        Assert.Equal("Overworld", Scene);

        for (int i = 0; i < 3; i++) ManagerScript.S.SoldList.Add(new Vector2(1, 3 + i));
        ManagerScript.S.SetLevel();
        Assert.Equal(2, ManagerScript.S.NeighborhoodLvl);
        Assert.Equal(1, PlayerPrefs.GetInt("NewCityUnlocked"));
        Assert.True(EngineHost.RunUntil(() => account.Hearts == hearts + 25));
        // the in-game tutorial (IG_MS_NewCityUnlocked) hands the unlock on to the world map's unlock animation
        Assert.True(EngineHost.RunUntil(() => PlayerPrefs.GetInt("EnteredNewCity") == 1 && PlayerPrefs.GetInt("NewCityUnlocked") == 0));
        Tap(City(1));
        Assert.Equal(1, ManagerScript.S.CurrentCityID);
        Assert.Equal(4, ManagerScript.S.CurrentNeighborhoodID);
        Assert.True(EngineHost.RunUntil(() => NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.Market != null));
        Assert.Equal("Dallas, Texas", ManagerScript.S.CurrentCity);
    }

    // Job 17: a tap on the tree of an unlocked city collects its drop, hearts or elbow grease as the title data's chance
    // draws it: the server pays it and the game shows the server's balance. The tree of a locked city, or any tree while
    // the elbow grease is full, drops nothing.
    [Theory]
    [InlineData(0, 1000, 0, 1250, 0)]
    [InlineData(0, 1000, 100, 1000, 5)]
    [InlineData(1, 1000, 0, 1000, 0)]
    [InlineData(0, 1500, 0, 1500, 0)]
    public void MagnoliaTree_TapCollectsTheDropOfAnUnlockedCityWhileThereIsRoom(int city, int sweat, int heartsChance, int after, int hearts)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        EngineHost.RunFor(1.5f);
        account.Sweat = ManagerScript.S.Sweat = sweat;
        Game.Server.TitleData["MagnoliaTreeDrop"]["heartsChancePercent"] = heartsChance;
        int before = account.Hearts;
        Tap(City(city).Find("Collectible_Tree"));
        Assert.True(EngineHost.RunUntil(() => !ManagerScript.S.CollectingFromTree && ManagerScript.S.Sweat == after && ManagerScript.S.Blood == before + hearts));
        Assert.Equal((after, before + hearts), (account.Sweat, account.Hearts));
    }

    // Job 6: the neighborhood shows its open houses on lots, with a beam each; refreshed (as a sale or a new worker does),
    // they still have one each and the market one collector. A tap on the market collects the elbow grease it gathered (an
    // hour's worth here), on the server and in the game alike; a tap on the sponsor's landmark shows its card and saves it
    // as visited; a tap on an open house shows its card, whose View enters the house.
    [Fact]
    public void Neighborhood_ShowsOpenHousesAndTheMarketCollectsElbowGrease()
    {
        GameServer.Account account = EnterNeighborhood();
        NeighborhoodManagerScript hood = NeighborhoodManagerScript.S;
        Assert.Equal(3, hood.CurrentOpenHousePos.Count);
        Assert.Equal(3, hood.openHouseSigns.FindAll(x => x.activeSelf).Count);
        hood.RefreshAvailableHouses();
        EngineHost.Step();
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(x => x.name.StartsWith("FX_OpenHouse_BeamGlow")));
        Assert.Equal(1, GameObject.Find("CollectionIconManager").transform.childCount);

        account.Sweat = ManagerScript.S.Sweat = 500;
        account.LastCollection = Game.Server.Now() - 3600000;
        Assert.True(hood.IsSoftCurrencyCollectable());
        Tap(hood.Market.transform.position);
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Sweat != 500));
        Assert.Equal(1100, ManagerScript.S.Sweat);
        Assert.Equal(1100, account.Sweat);

        Tap(GameObject.Find("waco_map(Clone)/Sponsors/Magnolia_Market").transform.position);
        Assert.True(hood.landmarkUI.activeSelf);
        Assert.Equal("Magnolia Market", hood.landmarkUINameText.text);
        Assert.True(EngineHost.RunUntil(() => account.UserData["profile"]?["landmarksVisited"]?.ToJsonString() == "[\"Magnolia_Market\"]"));
        hood.Cancel();

        Tap(hood.CurrentOpenHousePos[0]);
        Assert.True(hood.openHouseUI.activeSelf);
        Assert.True(ManagerScript.S.InMenu);
        Assert.Equal("Classic", hood.openHouseUITypeText.text);
        hood.viewButton.Press();
        Assert.True(EngineHost.RunUntil(() => Scene == "House" && GameManagerScript.S != null && GameManagerScript.S.doneLoading));
        Assert.False(ManagerScript.S.Owned);
    }

    // The market with the elbow grease full collects nothing (the hour it gathered stays on the server): the tap opens
    // the skill tree instead.
    [Fact]
    public void Market_WithTheElbowGreaseFullOpensTheSkillTreeInstead()
    {
        GameServer.Account account = EnterNeighborhood();
        long gathering = account.LastCollection = Game.Server.Now() - 3600000;
        Assert.Equal(ManagerScript.S.MaxSweat, ManagerScript.S.Sweat);
        NeighborhoodManagerScript.S.Click(Camera.main.WorldToScreenPoint(NeighborhoodManagerScript.S.Market.transform.position));
        EngineHost.RunFor(1f);
        Assert.True(ManagerUIScript.S.techTreeUIScript.gameObject.activeSelf);
        Assert.Equal(gathering, account.LastCollection);
        Assert.Equal(ManagerScript.S.MaxSweat, account.Sweat);
    }

    // Job 30: the neighborhood's stats popout shows Oak Ridge's data; the market index shows the market's heat (set to
    // freezing here) and the houses sold towards the next city.
    [Fact]
    public void Stats_NeighborhoodPopoutAndMarketIndexShowTheGameData()
    {
        EnterNeighborhood();
        NeighborhoodStatsMainUIScript stats = Object.FindObjectOfType<NeighborhoodStatsMainUIScript>();
        stats.HidePopout();
        Transform panel = stats.transform.Find("Popout/Panel");
        Assert.Equal("Oak Ridge", panel.Find("Name").GetComponent<HFTextUIHelper>().text);
        Assert.Equal("waco, texas", panel.Find("Postcard").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(new[] { true, true, true, false }, Stars(panel.Find("Schools")));
        Assert.Equal(new[] { true, true, false, false }, Stars(panel.Find("Income")));
        Assert.Equal("Fast", panel.Find("Growth/Text").GetComponent<HFTextUIHelper>().text);
        Assert.Equal("Craftsman", panel.Find("Architecture/Value/Text").GetComponent<HFTextUIHelper>().text);

        ManagerScript.S.MarketIndexGroupList.Find(x => x.NeighborhoodIndexString == "1").CurrentMarketFrequencies = Enumerable.Repeat(0.8f, 24).ToArray();
        ManagerScript.S.SoldList.Add(new Vector2(1, 5));
        EngineHost.RunFor(1.1f);
        NeighborhoodUIScript market = Object.FindObjectOfType<NeighborhoodUIScript>();
        Assert.Equal("Freezing", market.marketIndexPanelTitle.text);
        Assert.True(market.marketColdVFX.activeSelf);
        Assert.Equal("To Next City: 1/3", market.MarketIndexBarHouseInformation.text);
    }

    static bool[] Stars(Transform rating) { return new[] { 1, 2, 3, 4 }.Select(i => rating.GetChild(i).GetChild(0).gameObject.activeSelf).ToArray(); }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    // A returning player on the world map taps the first city and is in its neighborhood once it is set up.
    static GameServer.Account EnterNeighborhood()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        EngineHost.RunFor(1.5f);
        Tap(City(0));
        Assert.True(EngineHost.RunUntil(() => NeighborhoodManagerScript.S != null && NeighborhoodManagerScript.S.Market != null && !ManagerScript.S.ServerOutOfDate));
        EngineHost.RunFor(1f);
        return account;
    }

    static Transform City(int index) { return GameObject.Find("WorldMap(Clone)").transform.Find(index.ToString()); }

    // A tap where the object is on screen, as the gesture plugin reports it.
    static void Tap(Transform target) { Tap(target.position); }
    static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        EasyTouch.Feed(EasyTouch.EvtType.On_SimpleTap, new Gesture { position = screen, startPosition = screen, touchCount = 1 });
    }
}
