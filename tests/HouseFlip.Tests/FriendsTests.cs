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
        list.ShowAllFriendsList();
        FriendButtonScript button = list.allFriendsListPanel.GetComponentsInChildren<FriendButtonScript>().Single();
        Assert.Equal(friend.PlayerId, button.PlayerID);

        list.ShowFriendProfile(button.PlayerID, "Fran", null);
        Assert.True(EngineHost.RunUntil(() => list.profilePanel.activeSelf));
        Assert.Equal("3", list.numHousesFlipped.GetComponent<HFTextUIHelper>().text);
        Assert.Single(list.renovationDisplayPanel.GetChild(0).GetComponentsInChildren<Image>(), i => i.name == "Icon");     // Paint
        Assert.Single(list.stagingDisplayPanel.GetChild(0).GetComponentsInChildren<Image>(), i => i.name == "Icon");        // Classic Staging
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

    // Job 25: in the player's house, a request to friends about a room's floor is confirmed: it is saved for friends to
    // read and the friends list shows it under way; the house's list of requests withdraws it.
    [Fact]
    public void Consultation_ARequestIsSavedShownAndWithdrawn()
    {
        GameServer.Account player = TestGame.StartToOverworld(), friend = Friend("fb-fran");
        RelaunchWithFacebookFriend(player, friend, "Fran");
        ManagerScript ms = ManagerScript.S;
        EnterOwnHouse();
        GameUIScript.S.CurrentRoom = 1;
        GameUIScript.S.Consultation(CollectionToolUIScript.CollectionType.floors);
        GameUIScript.S.confirmConsultationUI.Accept();
        Assert.Single(ms.Consultations);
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

    // Donations: visiting a friend's house, the player gives the friend's request a pick for its elbow grease (taken on the
    // server); it goes into the friend's request and is held in escrow, so one request gets one pick, and no more than
    // MAX_CONSULTATIONS picks are held at once. On the friend's device the friend's game has the pick; declined, the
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
        for (int tries = 0; tries < 2; tries++)
        {
            GameUIScript.S.CurrentRoom = 1;
            GameUIScript.S.ShowRenovationResult(CollectionToolUIScript.CollectionType.floors, 100, 0, softCost, softCost, 0, false, "Tile", null, ConfirmConsultationUIScript.ConfirmState.donation);
            GameUIScript.S.confirmConsultationUI.Accept();
            EngineHost.RunFor(1f);
        }
        Assert.Equal(given, Saved(friend).Donations[0].List.Count);
        Assert.Equal((sweat - given * softCost, ms.Sweat), (ms.Sweat, player.Sweat));
        Assert.Equal(heldBefore + given, ms.Escrows.Count);
        Assert.Equal(given, ms.NumFriendsHelped);
        if (given == 0) return;

        FB.LogOut();
        TestGame.OnDevice(friend.DeviceId);
        ms = ManagerScript.S;
        Assert.Equal((100, player.PlayerId), (ms.Donations[0].List.Single(), ms.Donators[0].List.Single()));
        EnterOwnHouse();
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
