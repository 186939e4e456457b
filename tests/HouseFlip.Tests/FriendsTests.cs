// Jobs 24-25: the friends list, a friend's profile and house, consultations and donations.
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WyrmTale;
using Xunit;

public class FriendsTests : IDisposable
{
    public void Dispose()
    {
        FB.LogOut();
        FB.TestUser = null;
        FB.TestGraph = null;
    }

    // A friend's account: another device signed in (Token, then Login, as HFServerClient does), linked to a Facebook id.
    static GameServer.Account Friend(string facebookId)
    {
        using HttpClient http = new HttpClient();
        JsonNode Post(string call, JsonObject body) { return JsonNode.Parse(http.PostAsync(Game.Server.Url + "/" + call, new StringContent(body.ToJsonString())).Result.Content.ReadAsStringAsync().Result); }
        string session = (string)Post("Token", new JsonObject { ["udid"] = facebookId })["response"]["sessionToken"];
        GameServer.Account friend = Game.Server.Player((string)Post("Login", new JsonObject { ["udid"] = facebookId, ["sessionToken"] = session })["player"]["playerId"]);
        friend.FacebookId = facebookId;
        return friend;
    }

    static void Save(GameServer.Account account, string key, JSON value) { account.UserData[key] = JsonNode.Parse(value.serializedCompact); }

