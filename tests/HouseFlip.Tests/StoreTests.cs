// Jobs 18-20: buy hearts in the store (billing, then the server's receipt validation), buy a worker or elbow grease
// with hearts, collect the hearts landmark's daily and weekly gifts.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    // The player opens the store from the currency bar's hearts.
    static StoreUIScript_NoneDev OpenStore()
    {
        ManagerUIScript.S.currencyHeartsButton.Press();
        EngineHost.Run(2);
        Assert.True(ManagerUIScript.S.StoreUIOpen());
        return StoreUIScript_NoneDev.S;
    }

    // The player holds this many hearts (on the server, and as the game last read them).
    static void Hearts(GameServer.Account account, int hearts)
    {
        account.Hearts = hearts;
        ManagerScript.S.Blood = hearts;
    }

    // Job 18: a pack of hearts is bought through billing; the server validates the receipt and its hearts are added.
    // A payment billing declines adds nothing and sends nothing to validate.
    [Theory]
    [InlineData(true, 500)]
    [InlineData(false, 0)]
    public void BuyHearts_PaidPackAddsTheHeartsTheServerValidates(bool paid, int added)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        int before = ManagerScript.S.Blood;
        StoreUIScript_NoneDev store = OpenStore();
        UnityPurchasing.TestPaysNextPurchase = paid;
        store.buyBloodButtons[1].GetComponent<Button>().Press();
        Assert.Equal("Handful_of_Hearts", store.currentItemID);
        store.popoutPanel.confirm.Press();
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Blood == before + added));
        EngineHost.Run(30);
        Assert.Equal(paid ? 1 : 0, Game.Server.Calls.Count(c => c.Contains("ValidatePurchase")));
        Assert.Equal(before + added, ManagerScript.S.Blood);
        Assert.Equal(before + added, account.Hearts);
        Assert.Equal(paid, ManagerScript.S.Monetizer);
        Assert.False(store.popoutPanel.gameObject.activeSelf);
    }

    // Job 19: the next worker costs what the title data asks; the server takes the hearts and the game adds a work slot.
    [Fact]
    public void BuyWorker_TakesTheHeartsAndAddsAWorkSlot()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        Hearts(account, 1000);
        StoreUIScript_NoneDev store = OpenStore();
        int slots = ManagerScript.S.Deadlines.Count, price = ManagerScript.workerPrice[slots];
        Assert.True(price > 0);
        store.workerButton.button.Press();
        store.popoutPanel.confirm.Press();
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Deadlines.Count == slots + 1));
        Assert.Equal(slots + 1, ManagerScript.S.Renovations.Count);
        Assert.Equal(slots + 1, account.Workers);
        Assert.Equal(1000 - price, account.Hearts);
        Assert.Equal(1000 - price, ManagerScript.S.Blood);
    }

    // Job 19: half the storage of elbow grease for the hearts it costs (half the storage / the level's cap x the
    // transfer rate); the hearts go at once, the elbow grease shows once the player closes the fanfare.
    [Fact]
    public void BuyElbowGrease_HalfTheStorageForItsPriceInHearts()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        Hearts(account, 100);
        account.Sweat = ManagerScript.S.Sweat = 300;
        StoreUIScript_NoneDev store = OpenStore();
        ProgressionRow level = ManagerScript.S.TableProgression[ManagerScript.S.NeighborhoodLvl - 1];
        int price = Mathf.CeilToInt(level.StorageMax / 2f / level.Cap * ManagerScript.softCurrencyTransferRate);
        store.buySoftCurrencyButtons[1].GetComponent<Button>().Press();
        Assert.Equal("Sweat_Half", store.currentItemID);
        store.popoutPanel.confirm.Press();
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Blood == 100 - price));
        Assert.True(EngineHost.RunUntil(() => ManagerUIScript.S.fanfare.fanfare.activeSelf));
        ManagerUIScript.S.FanfareContinueButton.Press();
        Assert.Equal(300 + level.StorageMax / 2, ManagerScript.S.Sweat);
        Assert.Equal(300 + level.StorageMax / 2, account.Sweat);
        Assert.Equal(100 - price, account.Hearts);
    }

    // Too few hearts for a worker or a refill: the store offers the hearts pack that covers what is missing, and
    // nothing is bought.
    [Theory]
    [InlineData("worker", "Handful_of_Hearts")]
    [InlineData("sweat", "Pinch_of_Hearts")]
    public void TooFewHearts_OffersAPackInsteadOfBuying(string item, string pack)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        Hearts(account, 10);
        account.Sweat = ManagerScript.S.Sweat = 0;
        StoreUIScript_NoneDev store = OpenStore();
        int calls = Game.Server.Calls.Count;
        (item == "worker" ? store.workerButton.button : store.buySoftCurrencyButtons[2].GetComponent<Button>()).Press();
        Assert.False(store.popoutPanel.gameObject.activeSelf);
        Assert.True(store.alertPopoutPanel.gameObject.activeSelf);
        store.alertPopoutPanel.confirm.Press();
        Assert.Equal(pack, store.currentItemID);
        EngineHost.Run(30);
        Assert.DoesNotContain(Game.Server.Calls.Skip(calls), c => c.Contains("purchaser"));
        Assert.Equal(10, account.Hearts);
    }

    // Job 20: the hearts landmark gives a gift each day of its week (the server's growing amounts), then the week's bonus.
    // The bonus asked for before every day is collected is refused, and the hearts the gift window showed for it go.
    [Fact]
    public void HeartsGifts_AGiftEachDayThenTheWeeklyBonus()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        GiftManager gifts = ManagerScript.S.GetComponent<GiftManager>();
        Assert.True(EngineHost.RunUntil(() => gifts.CurrentDailyGifts[6] != null));
        int hearts = account.Hearts, blood = ManagerScript.S.Blood;
        ManagerScript.S.Blood += gifts.WeeklyGiftReward;
        gifts.CollectWeekly();
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S.Blood == blood));
        Assert.Equal(hearts, account.Hearts);

        long start = Game.Server.Now();
        for (int day = 0; day < 7; day++)
        {
            long now = start + day * 86400000L;
            Game.Server.Now = () => now;
            gifts.CollectGift(day);
            Assert.Equal(DailyGift.DailyGiftState.collected, gifts.CurrentDailyGifts[day].state);
            Assert.True(EngineHost.RunUntil(() => account.GiftDaysCollected == day + 1));
        }
        int daily = gifts.CurrentDailyGiftRewards.Sum();
        Assert.Equal(hearts + daily, account.Hearts);
        gifts.CollectWeekly();
        Assert.True(EngineHost.RunUntil(() => gifts.WeeklyGiftCollected));
        Assert.Equal(hearts + daily + gifts.WeeklyGiftReward, account.Hearts);
    }
}
