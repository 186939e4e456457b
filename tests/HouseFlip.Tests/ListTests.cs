// Jobs 13-15: list a house and receive offers; accept or reject an offer (sell the house); rush the next offer with hearts
// or an ad.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ListTests
{
    static void Press(Component under, string path) { under.transform.Find(path).GetComponent<Button>().Press(); }

    // The player's house, bought for 60,000: the HUD's button opens its checklist, the checklist's List the list panel.
    static GameUIScript OpenListPanel()
    {
        TestGame.EnterOwnedHouse(3);
        ManagerScript.S.SaveState.Investment = ManagerScript.S.SaveState.OriginalPrice = 60000;
        ManagerUIScript.S.checkListButtonButton.Press();
        Press(ManagerUIScript.S.checklistMenuUIScript, "Panel/ListHouse");
        Assert.True(EngineHost.RunUntil(() => GameUIScript.S.listHouseUI.activeSelf));
        return GameUIScript.S;
    }

    // The house listed (the list panel's List, the fanfare's Continue to the offers screen) and its first offer come.
    static OfferUIScript ListedWithAnOffer()
    {
        GameUIScript ui = OpenListPanel();
        ui.listButton.GetComponent<Button>().Press();
        EngineHost.Run(5);
        Press(ui.BuyListSellFanfare.transform, "List/Continue");
        EngineHost.RunFor(61f);
        Assert.NotEmpty(ManagerScript.S.SaveState.Offers);
        return ui.offerUIScript;
    }

    // Job 13: the list panel asks 10% over the investment and says how often offers come; listing saves the house for sale
    // with its offer schedule, and the first offer comes a minute later, on the offers screen's card.
    [Fact]
    public void ListHouse_OffersArriveAsTheClockRuns()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        TestGame.Thrown.Clear();
        GameUIScript ui = OpenListPanel();
        ManagerScript m = ManagerScript.S;
        Assert.Contains("66,000", ui.listHouseUIScript.housePriceText.text);
        int heat = System.Array.IndexOf(new[] { 1.2f, 1.1f, 1f, 0.9f, 0.8f }, m.AppraiseManagerGetCurrentMarketFrequency(1));  // on fire .. freezing
        Assert.Contains("every " + OfferSchedule.offerScheduleGeneratingTimeMappingArray_Minute[heat] + " minutes", ui.listHouseUIScript.hintText.text);

        ulong listed = m.CurrentTime;
        ui.listButton.GetComponent<Button>().Press();
        Assert.True(m.SaveState.IsSelling);
        Assert.Equal(listed + HouseManager.HOUSE_LIST_EXPIRATION_TIME, m.SaveState.ListExpiration);
        EngineHost.Run(5);
        Press(ui.BuyListSellFanfare.transform, "List/Continue");
        Assert.True(EngineHost.RunUntil(() => ui.offerUIScript.gameObject.activeSelf && !ui.BuyListSellFanfare.activeSelf));
        Assert.True(EngineHost.RunUntil(() => (bool)account.UserData["saveState0"]["isSelling"]));
        Assert.Equal(3, (int)account.UserData["offerSchedule"]["houseId"]);

        EngineHost.RunFor(55f);
        Assert.Empty(m.SaveState.Offers);
        EngineHost.RunFor(7f);
        Offer offer = Assert.Single(m.SaveState.Offers);
        Assert.InRange(offer.OfferStartTime, listed + 60000, listed + 62000);
        Assert.Equal(offer.OfferValue.ToString("#,###"), ui.offerUIScript.newOfferCardPrice.text);
        Assert.Empty(TestGame.Thrown);
    }

    // Job 14: the player accepts the offer: its value goes to the capital on the server and in the game, the house leaves the
    // save state (the server's too) for the sold list, First Flip is earned; the sold fanfare, the post-sale screen with the
    // buyer, then the neighborhood.
    [Fact]
    public void AcceptOffer_SellsTheHouse()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        TestGame.Thrown.Clear();
        OfferUIScript offers = ListedWithAnOffer();
        ManagerScript m = ManagerScript.S;
        int capital = m.CapitalCurrency;
        Offer offer = m.SaveState.Offers[0];
        Press(offers, "OfferCards/NewOffer");
        offers.acceptOfferButton.Press();
        Assert.True(EngineHost.RunUntil(() => !m.Owned));
        Assert.Equal(capital + offer.OfferValue, account.Capital);
        Assert.Equal(account.Capital, m.CapitalCurrency);
        Assert.Equal(-1, m.SaveState.HouseOwned.x);
        Assert.Equal(new[] { new Vector2(1, 3) }, m.SoldList);
        Assert.Equal(new[] { "HSLD0001u" }, m.Achievements);     // First Flip
        Assert.True(EngineHost.RunUntil(() => (int)account.UserData["saveState0"]["houseOwned"]["x"] == -1));
        Assert.Equal(3, (int)account.UserData["soldList"]["soldList"][0]["y"]);

        Press(GameUIScript.S.BuyListSellFanfare.transform, "Sold/Continue");
        HFHouseSoldScript sold = offers.houseSoldResultUIScript;
        Assert.True(sold.gameObject.activeInHierarchy);
        Assert.Equal(ManagerScript.familyNamePool[offer.FamilyID] + " Family", sold.familyName.text);
        Assert.Equal(offer.OfferValue / 1000 + "K", sold.familyPrice.text);
        Press(sold, "Continue");
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Neighborhood"));
        Assert.Empty(TestGame.Thrown);
    }

    // Job 14: the player rejects the offer: the server records it, it leaves the table for the past offers, the house stays listed.
    [Fact]
    public void RejectOffer_GoesToThePastOffers()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        TestGame.Thrown.Clear();
        OfferUIScript offers = ListedWithAnOffer();
        ManagerScript m = ManagerScript.S;
        Offer offer = m.SaveState.Offers[0];
        Press(offers, "OfferCards/NewOffer");
        offers.rejectOfferButton.Press();
        Assert.True(EngineHost.RunUntil(() => m.SaveState.Offers.Count == 0));
        Assert.Contains("rejected:" + offer.OfferStartTime, account.Claimed);
        Offer past = Assert.Single(m.OfferManagerGetLegacyOffers(1, 3));
        Assert.Equal((offer.OfferStartTime, Offer.CurrentOfferStatus.Rejected), (past.OfferStartTime, past.CurrentOfferState));
        Assert.Equal(offer.OfferValue.ToString("#,###"), offers.allOffersPanel.transform.Find("Offer0/ActiveCard/Capital/Text").GetComponent<HFTextUIHelper>().text);
        Assert.True(m.SaveState.IsSelling && m.Owned);
        Assert.Empty(TestGame.Thrown);
    }

    // Job 15: the next-offer panel prices the wait in hearts; paying them brings an offer at once, the hearts charged on the
    // server and in the game.
    [Fact]
    public void RushNextOffer_WithHearts()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        OfferUIScript offers = ListedWithAnOffer();
        ManagerScript m = ManagerScript.S;
        ulong due = m.OfferSchedule.OfferReleaseTime;
        int hearts = m.Blood;
        TestGame.Thrown.Clear();
        Press(offers, "OfferCards/NextOffer");
        EngineHost.Run(2);
        int cost = int.Parse(offers.bloodRushCost.text);
        Assert.True(cost >= 1);
        offers.rushRenovationButton.Press();
        Assert.True(EngineHost.RunUntil(() => m.SaveState.Offers.Count > 0 && m.Blood < hearts));
        Assert.True(m.SaveState.Offers[0].OfferStartTime < due);
        Assert.Equal((hearts - cost, hearts - cost), (m.Blood, account.Hearts));
        Assert.Empty(TestGame.Thrown);
    }

    // Too few hearts: the hearts guide opens; nothing is charged and the next offer keeps its time.
    [Fact]
    public void RushNextOffer_WithTooFewHeartsIsRefused()
    {
        GameServer.Account account = TestGame.StartToOverworld();
        OfferUIScript offers = ListedWithAnOffer();
        ManagerScript m = ManagerScript.S;
        (m.Blood, account.Hearts) = (0, 0);
        ulong due = m.OfferSchedule.OfferReleaseTime;
        int waiting = m.SaveState.Offers.Count;
        Press(offers, "OfferCards/NextOffer");
        offers.rushRenovationButton.Press();
        EngineHost.RunFor(2f);
        Assert.True(ManagerUIScript.S.guideWarningPanel.activeInHierarchy);
        Assert.Equal((0, 0), (m.Blood, account.Hearts));
        Assert.Equal(due, m.OfferSchedule.OfferReleaseTime);
        Assert.Equal(waiting, m.SaveState.Offers.Count);
    }

    // Job 15 with an ad: no ad network fills, the player is told and no offer comes; an ad that fills brings an offer at once,
    // free of hearts.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RushNextOffer_WithAnAd(bool fill)
    {
        GameServer.Account account = TestGame.StartToOverworld();
        OfferUIScript offers = ListedWithAnOffer();
        ManagerScript m = ManagerScript.S;
        ulong since = m.CurrentTime;
        TestGame.Thrown.Clear();
        (AdColony.Ads.TestFill, AudienceNetwork.RewardedVideoAd.TestFill) = (fill, fill);
        try
        {
            Press(offers, "OfferCards/NextOffer");
            offers.adRushRenovationButton.Press();
            EngineHost.RunUntil(() => m.SaveState.Offers.Exists(x => x.OfferStartTime >= since) || ManagerUIScript.S.guidePanel.activeSelf);
            EngineHost.RunFor(1f);
        }
        finally { (AdColony.Ads.TestFill, AudienceNetwork.RewardedVideoAd.TestFill) = (false, false); }
        Assert.Equal(!fill, ManagerUIScript.S.guideErrorPanel.activeInHierarchy);
        Assert.Equal(fill, m.SaveState.Offers.Exists(x => x.OfferStartTime >= since));
        Assert.Equal(50, account.Hearts);
        Assert.Empty(TestGame.Thrown);
    }
}
