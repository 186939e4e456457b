// Jobs 7-9 and 12: visit a house and look around, buy it, renovate a room, the checklist, problem areas and house value.
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HouseTests
{
    // As NeighborhoodManagerScript.Goto does: the house's generated state, then the House scene; returns once the house is built.
    static void EnterHouse(int house)
    {
        ManagerScript m = ManagerScript.S;
        m.CurrentNeighborhoodID = 1;
        m.Owned = false;
        m.VisitingSaveState = m.HouseManagerSetupStartingHouseRenovations(1, house);
        m.CurrentHouseID = house;
        m.CurrentTemplate = m.VisitingSaveState.Template;
        m.ChangeScene("House");
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && GameManagerScript.S.doneLoading));
        EngineHost.Run(5);
    }

    // The paint on the kitchen's walls.
    static string KitchenPaint()
    {
        foreach (GameObject go in GameManagerScript.S.WallObjects)
        {
            Wall wall = go.GetComponent<Wall>();
            int side = System.Array.IndexOf(wall.ConnectedRooms, 1);
            if (side > -1 && side < wall.Wallpaper.Length) return wall.Wallpaper[side].sharedMaterial.name;
        }
        return null;
    }

    // A one-finger gesture at a point of the house, fed as EasyTouch raises it; returns once the camera has flown.
    static void Gesture(EasyTouch.EvtType type, Vector3 world, Vector2 delta = default)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Gesture g = new Gesture { position = screen, startPosition = screen, deltaPosition = delta, deltaTime = 0.1f, touchCount = 1 };
        EasyTouch.Feed(EasyTouch.EvtType.On_TouchStart, g);
        EasyTouch.Feed(type, g);
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        EngineHost.Run(2);
    }

    // Job 7: in an open house the player looks around: a long tap goes inside, another into the bedroom, a drag turns the
    // view; the blueprint, the view button back to the whole house, and out.
    [Fact]
    public void VisitHouse_LookAround()
    {
        TestGame.StartToOverworld();
        TestGame.Thrown.Clear();
        EnterHouse(3);
        GameManagerScript house = GameManagerScript.S;
        GameUIScript ui = GameUIScript.S;
        Assert.Equal(GameUIScript.UIState.Exterior, ui.CurrentUIState);
        Assert.Equal(23, house.WallObjects.Count);

        Gesture(EasyTouch.EvtType.On_LongTap, new Vector3(3f, 0f, 2f));
        Assert.Equal(GameUIScript.UIState.Interior, ui.CurrentUIState);
        Gesture(EasyTouch.EvtType.On_LongTap, new Vector3(4.5f, 0f, 1.5f));
        Assert.Equal(GameUIScript.UIState.Room, ui.CurrentUIState);
        Assert.Equal(2, ui.CurrentRoom);
        Vector3 before = Camera.main.transform.position;
        Gesture(EasyTouch.EvtType.On_Drag, new Vector3(1.5f, 0f, 1.5f), new Vector2(60f, 0f));
        Assert.NotEqual(before, Camera.main.transform.position);

        house.ViewBlueprint();
        Assert.True(Camera.main.orthographic);
        house.ViewBlueprint();
        Assert.False(Camera.main.orthographic);
        ui.viewButtonBase.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        Assert.Equal(GameUIScript.UIState.Interior, ui.CurrentUIState);
        ui.viewButtonBase.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        Assert.Equal(GameUIScript.UIState.Exterior, ui.CurrentUIState);
        Assert.Empty(TestGame.Thrown);
    }

    // Buying is refused with too little capital (the game's balance, or the server's), or with a house owned already: nothing
    // is charged and the house stays the seller's.
    [Theory]
    [InlineData(1000, 70000, false)]
    [InlineData(70000, 1000, false)]
    [InlineData(70000, 70000, true)]
    public void BuyHouse_IsRefused(int capital, int serverCapital, bool ownsAnother)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        if (ownsAnother) m.SaveState = m.HouseManagerSetupStartingHouseRenovations(1, 4);
        Vector2 owned = m.SaveState.HouseOwned;
        TestGame.Thrown.Clear();
        EnterHouse(3);
        (m.CapitalCurrency, account.Capital) = (capital, serverCapital);
        GameUIScript.S.ConfirmedPurchasing();
        EngineHost.RunFor(1f);
        Assert.False(m.Owned);
        Assert.Equal(owned, m.SaveState.HouseOwned);
        Assert.Equal((capital, serverCapital), (m.CapitalCurrency, account.Capital));
        Assert.Empty(TestGame.Thrown);
    }

    // Job 7 in one's own house: the tour shows the house as it was bought (the kitchen's first paint), then as it is now.
    [Fact]
    public void VisitOwnedHouse_TourShowsTheHouseBeforeThenAfter()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.SaveState = m.HouseManagerSetupStartingHouseRenovations(1, 3);
        Renovation paint = m.SaveState.Renovations.Find(x => x.Room == 1 && x.Type == 2);
        (paint.OriginalCollection, paint.Collection, paint.Renovated) = (0, 1, true);
        TestGame.Thrown.Clear();
        TestGame.EnterOwnedHouse(3);
        Assert.Equal("paint_sage", KitchenPaint());
        GameManagerScript.S.TourOldHouse();
        Assert.Equal("paint_white", KitchenPaint());
        EngineHost.Run(60);
        Assert.True(m.CutsceneMode);
        GameManagerScript.S.Cancel();
        Assert.Equal(ManagerScript.Tour.current, m.Touring);
        Assert.Equal("paint_sage", KitchenPaint());
        GameManagerScript.S.Cancel();
        Assert.Equal(ManagerScript.Tour.none, m.Touring);
        Assert.True(m.Owned);
        Assert.Empty(TestGame.Thrown);
    }

    // Job 8: the house's buy button opens the buy panel at the house's price; buying takes the price off the capital on the
    // server and in the game, and the save state (the server's too) says the house is owned.
    [Fact]
    public void BuyHouse()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        int capital = account.Capital;
        TestGame.Thrown.Clear();
        EnterHouse(3);
        GameUIScript.S.previewButton.GetUIComponent().GetComponent<Button>().Press();
        BuyHouseUIScript buy = GameUIScript.S.buyHouseUIScript;
        Assert.True(buy.isActiveAndEnabled);
        int price = int.Parse(buy.housePriceText.text, System.Globalization.NumberStyles.AllowThousands);
        Assert.InRange(price, 55800, 64200);
        buy.buyButton.Press();
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Owned));
        Assert.Equal(capital - price, account.Capital);
        Assert.Equal(capital - price, ManagerScript.S.CapitalCurrency);
        Assert.Equal(new Vector2(1, 3), ManagerScript.S.SaveState.HouseOwned);
        Assert.Equal(price, ManagerScript.S.SaveState.Investment);
        EngineHost.RunFor(2f);
        Assert.Equal(3, (int)account.UserData["saveState0"]["houseOwned"]["y"]);
        Assert.Empty(TestGame.Thrown);
    }

    // Job 9: the player confirms the kitchen's new paint, floor or cabinets (their first style): a worker takes the job at
    // the style's RCtoBC price (times the neighborhood's modifier), and its capital and elbow grease are charged in the game
    // and on the server.
    [Theory]
    [InlineData(0, RenovationManager.RenovationType.Wall, "SmallPaintBasic")]
    [InlineData(1, RenovationManager.RenovationType.Floor, "SmallTileBasic")]
    [InlineData(2, RenovationManager.RenovationType.Furniture, "MediumCabinetryBasic")]
    public void RenovateRoom(int tap, RenovationManager.RenovationType type, string style)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        TestGame.Thrown.Clear();
        GameSelectionUIScript selection = TestGame.PickInKitchen(new[] { TestGame.KitchenWall, TestGame.KitchenFloor, TestGame.KitchenCabinets }[tap]);
        int capital = ManagerScript.S.CapitalCurrency, sweat = ManagerScript.S.Sweat;
        selection.confirmRenoButton.Press();
        RenovationInProgress job = ManagerScript.S.Renovations[0];
        Assert.Equal((1, 3, (int)type), (job.Room, job.House, job.Type));
        Assert.Equal((int)(m.TableRCToBC[style].CapitalCurrency * m.TableNeighborhoodLevels[m.Neighborhoods[1].Level].Modifier), job.Cost);
        Assert.True(ManagerScript.S.Deadlines[0] > ManagerScript.S.CurrentTime);
        Assert.True(EngineHost.RunUntil(() => account.Capital < capital));
        Assert.Equal(ManagerScript.S.CapitalCurrency, account.Capital);
        Assert.Equal(capital - job.Cost, account.Capital);
        Assert.True(account.Sweat < sweat);
        Assert.Empty(TestGame.Thrown);
    }

    // Cabinets whose style comes in one material: the style's pick goes straight to its colours, whose confirm gives a worker
    // the job.
    [Fact]
    public void RenovateRoom_AStyleOfOneMaterialGoesStraightToItsColours()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        int skip = 0;
        m.GetMetaDataType("PropCabinet", out MetaDataType cabinets, 0, RenovationType.Size.Medium, ref skip);
        foreach (System.Collections.IList list in new System.Collections.IList[] { cabinets.requiredIDs, cabinets.materialTypes, cabinets.levels, cabinets.colorIDs, cabinets.materialIDs })
            list.RemoveAt(1);
        TestGame.Thrown.Clear();
        TestGame.PickInKitchen(TestGame.KitchenCabinets).confirmRenoButton.Press();
        Assert.Equal((1, (int)RenovationManager.RenovationType.Furniture), (m.Renovations[0].Room, m.Renovations[0].Type));
        Assert.Empty(TestGame.Thrown);
    }

    // A breakable wall (a skill the player has, in a house with a pitfall for it): tapping its marker offers the rooms it opens
    // into; the pick shows them, and once confirmed (the style panel's accept) and done, with no event, the worker is free
    // again (back in the kitchen, its problem areas, the walls with the open one and the cabinets, glow) and the kitchen and the
    // bedroom are the open kitchen and bedroom, the wall open, when the house loads (the kitchen's problem areas gone with the
    // kitchen); a long tap enters the open bedroom, whose paint a worker takes.
    [Fact]
    public void RenovateRoom_BreakableWallConvertsTheRooms()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.ForceProblemAreas = new List<string> { "CAR01", "PAM01" };
        m.UnlockedAbilities.Add("SPE03001");
        m.NextLevel.Add(0);
        TestGame.Thrown.Clear();
        TestGame.EnterOwnedHouse(3);
        m.SaveState.PitfallsSkillIDs = new List<string> { "SPE03" };   // none of the tables' events is the wall's
        TestGame.GotoRoom(2);
        GameManagerScript.S.Click(Camera.main.WorldToScreenPoint(GameManagerScript.S.Breakables[0].transform.position));
        EngineHost.Run(10);
        GameUIScript.S.gameSelectionUIScript.renoSelectionList.GetComponentInChildren<SelectionButtonScript>().ClickButton();
        Assert.StartsWith("wall_open", GameManagerScript.S.WallObjects[10].name);
        GameUIScript.S.confirmStyleUI.GetComponentInChildren<Button>().Press();
        int slot = m.Renovations.FindIndex(x => x.Type == 4);
        Assert.Equal(2, m.Renovations[slot].Room);
        Assert.True(EngineHost.RunUntil(() => m.Renovations[slot].Neighborhood == -1));
        TestGame.GotoRoom(1);
        Assert.True(EngineHost.RunUntil(() => !GameUIScript.S.GameSelectionUIActive()));
        EngineHost.Run(2);
        Assert.Empty(TestGame.Thrown);
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(2, 3) }, m.SaveState.ConvertedRoom);
        TestGame.EnterOwnedHouse(3);
        Assert.StartsWith("wall_open", GameManagerScript.S.WallObjects[10].name);
        Gesture(EasyTouch.EvtType.On_LongTap, new Vector3(3f, 0f, 2f));
        Gesture(EasyTouch.EvtType.On_LongTap, new Vector3(1.5f, 0f, 1.5f));
        Assert.Equal((GameUIScript.UIState.Room, 4), (GameUIScript.S.CurrentUIState, GameUIScript.S.CurrentRoom));
        GameManagerScript.S.Click(Camera.main.WorldToScreenPoint(new Vector3(4.5f, 1f, 3f)));
        EngineHost.Run(10);
        TestGame.PickToColour().confirmRenoButton.Press();
        Assert.Contains(m.Renovations, x => x.Room == 4 && x.Type == (int)RenovationManager.RenovationType.Wall);
        Assert.Empty(TestGame.Thrown);
    }

    // Both workers busy on other jobs: the confirmation shows the workers guide and nothing is charged or started.
    [Fact]
    public void RenovateRoom_WithNoFreeWorkerIsRefused()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        for (int i = 0; i < m.Renovations.Count; i++)
        {
            m.Renovations[i] = new RenovationInProgress(1, 3, 2, 3, -1, 0, false, 1, 100, 600, -1);
            m.Deadlines[i] = m.CurrentTime + 600000;
        }
        int capital = account.Capital;
        TestGame.PickInKitchen(TestGame.KitchenWall).confirmRenoButton.Press();
        EngineHost.RunFor(1f);
        Assert.True(ManagerUIScript.S.guideWarningPanel.activeInHierarchy);
        Assert.DoesNotContain(m.Renovations, x => x.Room == 1);
        Assert.Equal((capital, capital), (account.Capital, m.CapitalCurrency));
    }

    // Job 12: the house's problem area (the kitchen's paint, forced as the tutorial does) is counted when the house loads; the
    // HUD's button opens the checklist with its card, and the card takes the player to the kitchen's paint jobs.
    [Fact]
    public void Checklist_ProblemAreaCardGoesToItsRenovation()
    {
        TestGame.StartToOverworld();
        ManagerScript.S.ForceProblemAreas = new List<string> { "PAM01" };
        TestGame.Thrown.Clear();
        TestGame.EnterOwnedHouse(3);
        Assert.Equal(new[] { new Vector4(1, -1, 2, 0) }, GameManagerScript.S.CurrentProblemAreas);
        Assert.Equal(new[] { "PAM01" }, GameManagerScript.S.TotalProblemAreasTreeID);

        ManagerUIScript.S.checkListButtonButton.Press();
        ChecklistCardsMenuUIScript checklist = ManagerUIScript.S.checklistMenuUIScript;
        Assert.True(checklist.isActiveAndEnabled);
        ChecklistCardScript card = checklist.problemAreaContentPanel.GetComponentInChildren<ChecklistCardScript>();
        Assert.Equal("Kitchen", card.roomText.text);
        Assert.Equal("0/1", checklist.problemAreaContentPanel.transform.parent.parent.parent.Find("Background/Num").GetComponent<HFTextUIHelper>().text);
        card.gotoButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => GameUIScript.S.GameSelectionUIActive()));
        Assert.Equal((1, (int)CollectionToolUIScript.CollectionType.walls), (GameUIScript.S.CurrentRoom, GameUIScript.S.CurrentCollectionType));
        Assert.True(EngineHost.RunUntil(() => !checklist.gameObject.activeSelf));
        Assert.Empty(TestGame.Thrown);
    }

    // Job 12, the house value: the bar fills with the share of the house's jobs done (their elbow-grease price), full when all are.
    [Fact]
    public void HouseValue_IsTheShareOfTheJobsDone()
    {
        TestGame.StartToOverworld();
        TestGame.EnterOwnedHouse(3);
        ProgressBarUIScript bar = Object.FindObjectOfType<ProgressBarUIScript>();
        SaveState house = ManagerScript.S.SaveState;
        float bonus;
        Assert.Equal(0f, bar.AppraiseHouse(house, out bonus));
        house.Renovations.Find(x => x.Room == 1 && x.Type == 2).Renovated = true;
        float value = bar.AppraiseHouse(house, out bonus);
        Assert.InRange(value, 0.05f, 0.95f);
        bar.UpdateReturn();
        EngineHost.Run(15);
        Assert.Equal(value, bar.progressFill.fillAmount, 2);
        house.Renovations.ForEach(x => x.Renovated = true);
        Assert.Equal(1f, bar.AppraiseHouse(house, out bonus));
    }

    // A checklist card follows its job: in progress once a worker has it, to collect once it is done.
    [Fact]
    public void Checklist_CardFollowsItsRenovation()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.ForceProblemAreas = new List<string> { "PAM01" };
        TestGame.EnterOwnedHouse(3);
        m.RenovationManagerSetRenovation(1, CollectionToolUIScript.CollectionType.walls, -1, 1, 100, 10, 600, -1, -1, false, -1, false);
        ManagerUIScript.S.ToggleCheckList();
        ChecklistCardScript card = ManagerUIScript.S.checklistMenuUIScript.problemAreaContentPanel.GetComponentInChildren<ChecklistCardScript>();
        Assert.True(card.rushIcon.activeSelf && card.statusPanel.activeSelf);
        m.RenovationManagerRushRenovation(0, true);
        Assert.True(EngineHost.RunUntil(() => m.Deadlines[0] == 0));
        ManagerUIScript.S.SetupChecklist();
        Assert.Equal("Collect", card.statusText.text);
        Assert.True(card.completeVFX.activeSelf);
    }

    // A job sped up (House Rush's 2x) counts down twice as fast to its end, in its room's timer and on its card, which then
    // shows Collect.
    [Fact]
    public void Checklist_ASpedUpJobCountsDownToItsEnd()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.ForceProblemAreas = new List<string> { "PAM01" };
        TestGame.EnterOwnedHouse(3);
        m.RenovationManagerSetRenovation(1, CollectionToolUIScript.CollectionType.walls, -1, 1, 100, 10, 4, -1, -1, false, -1, false);
        (m.Renovations[0].Multiplier, m.EventIDs[0]) = (2, string.Empty);     // no fortune or pitfall on the way
        TestGame.GotoRoom(1);
        TimeHoverUIScript timer = GameManagerScript.S.HoveringTimers[0].GetComponent<TimeHoverUIScript>();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove && timer.gameObject.activeSelf));
        ManagerUIScript.S.ToggleCheckList();
        ChecklistCardScript card = ManagerUIScript.S.checklistMenuUIScript.problemAreaContentPanel.GetComponentInChildren<ChecklistCardScript>();
        EngineHost.RunFor(6f);
        Assert.Equal(("Collect", "0s"), (card.statusText.text, timer.progressTimer.text));
    }
}