    // The player is signed in to Facebook, where the friend is a friend, and launches the game again: it loads the friends.
    static void RelaunchWithFacebookFriend(GameServer.Account player, GameServer.Account friend, string name)
    {
        player.FacebookId = "fb-player";
        Game.Server.SetFacebookFriends(player.FacebookId, friend.FacebookId);
        FB.TestUser = new AccessToken("fb-token", player.FacebookId);
        FB.TestGraph = (query, method, form) => query.StartsWith("/me/friends") ? "{\"data\":[{\"id\":\"" + friend.FacebookId + "\",\"name\":\"" + name + "\"}]}" : null;
        FB.LogInWithReadPermissions();
        PlayerPrefs.SetInt("IsConnectedToFacebook", 1);
        Game.Restart();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld && ManagerUIScript.S.IsFriendsLoaded && !ManagerScript.S.ServerOutOfDate));
    }

    // Job 24: the social button opens the friends list with the Facebook friend who plays; the friend's profile shows
    // the friend's stats, skills and house, and the house's visit button takes the player there.
    [Fact]
    public void FriendsList_ShowsAFriendsProfileAndVisitsTheFriendsHouse()
    {
        GameServer.Account player = TestGame.StartToOverworld();
        GameServer.Account friend = Friend("fb-fran");
        SaveState house = ManagerScript.S.HouseManagerSetupStartingHouseRenovations(1, 3);
        Save(friend, "Profile", new Profile { NumHousesFlipped = 3 });
        Save(friend, "SkillTree", new JSON { ["unlocked"] = new[] { "PAM01002", "SCL01001" }, ["next"] = new[] { 40, 20 } });
        Save(friend, "SaveState0", house);
        RelaunchWithFacebookFriend(player, friend, "Fran");
        ManagerScript ms = ManagerScript.S;
        Assert.Equal("Fran", ms.Friends[friend.PlayerId]);

        ManagerUIScript.S.ToggleSocial();
        FriendsListUIScript list = ManagerUIScript.S.friendsListUIScript;
        Assert.True(list.gameObject.activeInHierarchy);
        list.allFriendsPanelButton.Press();
        FriendButtonScript button = list.allFriendsListPanel.GetComponentsInChildren<FriendButtonScript>().Single();
        Assert.Equal(friend.PlayerId, button.PlayerID);

        list.ShowFriendProfile(button.PlayerID, "Fran", null);
        Assert.True(EngineHost.RunUntil(() => list.profilePanel.activeSelf));
        Assert.Equal("3", list.numHousesFlipped.GetComponent<HFTextUIHelper>().text);
        Assert.Single(list.renovationDisplayPanel.GetChild(0).GetComponentsInChildren<Image>(), i => i.name == "Icon");     // Paint
        Assert.Single(list.stagingDisplayPanel.GetChild(0).GetComponentsInChildren<Image>(), i => i.name == "Icon");        // Classic Staging
        list.ShowFriendProfile(button.PlayerID, "Fran", null);      // opened again: the skills show once
        EngineHost.RunFor(1f);
        Assert.Equal((1, 1), (list.renovationDisplayPanel.childCount, list.stagingDisplayPanel.childCount));
        HouseButtonScript visit = list.profilePanel.GetComponentsInChildren<HouseButtonScript>().Single();
        EngineHost.Step();
        visit.transform.GetChild(1).GetComponent<Button>().Press();
        WaitForHouse();
        Assert.True(ms.VisitingFriend);
        Assert.Equal((1, 3, house.Template), (ms.CurrentNeighborhoodID, ms.CurrentHouseID, ms.CurrentTemplate));
    }

    static void WaitForHouse()
    {
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "House" && GameManagerScript.S != null && GameManagerScript.S.doneLoading));
    }

    // The player's own house (bought), entered as the world map's house button does.
    static void EnterOwnHouse()
    {
        ManagerScript ms = ManagerScript.S;
        ms.SaveState = ms.HouseManagerSetupStartingHouseRenovations(1, 3);
        ms.Owned = true;
        ms.CurrentNeighborhoodID = 1;
        ms.CurrentHouseID = 3;
        ms.CurrentTemplate = ms.SaveState.Template;
        ms.ChangeScene("House");
        WaitForHouse();
        EngineHost.Run(5);
    }

    // The player, signed in to Facebook with a friend who plays, in the player's own house; returns the player's account.
    static GameServer.Account InOwnHouseWithAFriend()
    {
        GameServer.Account player = TestGame.StartToOverworld();
        RelaunchWithFacebookFriend(player, Friend("fb-fran"), "Fran");
        EnterOwnHouse();
        return player;
    }

    // Job 25: in the player's house, a request to friends about the kitchen's floor (the room's renovation button, the
    // consultation switch, the floor's tab and style, the confirm row's request) is saved for friends to read and the friends
    // list shows it under way; the house's list of requests withdraws it. A request's confirmation cancelled asks nothing.
    [Fact]
    public void Consultation_ARequestIsSavedShownAndWithdrawn()
    {
        GameServer.Account player = InOwnHouseWithAFriend();
        ManagerScript ms = ManagerScript.S;
        TestGame.GotoRoom(1);
        GameUIScript.S.Consultation(CollectionToolUIScript.CollectionType.floors);
        GameUIScript.S.confirmConsultationUI.transform.Find("Panel/Cancel").GetComponent<Button>().Press();
        Assert.False(GameUIScript.S.confirmConsultationUI.gameObject.activeSelf);
        GameUIScript.S.setRenovationButton.Press();
        GameSelectionUIScript selection = GameUIScript.S.gameSelectionUIScript;
        Assert.True(EngineHost.RunUntil(() => selection.GetComponentsInChildren<SelectionTabScript>().Length > 0 && !GameUIScript.S.GameSelectionAnimating()));
        selection.consultationButton.Press();
        selection.GetComponentsInChildren<SelectionTabScript>().Single(t => t.Selection == CollectionToolUIScript.CollectionType.floors).GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => selection.Level == GameSelectionUIScript.RenovationUILevel.Material && !GameUIScript.S.GameSelectionAnimating() && !GameUIScript.S.ChoosingTech));
        Assert.Empty(ms.Consultations);
        TestGame.PickToColour().confirmConsultationButton.Press();
        RenovationInProgress asked = Assert.Single(ms.Consultations);
        Assert.Equal((1, (int)CollectionToolUIScript.CollectionType.floors), (asked.Room, asked.Type));
        Assert.True(EngineHost.RunUntil(() => Saved(player).Consultations.Count == 1));

        ManagerUIScript.S.ToggleSocial();
        FriendsListUIScript list = ManagerUIScript.S.friendsListUIScript;
        Assert.False(list.canAskConsultationPanel.activeSelf);
        Assert.Equal("Your Request", list.currentConsultationPanel.transform.Find("Donator").GetComponent<HFTextUIHelper>().text);
        ManagerUIScript.S.ToggleSocial();
        Assert.False(list.gameObject.activeInHierarchy);

        Transform requests = ManagerUIScript.S.transform.Find("ReceiveConsultations");
        requests.gameObject.SetActive(true);
        requests.GetComponent<ReceiveConsultationListUIScript>().Setup();
        DonationButtonScript request = requests.GetComponentsInChildren<DonationButtonScript>().Single();
        EngineHost.Step();
        request.transform.GetChild(1).GetComponent<Button>().Press();
        Assert.Empty(ms.Consultations);
        Assert.True(EngineHost.RunUntil(() => Saved(player).Consultations.Count == 0));
    }

    // The player's request that a friend's pick turned into a job under way (as a saved game holds it): the friends list
    // shows it with its rush, whose hearts finish it (on the server too); then its finish button takes the player to its room,
    // where its timer shows.
    [Fact]
    public void Consultation_AJobUnderWayIsRushedThenFinishedInItsRoom()
    {
        GameServer.Account player = InOwnHouseWithAFriend();
        ManagerScript ms = ManagerScript.S;
        ms.ConsultedRenovation = new RenovationInProgress(1, 3, 1, (int)CollectionToolUIScript.CollectionType.floors, -1, 0, false, 1, 100, 600, -1);
        (ms.ConsultedTemplate, ms.ConsultedDeadline) = (ms.SaveState.Template, ms.CurrentTime + 600000);
        TestGame.GotoRoom(1);     // in its room, its timer opens the rush panel with its price
        TimeHoverUIScript timer = GameManagerScript.S.HoveringTimers.Last().GetComponent<TimeHoverUIScript>();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove && timer.gameObject.activeSelf));
        TestGame.Thrown.Clear();
        timer.collectButton.Press();
        EngineHost.Step();
        Assert.Equal(ms.AppraiseManagerGetRenoBlood(ms.ConsultedDeadline).ToString(), GameUIScript.S.renoRushUI.bloodCostText.text);
        Assert.Empty(TestGame.Thrown);
        GameUIScript.S.Cancel();
        int hearts = player.Hearts;
        ManagerUIScript.S.ToggleSocial();
        FriendsListUIScript list = ManagerUIScript.S.friendsListUIScript;
        EngineHost.Step();
        list.currentConsultationRushButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => player.Hearts < hearts && ms.ConsultedHadEvent == 2));
        Assert.Equal(player.Hearts, ms.Blood);
        EngineHost.Step();
        TestGame.Thrown.Clear();
        list.currentConsultationFinishButton.GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        Assert.Equal((1, GameUIScript.UIState.Room), (GameUIScript.S.CurrentRoom, GameUIScript.S.CurrentUIState));
        EngineHost.Run(5);
        Assert.Empty(TestGame.Thrown);     // its timer set up
    }

    // Donations: visiting a friend's house, the player opens the friend's request (its timer in the room) and gives it a pick
    // (the style down to its colour, the confirm row's donation) for its elbow grease (taken on the server); it goes into the
    // friend's request and is held in escrow, so one request gets one pick, and no more than MAX_CONSULTATIONS picks are held
    // at once. On the friend's device the friend's game has the pick, on its style's card in the room; declined, the
    // player gets the elbow grease back.
    [Theory]
    [InlineData(0, 1)]
    [InlineData(ManagerScript.MAX_CONSULTATIONS, 0)]
    public void Donation_APickGoesToTheFriendOnceAndNotPastTheLimit(int heldBefore, int given)
    {
        GameServer.Account player = TestGame.StartToOverworld();
        GameServer.Account friend = Friend("fb-fran");
        SaveState house = ManagerScript.S.HouseManagerSetupStartingHouseRenovations(1, 3);
        const int floors = (int)CollectionToolUIScript.CollectionType.floors, softCost = 50;
        Save(friend, "Profile", new Profile { Deadlines = { 0, 0 } });     // two contractors, both free
        Save(friend, "SaveState0", house);
        Save(friend, "Consultation", new ConsultationData
        {
            Consultations = { new RenovationInProgress(1, 3, 1, floors, -1, 0, false, 1, softCost, 0, -1) },
            Deadlines = { (ulong)Game.Server.Now() + 86400000 }, Templates = { house.Template }, Donations = { new ListJson() }
        });
        RelaunchWithFacebookFriend(player, friend, "Fran");
        ManagerScript ms = ManagerScript.S;
        for (int i = 0; i < heldBefore; i++) ms.Escrows.Add(new EscrowData { Consultation = new RenovationInProgress(1, i, 1, floors, -1, 100, false, 1, softCost, 0, -1) });
        ms.LoadFriendProfile(friend.PlayerId, true);
        Assert.True(EngineHost.RunUntil(() => ms.FriendProfileLoaded));
        ms.VisitFriendHome(0);
        WaitForHouse();
        int sweat = ms.Sweat;
        TestGame.GotoRoom(1);
        TimeHoverUIScript request = GameManagerScript.S.HoveringTimers[0].GetComponent<TimeHoverUIScript>();
        request.collectButton.Press();
        TestGame.PickToColour().confirmDonationButton.Press();
        EngineHost.RunFor(1f);
        TestGame.GotoRoom(1);
        Assert.Equal(given == 0, request.gameObject.activeInHierarchy);     // a request with a pick held has no more to take
        Assert.Equal(given, Saved(friend).Donations[0].List.Count);
        Assert.Equal((sweat - given * softCost, ms.Sweat), (ms.Sweat, player.Sweat));
        Assert.Equal(heldBefore + given, ms.Escrows.Count);
        Assert.Equal(given, ms.NumFriendsHelped);
        if (given == 0) return;

        FB.LogOut();
        TestGame.OnDevice(friend.DeviceId);
        ms = ManagerScript.S;
        Assert.Equal((0, player.PlayerId), (ms.Donations[0].List.Single(), ms.Donators[0].List.Single()));     // the first style
        EnterOwnHouse();
        TestGame.Thrown.Clear();
        TestGame.GotoRoom(1);
        GameManagerScript.S.Click(Camera.main.WorldToScreenPoint(TestGame.KitchenFloor));
        EngineHost.Run(10);
        SelectionButtonScript card = GameUIScript.S.gameSelectionUIScript.renoSelectionList.GetComponentInChildren<SelectionButtonScript>();
        Assert.True(card.friendAvatar.gameObject.activeSelf);     // the pick on its style's card, the friend's picture to come
        Assert.Empty(TestGame.Thrown);
        Transform picks = ManagerUIScript.S.transform.Find("ReceiveDonations");
        picks.gameObject.SetActive(true);
        picks.GetComponent<ReceiveDonationListUIScript>().Setup(0);
        ConsultDonateButtonScript pick = picks.GetComponentsInChildren<ConsultDonateButtonScript>().Single();
        EngineHost.Step();
        pick.transform.GetChild(3).GetComponent<Button>().Press();
        Assert.Empty(ms.Donations[0].List);
        Assert.True(EngineHost.RunUntil(() => player.Sweat == sweat));
        Assert.Empty(Saved(friend).Donations[0].List);
    }

    static ConsultationData Saved(GameServer.Account account)
    {
        return (ConsultationData)(account.UserData.TryGetValue("Consultation", out JsonNode data) ? data.ToJsonString() : string.Empty);
    }
}
