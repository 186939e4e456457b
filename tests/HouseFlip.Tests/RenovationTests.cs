// Jobs 10 and 11: follow a renovation (its timer, the mid-renovation event, rush with hearts or an ad, collect, cancel) and
// stage a room.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RenovationTests
{
    // Runs the game's clock on (a second a frame).
    static void Wait(float seconds)
    {
        float frame = EngineHost.DeltaTime;
        EngineHost.DeltaTime = 1f;
        EngineHost.RunFor(seconds);
        EngineHost.DeltaTime = frame;
    }

    static TimeHoverUIScript Timer(int slot) { return GameManagerScript.S.HoveringTimers[slot].GetComponent<TimeHoverUIScript>(); }

    static string Skill(string tree) { return ManagerScript.S.UnlockedAbilities.Find(x => x.StartsWith(tree)); }    // "PAM01002": tree and level

    // Job 10: the kitchen's new floor (in a house with a pitfall for floors) shows its timer; halfway the pitfall turns up, the
    // timer's tap shows it and going on pays its penalty and closes the panel; the next tap opens the rush panel, whose hearts
    // finish the job (the house has its floor). Back in the kitchen later, collecting (the floor's style, the confirm row's
    // collect) frees the worker and its exp levels the floor skill up. The cabinets next, in the same visit (on the collected
    // job's timer): halfway their pitfall's tap shows it; cancelled, the job frees its worker and gives its capital back. Each
    // charge is the server's too.
    [Fact]
    public void FollowRenovation_EventRushCollectCancel()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        TestGame.Thrown.Clear();
        GameSelectionUIScript selection = TestGame.PickInKitchen(TestGame.KitchenFloor);
        (m.SaveState.PitfallsSkillIDs, m.SaveState.FortunesSkillIDs) = (new List<string> { "TIL01" }, new List<string>());
        Assert.True(EngineHost.RunUntil(() => !GameUIScript.S.GameSelectionAnimating()));
        selection.confirmRenoButton.Press();
        selection.exitButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !GameUIScript.S.selectionUI.activeSelf));
        TimeHoverUIScript timer = Timer(0);
        Assert.True(timer.gameObject.activeInHierarchy);
        Assert.StartsWith("9m ", timer.progressTimer.text);     // of the 10 minutes the floor takes

        Wait(m.RenovationTime[0] / 2000f + 1);
        Assert.Equal("Event!", timer.progressTimer.text);
        int capital = account.Capital;
        timer.collectButton.Press();
        ConfirmRenovationUIScript pitfall = GameUIScript.S.confirmRenovationUI;
        Assert.True(EngineHost.RunUntil(() => pitfall.continuePitfallButton.gameObject.activeInHierarchy));
        pitfall.continuePitfallButton.Press();
        Assert.Equal(2ul, m.HadEvents[0]);
        Assert.True(EngineHost.RunUntil(() => !m.InMenu && !pitfall.gameObject.activeSelf));     // taps in the house count again
        Assert.True(m.SaveState.Investment > 0);
        Assert.True(EngineHost.RunUntil(() => account.Capital == capital - m.SaveState.Investment));
        Assert.Equal(account.Capital, m.CapitalCurrency);

        int hearts = account.Hearts;
        timer.collectButton.Press();
        GameUIScript.S.renoRushUI.bloodButton.Press();
        Assert.True(EngineHost.RunUntil(() => m.Deadlines[0] == 0 && account.Hearts < hearts));
        Assert.Equal(account.Hearts, m.Blood);
        Assert.True(m.SaveState.Renovations.Find(x => x.Room == 1 && x.Type == 3).Renovated);

        string skill = Skill("TIL01");
        TestGame.PickInKitchen(TestGame.KitchenFloor).confirmCollectButton.Press();
        Assert.True(EngineHost.RunUntil(() => m.Renovations[0].Neighborhood == -1 && !GameUIScript.S.selectionUI.activeSelf));
        Assert.Equal(0, m.ExpEscrow[0]);
        Assert.True(string.CompareOrdinal(Skill("TIL01"), skill) > 0);
        Assert.True(EngineHost.RunUntil(() => account.UserData["skillTree"].ToJsonString().Contains(Skill("TIL01"))));

        capital = account.Capital;
        GameManagerScript.S.Click(Camera.main.WorldToScreenPoint(TestGame.KitchenCabinets));
        EngineHost.Run(10);
        selection = TestGame.PickToColour();
        m.SaveState.PitfallsSkillIDs = new List<string> { "CAR01" };
        selection.confirmRenoButton.Press();
        Assert.Equal((1, (int)RenovationManager.RenovationType.Furniture, "CAR01"), (m.Renovations[0].Room, m.Renovations[0].Type, m.Renovations[0].Tree));
        selection.exitButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => account.Capital == capital - m.Renovations[0].Cost && !GameUIScript.S.selectionUI.activeSelf));
        Wait(m.RenovationTime[0] / 2000f + 1);
        Timer(0).collectButton.Press();
        Assert.True(EngineHost.RunUntil(() => GameUIScript.S.confirmRenovationUI.continuePitfallButton.gameObject.activeInHierarchy));
        m.RenovationManagerCancelRenovation(0);
        Assert.Equal(-1, m.Renovations[0].Neighborhood);
        Assert.True(EngineHost.RunUntil(() => account.Capital == capital));
        Assert.Equal(capital, m.CapitalCurrency);
        Assert.Empty(TestGame.Thrown);
    }

    // A fortune (in a house with one for paint) turns up halfway through the kitchen's paint: its pick offers the next level's
    // styles (the job's own is locked); the one picked takes the job's place for the time left and is the kitchen's paint once done.
    [Fact]
    public void FollowRenovation_FortuneOffersTheNextLevel()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        TestGame.Thrown.Clear();
        GameSelectionUIScript selection = TestGame.PickInKitchen(TestGame.KitchenWall);
        (m.SaveState.PitfallsSkillIDs, m.SaveState.FortunesSkillIDs) = (new List<string>(), new List<string> { "PAM01" });
        selection.confirmRenoButton.Press();
        selection.exitButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !GameUIScript.S.selectionUI.activeSelf));
        Wait(m.RenovationTime[0] / 2000f + 1);
        Timer(0).collectButton.Press();
        ConfirmRenovationUIScript fortune = GameUIScript.S.confirmRenovationUI;
        Assert.True(EngineHost.RunUntil(() => fortune.continueFortuneButtons.gameObject.activeInHierarchy));
        fortune.continueFortuneButtons.Press();
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Material && !GameUIScript.S.GameSelectionAnimating()));
        SelectionButtonScript[] styles = selection.renoSelectionList.GetComponentsInChildren<SelectionButtonScript>();
        Assert.Equal((false, true), (styles[0].GetComponent<Button>().interactable, styles[1].GetComponent<Button>().interactable));
        styles[1].ClickButton();
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Color && selection.confirmRenoButton.interactable));
        selection.confirmRenoButton.Press();
        Assert.Equal(1, m.Renovations[0].Collection / 100);
        Wait(m.RenovationTime[0] / 1000f + 1);
        Renovation paint = m.SaveState.Renovations.Find(x => x.Room == 1 && x.Type == 2);
        Assert.Equal((true, m.Renovations[0].Collection), (paint.Renovated, paint.Collection));
        Assert.Empty(TestGame.Thrown);
    }

    // A broken wall's job shows its timer in its room as any job does, and the timers after it show too. Halfway (in a house
    // with a pitfall for it, the pitfall table having one for its skill) its timer's tap shows the pitfall, and going on
    // closes it.
    [Fact]
    public void FollowRenovation_ABrokenWallsJobShowsItsTimer()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        TestGame.EnterOwnedHouse(3);
        TestGame.Thrown.Clear();
        (m.SaveState.PitfallsSkillIDs, m.TablePitfall["P_SPE03"]) = (new List<string> { "SPE03" }, m.TablePitfall["P_PAM01"]);
        m.RenovationManagerSetRenovation(2, CollectionToolUIScript.CollectionType.breakable, -1, 0, 100, 10, 600, -1, -1, false, -1, false);
        m.RenovationManagerSetRenovation(2, CollectionToolUIScript.CollectionType.walls, -1, 1, 100, 10, 600, -1, -1, false, -1, false);
        m.EventIDs[1] = string.Empty;
        TestGame.GotoRoom(2);
        Assert.True(Timer(0).gameObject.activeInHierarchy && Timer(1).gameObject.activeInHierarchy);

        Wait(m.RenovationTime[0] / 2000f + 1);
        Timer(0).collectButton.Press();
        ConfirmRenovationUIScript pitfall = GameUIScript.S.confirmRenovationUI;
        Assert.True(EngineHost.RunUntil(() => pitfall.continuePitfallButton.gameObject.activeInHierarchy));
        pitfall.continuePitfallButton.Press();
        Assert.Equal(2ul, m.HadEvents[0]);
        Assert.True(EngineHost.RunUntil(() => !pitfall.gameObject.activeSelf));
        Assert.Empty(TestGame.Thrown);
    }

    // A finished job's new paint glows in (white) on its room's walls only: the bedroom's side of the walls it shares stays
    // dark. (The house's problem area, its cabinets, glows red.)
    [Fact]
    public void FollowRenovation_TheFinishedPaintGlowsOnItsRoomsWallsOnly()
    {
        TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        m.ForceProblemAreas = new List<string> { "CAR01" };
        TestGame.EnterOwnedHouse(3);
        m.RenovationManagerSetRenovation(1, CollectionToolUIScript.CollectionType.walls, -1, 1, 100, 10, 4, -1, -1, false, -1, false);
        m.EventIDs[0] = string.Empty;
        TestGame.GotoRoom(1);
        float Glow(int room) => GameManagerScript.S.WallObjects.Select(x => x.GetComponent<Wall>())
            .SelectMany(w => w.Wallpaper.Where((paper, i) => w.ConnectedRooms[i] == room)).Select(x => x.material.GetColor("_RimColor")).Max(c => c.g == 1f ? c.a : 0f);
        float bedroom = 0f;
        Assert.True(EngineHost.RunUntil(() => { bedroom = Mathf.Max(bedroom, Glow(2)); return Glow(1) == 1f; }));
        Assert.Equal(0f, bedroom);
    }

    // The kitchen's paint under way for an hour; in the kitchen, its timer's tap opens the rush panel.
    static RenovationRushUIScript RushPanel()
    {
        TestGame.EnterOwnedHouse(3);
        ManagerScript.S.RenovationManagerSetRenovation(1, CollectionToolUIScript.CollectionType.walls, -1, 1, 100, 10, 3600, -1, -1, false, -1, false);
        TestGame.GotoRoom(1);
        Timer(0).collectButton.Press();
        EngineHost.Run(2);
        return GameUIScript.S.renoRushUI;
    }

    // Rushing with too few hearts (the game's, or the server's) opens the hearts guide or is rolled back: the job goes on, no
    // heart is spent.
    [Theory]
    [InlineData(0, 50)]
    [InlineData(50, 0)]
    public void RushWithHearts_TooFewIsRefused(int hearts, int serverHearts)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        RenovationRushUIScript rush = RushPanel();
        ulong deadline = m.Deadlines[0];
        (m.Blood, account.Hearts) = (hearts, serverHearts);
        rush.bloodButton.Press();
        EngineHost.RunFor(1f);
        Assert.Equal(hearts == 0, ManagerUIScript.S.guideWarningPanel.activeInHierarchy);
        Assert.Equal(deadline, m.Deadlines[0]);
        Assert.Equal((hearts, serverHearts), (m.Blood, account.Hearts));
    }

    // Job 10, rush with an ad: a watched ad (AdColony fills) takes the city's ad time (title data AdRushRenovation, Waco's)
    // off the job, as the server grants; with no ad to be had (no network fills) the player is told so and the job goes on.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RushWithAnAd_TakesTheCitysTimeOffWhenAnAdFills(bool fill)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        RenovationRushUIScript rush = RushPanel();
        ulong deadline = m.Deadlines[0];
        ulong adTime = (ulong)Mathf.RoundToInt(float.Parse(Game.Server.TitleData["AdRushRenovation"]["1"].ToString()) * m.TableProgression[m.HouseLvl].RenovationHandicap);
        AdColony.Ads.TestFill = fill;
        try
        {
            rush.videoButton.Press();
            EngineHost.RunFor(2f);
        }
        finally { AdColony.Ads.TestFill = false; }
        Assert.Equal(fill ? deadline - adTime : deadline, m.Deadlines[0]);
        Assert.Equal(fill, account.Claimed.Contains("adRush:0:0"));
        Assert.Equal(!fill, ManagerUIScript.S.guideErrorPanel.activeInHierarchy);
    }

    // Job 11: in the bedroom the player opens staging (the room's staging button): only the bed's staging skill is offered (not the room's paint or floor).
    // Its first style and colour confirmed, a worker stages the bed for staging's elbow grease (half construction's) and the
    // style's capital, charged in the game and on the server, with a staging notice; once done, the house's bed is staged.
    [Fact]
    public void StageRoom()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript m = ManagerScript.S;
        PlayerPrefs.SetInt("notifications", 1);     // the player allowed notices
        TestGame.Thrown.Clear();
        TestGame.EnterOwnedHouse(3);
        TestGame.GotoRoom(2);
        GameUIScript.S.setStagingButton.Press();
        GameSelectionUIScript selection = GameUIScript.S.gameSelectionUIScript;
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Tech));
        EngineHost.Run(2);
        SelectionTabScript tab = Assert.Single(selection.GetComponentsInChildren<SelectionTabScript>());
        Assert.Contains("Classic Staging", tab.techName.text);
        tab.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Material && !GameUIScript.S.ChoosingTech));
        selection.renoSelectionList.GetComponentInChildren<SelectionButtonScript>().ClickButton();
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Color && selection.confirmRenoButton.interactable));
        (int capital, int sweat) = (account.Capital, account.Sweat);
        selection.confirmRenoButton.Press();

        RenovationInProgress job = m.Renovations[0];
        Assert.Equal((2, (int)RenovationManager.RenovationType.Furniture, 0, "SCL01"), (job.Room, job.Type, job.Set, job.Tree));
        RenovationType.Size bedroom = m.HouseManagerGetRoomSize(GameManagerScript.S.CurrentTemplate.RoomTypes[1].RoomName);
        m.AppraiseManagerGetRenoSoftPrice(bedroom, "SCL01001", out int staging, out int _, true);
        Assert.True(EngineHost.RunUntil(() => account.Sweat == sweat - staging));
        Assert.Equal((capital - job.Cost, account.Sweat), (account.Capital, m.Sweat));
        Assert.Contains(NotificationScript.S.Schedule, n => n.id == "StagingDone0");
        m.RenovationManagerRushRenovation(0, true);
        Assert.True(EngineHost.RunUntil(() => m.Deadlines[0] == 0));
        Renovation bed = m.SaveState.Renovations.Find(x => x.Room == 2 && x.Type == job.Type && x.Set == 0);
        Assert.Equal((true, job.Collection), (bed.Renovated, bed.Collection));
        Assert.Empty(TestGame.Thrown);
    }
}
