// Progress: missions (MissionManager), achievements (AchievementManager), levels and city unlocks (ProfileManager.SetLevel).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public partial class RuleTests
{
    const ulong Day = 86400000;

    static int Number(JsonElement row, string column) { return row.GetProperty(column).GetInt32(); }
    static JsonElement MissionRow(string id) { return Row("MissionTableEnglish", r => r.GetProperty("ID").GetString() == id); }

    [Fact]
    public void ASaleCompletesTheCapitalTiersAndDailyMissionsItReachesAndTheirRewardsArePaidOnce()
    {
        ManagerScript ms = Managers();
        GameServer.Account player = SignIn();
        ms.SetLevel();
        ms.UnlockedAbilities = new List<string> { "PAM01001", "TIL01001", "CAR01001", "SCL01001" };   // a new player's skills
        ms.NextLevel = new List<int> { 100, 100, 100, 100 };
        ms.Mission = new MissionProgress { TierUnlocked = 2 };
        ms.Mission.DailyMission.DailyDeadline = ms.CurrentTime + Day;
        ms.Mission.DailyMission.DailyMissionProgress.Add(new DailyMissionProgress { ID = "CAPP0001", Target = 1 });
        ms.Mission.DailyMission.DailyMissionProgress.Add(new DailyMissionProgress { ID = "FLPW0001", Target = 2 });   // in Waco, where the sales are
        ms.MissionManagerSetup();
        Assert.Contains("CAPI0000", ms.Mission.CurrentLinearTypes);

        int profit = int.Parse(Row("DailyMissionTableEnglish", r => r.GetProperty("ID").GetString() == "CAPP0001").GetProperty("Threshold").GetString());
        ms.CapitalCurrency = int.Parse(MissionRow("CAPI0001").GetProperty("Threshold").GetString());     // past two tiers
        ms.MissionManagerCheckMissionProgress(MissionManager.Triggers.sellHouse, "", profit, 0);     // not over the profit asked
        EngineHost.Run(3);
        Assert.Equal(new[] { "CAPI0000" }, ms.Mission.Unclaimed);
        Assert.Contains("CAPI0001", ms.Mission.FinishedLinearTypes);
        Assert.DoesNotContain(ms.Mission.CurrentLinearTypes, x => x.StartsWith("CAPI"));
        Assert.False(ms.Mission.DailyMission.DailyMissionProgress[0].Unclaimed);
        ms.MissionManagerCheckMissionProgress(MissionManager.Triggers.sellHouse, "", profit + 1, 0);
        EngineHost.Run(3);
        Assert.True(ms.Mission.DailyMission.DailyMissionProgress[0].Unclaimed);
        Assert.True(ms.Mission.DailyMission.DailyMissionProgress[1].Unclaimed);

        int hearts = player.Hearts;
        MissionManager missions = ms.GetComponent<MissionManager>();
        missions.ClaimMission("CAPI0000");
        Assert.True(EngineHost.RunUntil(() => ms.Blood != 0));
        Assert.Equal(hearts + Number(MissionRow("CAPI0000"), "Hearts") + Number(MissionRow("CAPI0001"), "Hearts"), ms.Blood);
        Assert.Empty(ms.Mission.Unclaimed);
        missions.ClaimMission("CAPI0000");      // refused the second time: still to claim
        Assert.True(EngineHost.RunUntil(() => ms.Mission.Unclaimed.Count == 1));
        Assert.Equal(ms.Blood, player.Hearts);
    }

    [Fact]
    public void DailyMissionsAreDealtOnceADayFromTheSecondTier()
    {
        ManagerScript ms = Managers();
        ms.SetLevel();
        ms.UnlockedAbilities = new List<string> { "PAM01001", "TIL01001", "CAR01001" };
        ulong now = ms.CurrentTime;
        ms.Mission = new MissionProgress { TierUnlocked = 1 };
        ms.MissionManagerGenerateDailyMissions(now);
        EngineHost.Run(2);
        Assert.Empty(ms.Mission.DailyMission.DailyMissionProgress);

        ms.Mission.TierUnlocked = 2;
        ms.MissionManagerGenerateDailyMissions(now);
        EngineHost.RunUntil(() => ms.Mission.DailyMission.DailyMissionProgress.Count == MissionManager.MAX_DAILY_MISSIONS);
        List<DailyMissionProgress> dealt = ms.Mission.DailyMission.DailyMissionProgress;
        Assert.Equal(MissionManager.MAX_DAILY_MISSIONS, dealt.Select(x => x.ID).Distinct().Count());
        Assert.Equal((now / Day + 1) * Day, ms.Mission.DailyMission.DailyDeadline);     // the next midnight
        foreach (DailyMissionProgress mission in dealt)
        {
            JsonElement row = Row("DailyMissionTableEnglish", r => r.GetProperty("ID").GetString() == mission.ID);
            Assert.InRange(mission.Target, Number(row, "MinQuantity"), Number(row, "MaxQuantity"));
        }
        ms.MissionManagerGenerateDailyMissions(now + 1);    // the same day: kept
        EngineHost.Run(2);
        Assert.Same(dealt, ms.Mission.DailyMission.DailyMissionProgress);
    }

    [Fact]
    public void AchievementsAreEarnedTierByTierOnceTheProfileIsLoaded()
    {
        ManagerScript ms = Managers();
        int Amount(string id) { return Number(Row("AchievementsEnglish", r => r.GetProperty("ID").GetString() == id), "Amount"); }
        Assert.Equal(Number(Row("AchievementsReward", r => r.GetProperty("ID").GetString() == "HSLD0001"), "R"), ms.TableAchievement["HSLD0001"].Reward);
        ms.NumHousesFlipped = Amount("HSLD0001");
        Assert.False(ms.AchievementManagerCheckAchievements("HSLD0"));     // not before the profile is in
        ManagerUIScript.S.IsProfileLoaded = true;
        Assert.True(ms.AchievementManagerCheckAchievements("HSLD0"));
        Assert.Equal(new[] { "HSLD0001u" }, ms.Achievements);
        Assert.False(ms.AchievementManagerCheckAchievements("HSLD0"));     // the next tier asks for more
        ms.NumHousesFlipped = Amount("HSLD0002");
        Assert.True(ms.AchievementManagerCheckAchievements("HSLD0"));
        Assert.Equal(new[] { "HSLD0001u", "HSLD0002u" }, ms.Achievements);
        Assert.False(ms.AchievementManagerCheckAchievements("HSLD0"));     // no tier left
    }

    [Fact]
    public void FlippingTheHousesALevelAsksUnlocksTheNextCity()
    {
        ManagerScript ms = Managers();
        SignIn();
        JsonElement first = Data("ProgressionTable")[0], next = Data("ProgressionTable")[1];
        ms.Starting = true;
        for (int i = 1; i < Number(first, "H"); i++) ms.SoldList.Add(new Vector2(1, i));
        ms.SetLevel();
        Assert.Equal(0, ms.HouseLvl);
        Assert.Equal(Number(first, "W"), ms.Deadlines.Count);
        Assert.Equal(0, PlayerPrefs.GetInt("NewCityUnlocked", 0));

        ms.SoldList.Add(new Vector2(1, 0));
        ms.SetLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("NewCityUnlocked", 0));
        Assert.Equal(Number(next, "N") - 1, ms.HouseLvl);
        Assert.Equal(Number(next, "N"), ms.NeighborhoodLvl);
        Assert.Empty(ms.SoldList);
        Assert.Equal(Number(next, "W"), ms.Deadlines.Count);      // the next level's workers
        Assert.Equal(Number(next, "M"), ms.MaxSweat);
        Assert.Equal(ms.MaxSweat, ms.Sweat);                        // a full store of elbow grease to start the city
        Assert.Equal(Mathf.RoundToInt(Mathf.Pow(2, Number(next, "W") - 1) * Number(next, "C") * next.GetProperty("T").GetSingle()), ms.CurrencySoftCap);
    }
}
