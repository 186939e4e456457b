// Jobs 21-23, 31 and 37 through the HUD: the missions menu, the achievements list, the skill tree (and the tech tree
// tool), the story dialogue, the operator's debug panel.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using WyrmTale;
using Xunit;

public class ProgressTests
{
    const ulong Day = 86400000;

    // The player's saved data on the server as the game wrote it, then the game launched again to load it.
    static void Relaunch(GameServer.Account player, string key, JSON value)
    {
        player.UserData[key] = JsonNode.Parse(value.serializedCompact);
        Relaunch();
    }

    static void Relaunch()
    {
        Game.Restart();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld && !ManagerScript.S.ServerOutOfDate));
    }

    static MissionTabScript Tab(string description)
    {
        return ManagerUIScript.S.missionMenuUIScript.MissionTabs.Select(t => t.GetComponent<MissionTabScript>()).FirstOrDefault(t => t.description.text == description);
    }

    // Job 21: the missions menu lists finished missions (a skill mission, held with its "U" suffix, and a capital one) and
    // a done daily mission with claim buttons; each claim is paid by the server, then the missions leave the list and the
    // daily mission shows done, and so they stay when the game is launched again.
    [Fact]
    public void Missions_TheMenuClaimsFinishedMissionsAndADailyOneForGood()
    {
        GameServer.Account player = TestGame.StartToOverworld();
        MissionProgress saved = new MissionProgress { TierUnlocked = 2, Unclaimed = { "SK0PAM01U", "CAPI0000" }, FinishedLinearTypes = { "SK0PAM01", "CAPI0000" } };
        saved.DailyMission.DailyDeadline = (ulong)Game.Server.Now() + Day;
        saved.DailyMission.DailyMissionProgress.Add(new DailyMissionProgress { ID = "RTHPAM01", Target = 2, Progress = 2, Unclaimed = true });
        Relaunch(player, "MissionProgress", saved);
        ManagerScript ms = ManagerScript.S;
        ManagerUIScript hud = ManagerUIScript.S;
        Assert.True(hud.missionMenuUIScript.notificationIcon.activeSelf);

        hud.ToggleMissionList();
        Assert.True(hud.missionMenuUIScript.gameObject.activeInHierarchy);
        Assert.False(hud.missionMenuUIScript.notificationIcon.activeSelf);
        int sweat = player.Sweat, hearts = player.Hearts;
        Tab("Paint Pro").claimButton.Press();
        Assert.True(EngineHost.RunUntil(() => Tab("Paint Pro") == null));
        Tab("Six Figures").claimButton.Press();
        Assert.True(EngineHost.RunUntil(() => Tab("Six Figures") == null));
        Assert.Equal((hearts + 5 + 5, sweat + 200), (player.Hearts, player.Sweat));
        Assert.Equal((player.Hearts, player.Sweat), (ms.Blood, ms.Sweat));

        MissionTabScript daily = Tab("Painter");
        Assert.Equal("2/2", daily.progress.text);
        daily.claimButton.Press();
        Assert.True(EngineHost.RunUntil(() => !Tab("Painter").claimButton.gameObject.activeSelf));
        Assert.Equal(hearts + 12, player.Hearts);
        Assert.Equal(player.Hearts, ms.Blood);
        Assert.True(ms.Mission.DailyMission.DailyMissionProgress[0].Completed);

        Relaunch();
        ManagerUIScript.S.ToggleMissionList();
        Assert.Empty(ManagerScript.S.Mission.Unclaimed);
        Assert.False(Tab("Painter").claimButton.gameObject.activeSelf);
        Assert.Equal(hearts + 12, player.Hearts);
    }

    // Job 22: an achievement earned shows in the list with its claim button and the badge; the claim is paid by the
    // server and the tab moves on to the chain's next tier; launched again, the game has it claimed.
    [Fact]
    public void Achievements_AClaimedAchievementPaysItsHeartsAndShowsTheNextTier()
    {
        GameServer.Account player = TestGame.StartToOverworld();
        ManagerScript ms = ManagerScript.S;
        ManagerUIScript hud = ManagerUIScript.S;
        ms.NumHousesFlipped = 1;
        Assert.True(ms.AchievementManagerCheckAchievements("HSLD0"));
        Assert.True(hud.achievementsNotification.activeSelf);

        hud.transform.Find("AchievementList").gameObject.SetActive(true);
        AchievementButtonScript tab = hud.GetComponentsInChildren<AchievementButtonScript>().Single(t => t.achievementName.text == "First Flip");
        Assert.Equal("1/1", tab.progressNum.text);
        Assert.True(tab.claim.gameObject.activeSelf);
        int hearts = player.Hearts;
        tab.claimButton.Press();
        Assert.True(EngineHost.RunUntil(() => ms.Achievements[0] == "HSLD0001"));
        Assert.Equal(hearts + 10, player.Hearts);
        Assert.Equal(player.Hearts, ms.Blood);
        Assert.Equal(("Flipper", "1/5"), (tab.achievementName.text, tab.progressNum.text));
        Assert.False(hud.achievementsNotification.activeSelf);

        Relaunch();     // claimed for good
        Assert.Equal(new[] { "HSLD0001" }, ManagerScript.S.Achievements);
        Assert.Equal(hearts + 10, player.Hearts);
    }

    // Job 23: the skill tree menu opens on its front page, then shows the tree: a new player's skills are the first level
    // of each tree that asks for no other skill; the next levels, and Open Floor Plan (it needs Cabinetry 3), stay dark.
    [Fact]
    public void SkillTree_ShowsTheSkillsReachedAndLeavesTheRestLocked()
    {
        TestGame.StartToOverworld();
        ManagerUIScript hud = ManagerUIScript.S;
        Transform menu = hud.techTreeUIScript.transform;
        hud.ToggleTechTree();
        Assert.True(menu.GetChild(0).gameObject.activeInHierarchy);
        hud.ToggleSkillTree(true);
        Assert.False(menu.GetChild(0).gameObject.activeSelf);
        Assert.True(menu.GetChild(1).gameObject.activeInHierarchy);
        TechTreeButtonScript[] nodes = menu.GetComponentsInChildren<TechTreeButtonScript>();
        Assert.Equal(ManagerScript.S.Abilities.Count, nodes.Length);
        Assert.Equal(new[] { "CAR01000", "CAR01001", "PAM01000", "PAM01001", "SCL01000", "SCL01001", "TIL01000", "TIL01001" },
            nodes.Where(n => n.GetComponent<Button>().interactable).Select(n => n.SelectedAbility.ID).OrderBy(x => x));

        hud.ToggleTechTree();
        Assert.True(EngineHost.RunUntil(() => !menu.gameObject.activeSelf));
    }

    // Job 23, the operator's tech tree tool: ticking a prerequisite of an ability adds it to the other's unlocks, and
    // accepting saves the tree.
    [Fact]
    public void TechTreeTool_APrerequisiteTickedIsSavedWithItsUnlock()
    {
        Game.Boot(TestGame.Fresh());
        UnityEngine.SceneManagement.SceneManager.LoadScene("NeighborhoodTool");
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S != null && ManagerScript.S.setupComplete && NeighborhoodBuilderScript.S != null));
        EngineHost.Step();
        NeighborhoodBuilderScript.S.TechTreeTool();
        TechTreeToolUIScript tool = Object.FindObjectOfType<TechTreeToolUIScript>();
        EngineHost.Step();
        tool.GetComponentsInChildren<TechTreeButtonScript>().Single(b => b.SelectedAbility.ID == "SPE03001").GetComponent<Button>().Press();
        EngineHost.Step();
        Transform prereqs = tool.transform.GetChild(0).GetChild(11).GetComponent<ScrollRect>().content;
        prereqs.GetComponentsInChildren<TechTreeAbilityButton>().Single(b => b.GetComponentInChildren<Text>().text.StartsWith("PAM01003 ")).GetComponent<Button>().Press();
        string file = System.IO.Path.Combine(ManagerScript.SAVE_TECHTREE_FOLDER_PATH, "techTree.json");
        try
        {
            tool.Accept();
            JSON saved = new JSON { serialized = System.IO.File.ReadAllText(file) };
            Ability[] abilities = saved.ToArray<string>("List").Select(a => (Ability)new JSON { serialized = a }).ToArray();
            Assert.Equal(new[] { "SPE03000", "PAM01003" }, abilities.Single(a => a.ID == "SPE03001").PrereqsID);
            Assert.Equal(new[] { "SPE03001" }, abilities.Single(a => a.ID == "PAM01003").UnlocksID);
            Assert.Equal(new[] { "SPE03000", "PAM01003" }, ManagerScript.S.Abilities["SPE03001"].PrereqsID);
        }
        finally { System.IO.File.Delete(file); }
    }

    // Job 31: a story dialogue from the game's Dialog table types out line by line under its speaker's name and faces;
    // Next shows the rest of a line at once, then goes on to the next line, then ends. A line of its speaker alone shows the
    // name, and Next goes on.
    [Fact]
    public void Dialogue_TypesEachLineAndNextSkipsThenAdvances()
    {
        TestGame.StartToOverworld();
        ManagerScript ms = ManagerScript.S;
        Dialog welcome = ms.GetComponent<AssetManager>().Dialogs["welcome"], sale = ms.GetComponent<AssetManager>().Dialogs["firstSale"];
        Transform panel = ManagerUIScript.S.transform.Find("DialoguePanel");
        panel.gameObject.SetActive(true);
        HFTextUIHelper text = panel.Find("Dialogue/Text").GetComponent<HFTextUIHelper>(), name = panel.Find("Header/Text/Name/Text").GetComponent<HFTextUIHelper>();
        GameObject more = panel.Find("Dialogue/More/Arrow/Icon").gameObject;

        DialogueSystem.S.Setup(welcome.Characters + " " + welcome.Copy + "\n" + sale.Characters + " " + sale.Copy);
        Assert.Equal("Chip", name.text);
        Assert.Same(ms.Emojis["chip_happy"], panel.Find("LeftChar").GetComponent<Image>().sprite);
        Assert.Same(ms.Emojis["jo_happy"], panel.Find("RightChar").GetComponent<Image>().sprite);
        EngineHost.RunFor(1f);
        Assert.StartsWith("Welcome", text.text);
        Assert.NotEqual(welcome.Copy, text.text);
        EngineHost.RunFor(3f);
        Assert.Equal(welcome.Copy, text.text);
        Assert.True(more.activeSelf);

        DialogueSystem.S.Next();
        Assert.Equal("Jo", name.text);
        EngineHost.RunFor(0.5f);
        DialogueSystem.S.Next();
        Assert.Equal(sale.Copy, text.text);
        Assert.False(more.activeSelf);
        DialogueSystem.S.Next();
        Assert.Equal(string.Empty, text.text);

        DialogueSystem.S.Setup(sale.Characters + "\n" + welcome.Characters + " " + welcome.Copy);
        Assert.Equal("Jo", name.text);
        EngineHost.RunFor(1f);
        DialogueSystem.S.Next();
        Assert.Equal("Chip", name.text);
    }

    // Job 37: the operator's debug panel changes the balances on the server and shows them, and its skill cheat saves
    // every skill at level 9.
    [Fact]
    public void DebugPanel_CurrencyAndSkillCheatsGoToTheServer()
    {
        GameServer.Account player = TestGame.StartToOverworld();
        ManagerScript ms = ManagerScript.S;
        GameObject panel = ManagerUIScript.S.transform.Find("DebugPanel").gameObject;
        panel.SetActive(true);
        GetProfileCurrency cheats = panel.GetComponent<GetProfileCurrency>();
        int hearts = player.Hearts, sweat = player.Sweat;
        cheats.IncreaseBloodButton();
        cheats.DecreaseSweatButton();
        Assert.True(EngineHost.RunUntil(() => ms.Blood == hearts + 1000 && ms.Sweat == sweat - 1000));
        EngineHost.Step();
        Assert.Equal((player.Hearts, player.Sweat), (ms.Blood, ms.Sweat));
        Assert.Equal(ms.Blood.ToString(), cheats.bloodValueTextbar.text);

        cheats.DebugAllAbilities();
        Assert.True(EngineHost.RunUntil(() => player.UserData.ContainsKey("SkillTree") && player.UserData["SkillTree"].ToJsonString().Contains("CAR01009")));
        Assert.All(ms.UnlockedAbilities, x => Assert.EndsWith("009", x));

        // its profile reset starts the player over on the same account as a launch does: back to the world map, or through
        // the first-run tutorial; the skills are back at level 1
        foreach (bool skipTutorial in new[] { true, false })
        {
            ManagerUIScript.S.transform.Find("DebugPanel").GetComponent<GetProfileCurrency>().ResetProfileButton(skipTutorial);
            bool tutorial = false;
            Assert.True(EngineHost.RunUntil(() => !Game.InOverworld));
            Assert.True(EngineHost.RunUntil(() =>
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DedicatedTutorial") { tutorial = true; TutorialPlayer.Move(); }
                return Game.InOverworld && !ManagerScript.S.ServerOutOfDate;
            }, 10000));
            Assert.Equal(!skipTutorial, tutorial);
            Assert.Equal(player.PlayerId, ManagerScript.S.PlayerPlayfabID);
            Assert.All(ManagerScript.S.UnlockedAbilities, x => Assert.EndsWith("001", x));
        }
    }
}
