// The HUD's store parts: what StoreUIScript_NoneDev ("Store", added in MainMenu.cs) reads (the hearts packs, the
// worker, the elbow-grease refills, the purchase popout and the not-enough-hearts alert), the currency bar's buttons
// that open it, the particle bursts a purchase spawns and the fanfare that congratulates it (with the video and
// capital fanfares ManagerUIScript.HideFanfare closes too). ManagerScript holds the Purchaser and the GiftManager; the
// hearts gift window is the neighborhood's.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Store(GameObject ui, ManagerUIScript hud)
    {
        StoreUIScript_NoneDev store = hud.storeUIScript;
        GameObject Obj(GameObject parent, string path, bool active = true) { GameObject go = SceneKit.Path(parent, path); go.SetActive(active); return go; }
        Button On(GameObject go, UnityAction click) { Button b = SceneKit.Add<Button>(go); if (click != null) b.onClick.AddListener(click); return b; }
        Button Btn(GameObject parent, string path, UnityAction click) { return On(SceneKit.Path(parent, path), click); }
        Text Label(GameObject parent, string path) { return SceneKit.At<Text>(parent, path); }
        Image Icon(GameObject parent, string path) { return SceneKit.At<Image>(parent, path); }

        if (hud.menu == null) hud.menu = Obj(ui, "Menu", false);
        hud.currencyHeartsButton = Btn(ui, "Currency/Hearts/Button", () => hud.ToggleStore(0));
        hud.currencySweatButton = Btn(ui, "Currency/Sweat/Button", () => hud.ToggleStore(1));
        hud.currencyWorkersButton = Btn(ui, "Currency/Workers/Button", () => hud.ToggleStore(2));
        On(hud.storeIcon, () => hud.ToggleStore(-1));

        // ---- the store (Awake reads its animator's clips)
        GameObject s = store.gameObject;
        SceneKit.Add<Animator>(s).runtimeAnimatorController = new RuntimeAnimatorController();
        store.storeScrollRect = SceneKit.At<ScrollRect>(s, "Scroll");
        store.currencybarMarketButton = hud.storeIcon.GetComponent<Button>();
        UnityAction[] packs = { store.BuyHardCurrency_Pinch, store.BuyHardCurrency_Drops, store.BuyHardCurrency_Vial, store.BuyHardCurrency_Bottle, store.BuyHardCurrency_Pitcher, store.BuyHardCurrency_Tank };
        store.buyBloodButtons = new BuyHardCurrencyButton[packs.Length];
        for (int i = 0; i < packs.Length; i++)
        {
            GameObject pack = Btn(s, "Scroll/Hearts/Pack" + i, packs[i]).gameObject;
            store.buyBloodButtons[i] = pack.AddComponent<BuyHardCurrencyButton>();
            store.buyBloodButtons[i].price = Label(pack, "Price");
        }
        UnityAction[] refills = { store.BuySoftCurrency_Tenth, store.BuySoftCurrency_Half, store.BuySoftCurrency_Full };
        store.buySoftCurrencyButtons = new BuySoftCurrencyButton[refills.Length];
        for (int i = 0; i < refills.Length; i++)
        {
            GameObject refill = Btn(s, "Scroll/Sweat/Refill" + i, refills[i]).gameObject;
            BuySoftCurrencyButton b = store.buySoftCurrencyButtons[i] = refill.AddComponent<BuySoftCurrencyButton>();
            b.icon = Icon(refill, "Icon");
            b.amount = Label(refill, "Amount");
            b.price = Label(refill, "Price");
        }
        GameObject worker = SceneKit.Path(s, "Scroll/Worker");
        store.workerButton = worker.AddComponent<BuyMoreWorkersButton>();
        store.workerButton.button = On(worker, store.BuyWorker);
        store.workerButton.icon = Icon(worker, "Icon");
        store.workerButton.price = Label(worker, "Price");

        Popout Popup(string path, UnityAction confirm, UnityAction cancel)
        {
            GameObject go = Obj(s, path, false);
            Popout p = go.AddComponent<Popout>();
            p.confirm = Btn(go, "Confirm", confirm);
            Btn(go, "CancelButton", cancel);
            p.description = Label(go, "Description");
            p.name = Label(go, "Name");
            p.amount = Label(go, "Amount");
            p.price = Label(go, "Price");
            p.icon = Icon(go, "Icon");
            p.loadingIcon = Obj(go, "Loading", false);
            return p;
        }
        store.popoutPanel = Popup("Popout", store.ConfirmPurchasing, store.HidePopoutPanel);
        store.alertPopoutPanel = Popup("Alert", null, store.HideAlertPopoutPanel);   // its confirm is set up with the pack it offers

        // ---- particle bursts (a purchase spawns them at its confirm button)
        UIParticleManager particles = SceneKit.At<UIParticleManager>(ui, "Particles");
        if (particles.particlePrefabs[0] == null)
            particles.particlePrefabs = System.Array.ConvertAll(System.Enum.GetNames(typeof(UIParticleManager.PARTICLE_TYPE)), n => EngineHost.Prefab(() => new GameObject(n + "Particles")));

        // ---- the fanfares; continue and close both go on (what the purchase left to do runs then) and close it
        FanfareUIScript Fanfare(string path)
        {
            GameObject go = SceneKit.Path(ui, path);
            FanfareUIScript f = go.AddComponent<FanfareUIScript>();
            f.fanfare = Obj(go, "Panel", false);
            SceneKit.Anim(f.fanfare);
            f.icon = Icon(f.fanfare, "Icon");
            f.titleText = SceneKit.At<HFTextUIHelper>(f.fanfare, "Title").GetComponent<Text>();
            f.bodyText = SceneKit.At<HFTextUIHelper>(f.fanfare, "Body").GetComponent<Text>();
            f.chipAndJoe = Obj(f.fanfare, "ChipAndJoe", false);
            f.continueButton = Btn(f.fanfare, "Continue", () => { hud.CallContinueCallback(); hud.HideFanfare(); });
            f.closeButton = Btn(f.fanfare, "Close", () => { hud.CallContinueCallback(); hud.HideFanfare(); });
            f.currentProgressionIcon = Icon(f.fanfare, "Current");
            f.newProgressionIcon = Icon(f.fanfare, "New");
            f.fanFairText = SceneKit.At<HFTextUIHelper>(f.fanfare, "Text");
            f.currentValueText = SceneKit.At<HFTextUIHelper>(f.fanfare, "CurrentValue");
            f.updatedValueText = SceneKit.At<HFTextUIHelper>(f.fanfare, "UpdatedValue");
            return f;
        }
        if (hud.fanfare == null) hud.fanfare = Fanfare("Fanfare");
        if (hud.videoFanfare == null) hud.videoFanfare = Fanfare("VideoFanfare");
        if (hud.capitalFanfare == null) hud.capitalFanfare = Fanfare("CapitalFanfare");
    }
}
