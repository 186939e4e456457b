// Jobs 4, 26-29: connect or disconnect Facebook, post to Facebook, the music, sound and notification switches, the
// language, and rating the app, help and the terms.
using System.Linq;
using Facebook.Unity;
using Helpshift;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : System.IDisposable
{
    // Facebook's stand-in keeps its user between games: each test leaves it signed out, with no user.
    public void Dispose()
    {
        FB.LogOut();
        FB.TestUser = null;
        FB.TestGraph = null;
    }

    // Facebook as the test's user sees it: no friends; what the game posts is kept.
    static readonly System.Collections.Generic.List<string> Posts = new System.Collections.Generic.List<string>();
    static void SignInToFacebookAs(string userId)
    {
        Posts.Clear();
        FB.TestUser = new AccessToken("token-" + userId, userId);
        FB.TestGraph = (query, method, form) =>
        {
            if (method != HttpMethod.POST) return query.StartsWith("/me/friends") ? "{\"data\":[]}" : "{}";
            Posts.Add(query + (form != null && form.TryGetValue("message", out string m) ? " " + m : ""));
            return "{\"id\":\"1\"}";
        };
    }

    // The game started over (a new manager) and is back on the world map with its calls answered.
    static bool StartedOver(ManagerScript before)
    {
        return ManagerScript.S != before && ManagerScript.S != null && Game.InOverworld && !ManagerScript.S.ServerOutOfDate;
    }

    // The player opens the options menu on its settings tab.
    static OptionMenuUIScript OpenSettings()
    {
        ManagerUIScript.S.socialButton.transform.Find("Frame/Content").GetComponent<Button>().Press();
        OptionMenuUIScript menu = ManagerUIScript.S.optionsMenuUIScript;
        Assert.True(menu.gameObject.activeInHierarchy);
        menu.settingsButton.Press();
        EngineHost.Run(2);
        return menu;
    }

    static GameObject Settings(string path) { return ManagerUIScript.S.optionsMenuUIScript.transform.Find("Settings/" + path).gameObject; }

    // Job 27: the switches mute the music and the sound effects (the video player's sound with them) and keep the choice
    // in PlayerPrefs music and sfx; the notifications switch lets the game schedule reminders.
    [Fact]
    public void Switches_MuteMusicAndSoundAndAllowReminders()
    {
        TestGame.StartToOverworld();
        OptionMenuUIScript menu = OpenSettings();
        Assert.False(AudioManager.S.MusicMuted);

        EventSystem.Click(Settings("MusicToggle"));
        Assert.True(AudioManager.S.MusicMuted);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Settings("Music").GetComponent<Button>().Press();
        Assert.False(AudioManager.S.MusicMuted);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(menu.musicOnState.activeSelf && !menu.musicOffState.activeSelf);

        EventSystem.Click(Settings("SFXToggle"));
        Assert.True(AudioManager.S.SFXMuted);
        Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
        Settings("SFX").GetComponent<Button>().Press();
        Assert.False(AudioManager.S.SFXMuted || VideoPlayback.Instance.audioSource.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));

        NotificationScript.S.ScheduleNotification("NewOffer", "An offer", 60000);
        Assert.Empty(NotificationScript.S.Schedule);
        EventSystem.Click(Settings("NotificationsToggle"));
        Assert.True(NotificationScript.S.PermissionsGranted);
        NotificationScript.S.ScheduleNotification("NewOffer", "An offer", 60000);
        Assert.Single(NotificationScript.S.Schedule);
    }

    // Job 28: the player picks French in the language popup; OK keeps the choice (PlayerPrefs SelectedLanguage) and the
    // game starts over with its text fetched in French, cancel leaves the language as it was.
    [Theory]
    [InlineData(true, "french", "Huile de coude")]
    [InlineData(false, "", "Elbow Grease")]
    public void Language_FrenchTextAfterTheGameStartsOver(bool ok, string kept, string text)
    {
        TestGame.StartToOverworld();
        OptionMenuUIScript menu = OpenSettings();
        Settings("Language").GetComponent<Button>().Press();
        Assert.True(menu.languageFanfare.activeSelf);
        Assert.True(EngineHost.RunUntil(() => menu.languageSelectionUI.languageButtons.Count == 2));
        menu.languageSelectionUI.languageButtons.Single(b => b.language == "French").languageButton.Press();
        menu.languageFanfare.transform.Find(ok ? "OK" : "Cancel").GetComponent<Button>().Press();
        Assert.Equal(kept, PlayerPrefs.GetString("SelectedLanguage"));
        EngineHost.Run(5);
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld && GameTextManager._instance.TextLoaded && !ManagerScript.S.ServerOutOfDate));
        Assert.Equal(text, GameTextManager._instance.GetText("elbowGrease"));
    }

    // Job 4: the options' Facebook button, with the player not signed in to Facebook, asks to; once signed in the server
    // links the player's account to the Facebook user and the game starts over connected. The button then logs out of
    // Facebook, forgets the player id (PlayerPrefs PlayerID) and starts over; the device signs in to the same account.
    [Fact]
    public void Facebook_ConnectLinksTheAccountThenDisconnect()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        SignInToFacebookAs("fb-user-1");
        OpenSettings().facebookLink.Press();
        Assert.True(EngineHost.RunUntil(() => ManagerUIScript.S.guideLoginFacebookPanel.activeInHierarchy));
        ManagerScript before = ManagerScript.S;
        ManagerUIScript.S.guidePanelFacebookLoginButton.Press();
        Assert.True(EngineHost.RunUntil(() => StartedOver(before)));
        Assert.Equal("fb-user-1", account.FacebookId);
        Assert.Equal(account.PlayerId, ManagerScript.S.PlayerPlayfabID);
        Assert.Equal(1, PlayerPrefs.GetInt("IsConnectedToFacebook"));

        before = ManagerScript.S;
        OpenSettings().facebookLink.Press();
        Assert.False(FB.IsLoggedIn);
        Assert.Equal(0, PlayerPrefs.GetInt("IsConnectedToFacebook"));
        Assert.True(EngineHost.RunUntil(() => StartedOver(before)));
        Assert.Equal(account.PlayerId, ManagerScript.S.PlayerPlayfabID);
        Assert.Single(Game.Server.Accounts);
    }

    // Job 26: a post asks Facebook for the publish permission the player's sign-in lacks, then goes to the player's feed;
    // not signed in to Facebook, nothing is posted.
    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void PostToFacebook_GetsThePublishPermissionThenPostsToTheFeed(bool signedIn, int posts)
    {
        TestGame.StartToOverworld();
        SignInToFacebookAs("fb-user-2");
        if (signedIn) CloudStorageDataManager.LoginFacebookOnly(new System.Collections.Generic.List<string> { "user_friends" }, true, p => { }, e => { });
        ManagerUIScript.S.PostMessageToFacebook();
        EngineHost.Run(5);
        Assert.Equal(posts, Posts.Count(p => p.StartsWith("/me/feed ")));
        Assert.Equal(signedIn, FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"));
    }

    // Job 29: the rating prompt, answered "I like it": rating now opens the store page and it never asks again, "later"
    // asks again next time, "never" does not.
    [Theory]
    [InlineData("RateNow", -1, true, false)]
    [InlineData("Later", 0, false, true)]
    [InlineData("Never", -1, false, false)]
    public void RateTheApp_TheAnswerDecidesWhetherItAsksAgain(string answer, int rate, bool storeOpened, bool asksAgain)
    {
        TestGame.StartToOverworld();
        Application.OpenedURLs.Clear();
        AppRatingUIScript rating = AppRatingUIScript.S;
        rating.ShowPrompt();
        Assert.True(rating.rateUsPanel.activeSelf);
        rating.promptPanel.transform.Find("Yes").GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => rating.positivePanel.activeSelf));
        rating.positivePanel.transform.Find(answer).GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => !rating.rateUsPanel.activeSelf));
        Assert.Equal(rate, PlayerPrefs.GetInt("rate"));
        Assert.Equal(storeOpened, Application.OpenedURLs.Contains("market://details?id=com.example.houseflip"));
        rating.ShowPrompt();
        Assert.Equal(asksAgain, rating.rateUsPanel.activeSelf);
    }

    // Job 29: "not happy" leads to a Helpshift conversation as the player; the options open the FAQ (with the player's
    // currencies as metadata), the terms, the privacy policy and the help page.
    [Fact]
    public void HelpAndTerms_OpenSupportAndTheStudioPages()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        HelpshiftSdk.Recorded.Clear();
        Application.OpenedURLs.Clear();
        AppRatingUIScript rating = AppRatingUIScript.S;
        rating.ShowPrompt();
        rating.promptPanel.transform.Find("No").GetComponent<Button>().Press();
        Assert.True(EngineHost.RunUntil(() => rating.negativePanel.activeSelf));
        rating.negativePanel.transform.Find("Help").GetComponent<Button>().Press();
        Assert.Equal("login(" + account.PlayerId + ", , )", HelpshiftSdk.Recorded[0]);
        Assert.StartsWith("showConversation(", HelpshiftSdk.Recorded.Last());

        OpenSettings();
        foreach (string link in new[] { "FAQ", "Terms", "Privacy", "Help" }) Settings(link).GetComponent<Button>().Press();
        Assert.Contains(HelpshiftSdk.Recorded, r => r.StartsWith("updateMetaData(Capital=" + account.Capital + ", Elbow Grease=" + account.Sweat + ", Hearts=" + account.Hearts));
        Assert.StartsWith("showFAQs(", HelpshiftSdk.Recorded.Last());
        Assert.Equal(new[] { "http://www.studio-site.example/#/terms", "http://www.studio-site.example/#/privacy", "https://www.facebook.com/examplestudiopage?_rdr" }, Application.OpenedURLs);
    }
}
