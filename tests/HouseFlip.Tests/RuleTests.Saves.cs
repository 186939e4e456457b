// What a save carries: the conversions the save path writes (ManagerScript.UpdateUserData: JSON, serializedCompact) and
// the load path reads back ((Profile), (SaveState), (OfferSchedule), (MissionProgress) from the stored text).
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WyrmTale;
using Xunit;

public partial class RuleTests
{
    const ulong T = 1700000000000;  // a time in ms, past what an int holds

    // Every public field and property read back equal (values, strings and Unity's structs by Equals; lists item by item).
    static void ReadsBack(object written, object read, string path = "")
    {
        System.Type type = written?.GetType();
        if (type == null || type.IsPrimitive || type.IsEnum || written is string || type.Namespace == "UnityEngine")
        {
            Assert.True(Equals(written, read), path + ": " + written + " read back as " + read);
            return;
        }
        if (written is IEnumerable list)
        {
            object[] w = list.Cast<object>().ToArray(), r = ((IEnumerable)read).Cast<object>().ToArray();
            Assert.True(w.Length == r.Length, path + ": " + w.Length + " items read back as " + r.Length);
            for (int i = 0; i < w.Length; i++) ReadsBack(w[i], r[i], path + "[" + i + "]");
            return;
        }
        foreach (FieldInfo f in type.GetFields()) ReadsBack(f.GetValue(written), f.GetValue(read), path + "." + f.Name);
        foreach (PropertyInfo p in type.GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            ReadsBack(p.GetValue(written), p.GetValue(read), path + "." + p.Name);
    }

    [Fact]
    public void ProfileReadsBackAsWritten()
    {
        Profile profile = new Profile
        {
            DoneTutorial = true, HouseRushTutorialDone = "true", LastLogin = T + 1, TimePlayed = 3600, LastAppVersion = "1.4.0",
            LastCollectionTime = T + 2, ConsultationRequestCooldown = T + 3, AvailableHouses = { new Vector3(1, 2, 3) },
            LargestCapital = 3000000000, LifeTimeEarnings = 4000000000, NumHousesFlipped = 3, HighestHouseValue = 120000,
            LargestPercentProfit = 25, LargestProfit = 30000, NumFriendsHelped = 2, NumDonationConsults = 1, LifeTimeSoft = 5000,
            LandmarksVisited = { "dallas_0" }, PitfallsFortuneFound = 4, PitfallsFortuneFixed = 3, OpenHousesVisited = 6,
            StylesBought = { "Classic" }, HouseLvl = 1, NumTotalAdsWatched = 7, NumOfferAdsWatched = 2, NumConsultationRenoAdsWatched = 1,
            NumRenoAdsWatched = { 1, 0, 2 }, Deadlines = { T + 4, 0, 5 }, RenovationTime = { 300000, 0, 600000 }, LastFriendInNeighborhood = 2,
            VisitedSeeds = { new Vector4(-1, -1, 42, 0) }, SaveStates = { new Vector3(0, 3, 12345) }, VisitedHouses = { new Vector2(0, 3) },
            Renovations = { new RenovationInProgress(0, 3, 1, 3, -1, 10203, true, 2, 1500, 300, -1) { Tree = "TIL01001", GamesPlayed = 1, HouseRushLosses = 1 }, new RenovationInProgress() },
            HadEvents = { 1, 0, 2 }, EventIDs = { "P001", "", "F002" }, ExpEscrow = { 50, 0, 0 }, UnlockedVideos = { 1, 3 },
            CapitalCostEscrow = { 1500, 0, 0 }, ConsultedTemplate = "cottage", ConsultedDeadline = T + 5, ConsultedRenovationTime = 600000,
            ConsultedHadEvent = 1, ConsultedRenovation = new RenovationInProgress(1, 0, 2, 1, 0, 20000, false, 1, 800, 600, 3)
        };
        ReadsBack(profile, (Profile)((JSON)profile).serializedCompact);
    }

    [Fact]
    public void SaveStateReadsBackAsWritten()
    {
        SaveState state = new SaveState
        {
            HouseOwned = new Vector2(1, 3), Template = "cottage", HouseName = "Classic", IsSelling = true, ListedTimes = 2, ListExpiration = T,
            Investment = 5000, OriginalPrice = 95000, OriginalSeed = 12345, ProblemAreas = { new Vector4(1, 0, 1, 2) },
            NeedsImprovements = { new Vector4(2, -1, 3, 0) }, ConvertedRoom = { new Vector2(3, 1) }, AverageBudget = 1234.5f, StagingStyle = "Modern",
            FamilyStyle = Offer.FamilySizeCharacteristic.LargeFamily, PitfallsSkillIDs = { "PAM01001" }, FortunesSkillIDs = { "TIL01002" },
            TotalRenoBlood = 12, PredictedGain = 20000,
            Renovations = { new Renovation { Room = 1, Set = 0, Type = 1, Collection = 10203, OriginalCollection = 100, Renovated = true, HasBonus = true },
                new Renovation { Room = 2, Type = 3 } },
            Offers = { new Offer { OfferValue = 101000, FamilyID = 4, OfferStartTime = T + 1, OfferEndTime = T + 2,
                OfferFamilySizeChar = Offer.FamilySizeCharacteristic.Couple, OfferJobChar = Offer.JobCharacteristic.WhiteCollar,
                OfferLifestyle1Char = Offer.LifeStyleCharacteristic.Luxury, OfferLifestyle2Char = Offer.LifeStyleCharacteristic.Commuter,
                OfferAestheticsChar = Offer.AestheticsCharacteristic.Modern, Score = new[] { 1.1f, 0.9f, 1f, 1.2f }, OfferBonus = 1010,
                CurrentOfferState = Offer.CurrentOfferStatus.Rejected, IsReviewed = true, IconCode = "1|Head_M_01" } }
        };
        ReadsBack(state, (SaveState)((JSON)state).serializedCompact);
    }

    [Fact]
    public void OfferScheduleReadsBackAsWritten()
    {
        OfferSchedule schedule = new OfferSchedule
        {
            NeighborhoodId = 1, HouseId = 3, PreviousScheduleTimeStamp = T, CurrentScheduleTimeStamp = T + 1, FutureScheduleTimeStamp = T + 2,
            OfferReleaseTime = T + 3, PreviousOfferUnitList = { T - 1 }, CurrentOfferUnitList = { T + 4, T + 5 }, FutureOfferUnitList = { T + 6 }, MarketIndex = 1.1f
        };
        ReadsBack(schedule, (OfferSchedule)((JSON)schedule).serializedCompact);
    }

    [Fact]
    public void MissionProgressReadsBackAsWritten()
    {
        MissionProgress progress = new MissionProgress
        {
            TierUnlocked = 2, Unclaimed = { "CAPI0000", "SK0PAM01U" }, CurrentLinearTypes = { "CAPI0001", "SK1SPE03R" }, FinishedLinearTypes = { "CAPI0000" }
        };
        progress.DailyMission.DailyDeadline = T;
        progress.DailyMission.DailyMissionProgress.Add(new DailyMissionProgress { ID = "RTHPAM01", Unclaimed = true, CitySelect = 1, Target = 3, Progress = 2, Skill = "PAM01" });
        progress.DailyMission.DailyMissionProgress.Add(new DailyMissionProgress { ID = "CAPP0001", Completed = true, Target = 1, Progress = 1 });
        ReadsBack(progress, (MissionProgress)((JSON)progress).serializedCompact);
    }
}
