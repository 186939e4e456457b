// Offers and their schedule: when offers come (OfferSchedule, by the market index), what they are worth and how long
// they stay (OfferManager.UpdateOffers/GenerateOffer).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public partial class RuleTests
{
    const ulong Minute = 60000;

    // The listed house's schedule in Uptown (neighborhood 4), the market at `index` all day.
    static OfferSchedule Schedule(ManagerScript ms, float index)
    {
        float[] hours = new float[24];
        for (int i = 0; i < hours.Length; i++) hours[i] = index;
        ms.MarketIndexGroupList.Add(new MarketIndexGroup { NeighborhoodIndexString = "4", CurrentMarketFrequencies = hours });
        ms.OfferSchedule.NeighborhoodId = 4;
        ms.OfferSchedule.HouseId = 0;
        return ms.OfferSchedule;
    }

    [Theory]
    [InlineData(1.2f, 5)]       // a hot market: an offer every 5 minutes
    [InlineData(0.8f, 15)]      // a cold one: every 15
    public void ListingGetsItsFirstOfferInAMinuteThenOnesAsTheMarketGoes(float index, int minutes)
    {
        ManagerScript ms = Managers();
        OfferSchedule schedule = Schedule(ms, index);
        ulong now = ms.CurrentTime;
        schedule.Init();
        Assert.Equal(ms.AppraiseManagerGetCurrentMarketFrequency(4), schedule.MarketIndex);
        Assert.Equal(new List<ulong> { now + Minute }, schedule.CurrentOfferUnitList);
        Assert.Equal(now + Minute, schedule.OfferReleaseTime);
        Assert.False(schedule.CheckMonoOfferUnitList());

        schedule.OfferReleaseTime = now;    // the offer is due: the next one is planned
        Assert.True(schedule.CheckMonoOfferUnitList());
        Assert.Equal(now + (ulong)minutes * Minute, schedule.OfferReleaseTime);
    }

    [Fact]
    public void HeatIndexEasesFromThisHoursMarketToTheNextHours()
    {
        ManagerScript ms = Managers();
        float[] hours = new float[24];
        for (int i = 0; i < hours.Length; i++) hours[i] = i % 2 == 0 ? 0.8f : 1.2f;
        ms.MarketIndexGroupList.Add(new MarketIndexGroup { NeighborhoodIndexString = "4", CurrentMarketFrequencies = hours });
        ulong now = ms.CurrentTime, hour = now % Day / (60 * Minute);
        double passed = now % (60 * Minute) / (60.0 * Minute);
        Assert.Equal(hours[hour], ms.AppraiseManagerGetCurrentMarketFrequency(4));
        Assert.Equal(hours[hour] + (hours[(hour + 1) % 24] - hours[hour]) * passed, ms.AppraiseManagerGetCurrentMarketIndex(4), 3);
    }

    [Fact]
    public void OffersMissedWhileAwayAreBackdatedOneIntervalApart()
    {
        ManagerScript ms = Managers();
        OfferSchedule schedule = Schedule(ms, 1.2f);
        schedule.MarketIndex = 1.2f;
        ulong now = ms.CurrentTime;
        schedule.OfferReleaseTime = now - 25 * Minute;  // saved 25 minutes ago: five 5-minute intervals
        Assert.True(schedule.CheckMonoOfferUnitList());
        Assert.Equal(new List<ulong> { now - 25 * Minute, now - 20 * Minute, now - 15 * Minute, now - 10 * Minute, now - 5 * Minute, now },
            schedule.CurrentOfferUnitList);
        Assert.Equal(now + 5 * Minute, schedule.OfferReleaseTime);
    }

    // Uptown's house 0 listed a while ago (a fresh listing) for 100,000 with one problem area left, as the player's save state.
    static SaveState Listed(ManagerScript ms, ulong now)
    {
        ms.SaveState = new SaveState { HouseOwned = new Vector2(4, 0), IsSelling = true, ListedTimes = 1, ListExpiration = now + 60 * Minute,
            OriginalPrice = 100000, ProblemAreas = { new Vector4(1, 0, 1, 1), new Vector4(2, 0, 0, 0) } };
        return ms.SaveState;
    }

    [Fact]
    public void DueOffersArriveAtTheHousesValueAndLapsedOnesGoToTheRecord()
    {
        ManagerScript ms = Managers();
        PlayerPrefs.SetInt("notifications", 1);
        OfferSchedule schedule = Schedule(ms, 1.2f);
        schedule.MarketIndex = 1.2f;
        ulong now = ms.CurrentTime;
        SaveState house = Listed(ms, now);
        house.Offers.Add(new Offer { OfferValue = 1, OfferEndTime = now - 1 });
        schedule.CurrentOfferUnitList.AddRange(new[] { now - 10 * Minute, now - Minute });  // one came and went, one is here
        schedule.OfferReleaseTime = now + 4 * Minute;

        ms.GetComponent<OfferManager>().UpdateOffers(house, out bool offersChanged, out bool scheduleChanged);
        Assert.True(offersChanged && scheduleChanged);
        Assert.Empty(schedule.CurrentOfferUnitList);
        Offer offer = Assert.Single(house.Offers);
        Assert.Equal(now - Minute, offer.OfferStartTime);
        Assert.Equal(now + 3 * Minute, offer.OfferEndTime);     // a hot market's offer stays 4 minutes
        Assert.Equal(90000, offer.OfferValue);                  // 10% off for the problem area left
        Assert.Equal(900, offer.OfferBonus);                    // 1% on top for a fresh listing
        Assert.Contains(NotificationScript.S.Schedule, n => n.id == "NewOffer" && n.fireTime == schedule.OfferReleaseTime);
        ms.OfferManagerLoadLegacyOfferRecordersFromPlayerPref();
        List<Offer> record = ms.OfferManagerGetLegacyOffers(4, 0);
        Assert.Equal(new List<ulong> { now - 10 * Minute, 0 }, record.ConvertAll(x => x.OfferStartTime));
        Assert.All(record, x => Assert.Equal(Offer.CurrentOfferStatus.Expired, x.CurrentOfferState));
    }

    [Fact]
    public void AnExpiredListingStopsWithItsOffersAndSchedule()
    {
        ManagerScript ms = Managers();
        OfferSchedule schedule = Schedule(ms, 1.2f);
        ulong now = ms.CurrentTime;
        SaveState house = Listed(ms, now);
        house.ListExpiration = now - 1;
        house.Offers.Add(new Offer { OfferEndTime = now + Minute });
        schedule.CurrentOfferUnitList.Add(now);
        ms.GetComponent<OfferManager>().UpdateOffers(house, out bool offersChanged, out bool scheduleChanged);
        Assert.False(house.IsSelling);
        Assert.Empty(house.Offers);
        Assert.Equal(-1, schedule.HouseId);
        Assert.Empty(schedule.CurrentOfferUnitList);
    }
}
