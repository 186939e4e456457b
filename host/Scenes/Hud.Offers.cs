// What the House scene's list, offers and sold screens hold as the player goes through them: the list panel's List
// button; the buy/list/sold fanfare (its animator enters a state per AnimationID, its Continue buttons go on, and its
// closing clips' events reach AnimEvents, the last one leaving the sold house); the offers screen's buttons and cards and
// the offer debug panel; the post-sale screen (HFHouseSoldScript) on the game canvas, since the offers screen hides under
// the sold fanfare, its Continue closing the fanfare.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void House_Offers(GameObject canvas, GameUIScript ui)
    {
        void Btn(GameObject parent, string path, UnityEngine.Events.UnityAction click) { SceneKit.At<Button>(parent, path).onClick.AddListener(click); }
        ui.listButton.GetComponent<Button>().onClick.AddListener(ui.ListHouse);

        GameObject fanfare = ui.BuyListSellFanfare;
        fanfare.AddComponent<AnimEvents>();
        AnimationClip Clip(string name, string closing = null)
        {
            AnimationClip clip = new AnimationClip(name, 0.5f);
            if (closing != null) clip.AddEvent(new AnimationEvent { functionName = closing, time = 0.5f });
            return clip;
        }
        string[] states = { "BuyIn", "BuyOut", null, "ListIn", "ListOut", null, "SoldIn", "SoldOut" };
        fanfare.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(Clip("BuyIn"), Clip("BuyOut", "HideBuyListSellFanfare"),
            Clip("ListIn"), Clip("ListOut", "HideBuyListSellFanfare"), Clip("SoldIn"), Clip("SoldOut", "HideBuyListSellFanfare_HouseSold"))
        { Transition = a => states[a.GetInteger("AnimationID")] };
        Btn(fanfare, "Buy/Continue", ui.HideBuyHouseUI);
        Btn(fanfare, "List/Continue", ui.HideListHouseUI);
        Btn(fanfare, "Sold/Continue", ui.offerUIScript.ShowResults);
        fanfare.SetActive(false);

        OfferUIScript offers = ui.offerUIScript;
        offers.acceptOfferButton.onClick.AddListener(offers.AcceptOffer);
        offers.rejectOfferButton.onClick.AddListener(offers.RejectOffer);
        offers.rushRenovationButton.onClick.AddListener(offers.BuyOfferInstantly);
        offers.adRushRenovationButton.onClick.AddListener(offers.WatchVideoForOffer);
        offers.closeButton.onClick.AddListener(offers.Unload);
        offers.closeOfferUIButton.onClick.AddListener(offers.CloseAllOffers);
        Btn(offers.gameObject, "OfferCards/NewOffer", () => offers.ShowOfferPanel(-1));
        Btn(offers.gameObject, "OfferCards/NextOffer", offers.ShowNextOfferRushPanel);
        SceneKit.At<Text>(canvas, "OfferDebug/Panel/Text");
        SceneKit.At<OfferDebug>(canvas, "OfferDebug");

        offers.houseSoldResultUIScript.transform.SetParent(canvas.transform, false);
        Btn(offers.houseSoldResultUIScript.gameObject, "Continue", ui.HideHouseSoldUI);
        foreach (GameObject screen in new[] { offers.gameObject, offers.houseSoldResultUIScript.gameObject })
            foreach (HFAvatarMaker avatar in screen.GetComponentsInChildren<HFAvatarMaker>(true)) Avatar(avatar);
    }

    // A buyer's avatar: a page for one person and one for two, with a slot of parts each.
    static void Avatar(HFAvatarMaker avatar)
    {
        avatar.page = new[] { SceneKit.Path(avatar.gameObject, "One/Slot0").transform.parent.gameObject, SceneKit.Path(avatar.gameObject, "Two/Slot0").transform.parent.gameObject };
        SceneKit.Path(avatar.page[1], "Slot1");
    }
}
