// Jobs 1-3: start the game, sign in and load the saved game, save progress (and the one-device lock).
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using WyrmTale;
using Xunit;

public class StartTests
{
    // Job 1: the splash screen gets the game text and the bundles from the server, and a returning player goes on to MainMenu.
    [Fact]
    public void StartGame_ReturningPlayerGetsTextAndBundlesThenMainMenu()
    {
        Game.Boot(TestGame.Fresh());
        PlayerPrefs.SetInt("TutorialDone", 1);
        Assert.True(EngineHost.RunUntil(() => Scene != string.Empty && Scene != "SplashScreen"));
        Assert.Equal("MainMenu", Scene);
        Assert.Equal("Elbow Grease", GameTextManager._instance.GetText("elbowGrease"));
        Assert.True(EngineHost.RunUntil(() => AssetBundleLoader.S.downloadsComplete));
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.setupComplete));
        Assert.Equal(new[] { "Waco, Texas", "Dallas, Texas" }, ManagerScript.S.CityNames);
    }

    // Job 1: with the server out of reach the splash shows its disconnect popup; once the server answers again, Try again
    // starts the game from the splash screen to the world map.
    [Fact]
    public void StartGame_TryAgainReachesTheWorldMapOnceTheServerAnswers()
    {
        Game.Boot(TestGame.Fresh());
        PlayerPrefs.SetInt("TutorialDone", 1);
        int port = Game.Server.Port;
        Game.Server.Stop();
        Assert.True(EngineHost.RunUntil(() => SplashScreenScript.Instance != null && SplashScreenScript.Instance.disconectPopup.activeSelf));
        Game.Server = GameServer.Start(port);
        SplashScreenScript.Instance.tryAgainButton.Press();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld));
    }

    // The first-run rule: the tutorial unless PlayerPrefs or the device's keychain show a player who has played before.
    [Theory]
    [InlineData("", "", "DedicatedTutorial", 1)]
    [InlineData("HouseFlipDevicePlayerId", "", "DedicatedTutorial", 1)]
    [InlineData("HouseFlipDevicePlayerId", "4F2A", "MainMenu", 1)]
    [InlineData("HouseFlipUniqueID", "", "MainMenu", 0)]
    public void StartGame_FirstRunGoesToTheTutorialUnlessTheKeychainKnowsThePlayer(string key, string data, string scene, int newServer)
    {
        Game.Boot(TestGame.Fresh());
        KeyChainBinding.SetKeyChainData(key, data);
        Assert.True(EngineHost.RunUntil(() => Scene != string.Empty && Scene != "SplashScreen"));
        Assert.Equal(scene, Scene);
        Assert.Equal(newServer, PlayerPrefs.GetInt("UseNewServer"));
    }

    // Job 2: the next launch signs in to this device's account and loads what the server holds, then the world map.
    [Fact]
    public void SignIn_LoadsTheSavedGameFromTheServer()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        Assert.Same(account, Game.Server.FindByDevice(SystemInfo.deviceUniqueIdentifier));
        account.Capital = 123456;
        account.Hearts = 77;
        account.UserData["profile"] = JsonNode.Parse(((JSON)new Profile { NumHousesFlipped = 7 }).serializedCompact);

        Game.Restart();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld));
        Assert.Equal(account.PlayerId, ManagerScript.S.PlayerPlayfabID);
        Assert.Equal(123456, ManagerScript.S.CapitalCurrency);
        Assert.Equal(77, ManagerScript.S.Blood);
        Assert.Equal(7, ManagerScript.S.NumHousesFlipped);
        Assert.Single(Game.Server.Accounts);
    }

    // A player id the server no longer knows (its account is gone): the device signs in as a new player and starts.
    [Fact]
    public void SignIn_WithAPlayerIdTheServerDoesNotKnowMakesANewPlayer()
    {
        Game.Boot(TestGame.Fresh());
        PlayerPrefs.SetInt("TutorialDone", 1);
        PlayerPrefs.SetString("PlayerID", "GONE");
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld));
        GameServer.Account account = Game.Server.FindByDevice(SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(account.PlayerId, PlayerPrefs.GetString("PlayerID"));
        Assert.Equal(account.Capital, ManagerScript.S.CapitalCurrency);
    }

    // Job 3: a save writes the player's data on the server.
    [Fact]
    public void SaveProgress_WritesTheUserDataOnTheServer()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        ManagerScript.S.NumHousesFlipped = 4;
        ManagerScript.S.UpdateUserData(false);
        Assert.True(EngineHost.RunUntil(() => HousesFlipped(account) == 4));
    }

    // The device lock: once the account is taken on another device, this one's save is refused and it stops saving.
    [Fact]
    public void SaveProgress_FromADeviceThatLostTheAccountIsRefused()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        string thisDevice = SystemInfo.deviceUniqueIdentifier;
        bool taken = false;
        SystemInfo.deviceUniqueIdentifier = "another-device";
        try
        {
            CloudStorageDataManager.HF_UpdateCurrentUDID(() => taken = true, (error) => { });
            Assert.True(EngineHost.RunUntil(() => taken));
        }
        finally { SystemInfo.deviceUniqueIdentifier = thisDevice; }

        string check = null;
        CloudStorageDataManager.HF_CheckCurrentUDID(() => check = "same device", (error) => check = error);
        ManagerScript.S.NumHousesFlipped = 9;
        ManagerScript.S.UpdateUserData(false);
        Assert.True(EngineHost.RunUntil(() => check != null && !ManagerScript.S.ServerOutOfDate));
        Assert.NotEqual("same device", check);
        Assert.NotEqual(9, HousesFlipped(account));
        Assert.Equal(0, PlayerPrefs.GetInt("CheckUserData", 1));
        Assert.True(ManagerUIScript.S.guideLostConnectionPanel.activeInHierarchy);
    }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    static int HousesFlipped(GameServer.Account account)
    {
        return account.UserData.TryGetValue("profile", out JsonNode profile) && profile?["numHousesFlipped"] != null ? (int)profile["numHousesFlipped"] : -1;
    }
}
