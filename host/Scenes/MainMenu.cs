// What the MainMenu scene holds: the loading screen (LoginMenuScript, its start gate), and the game's persistent
// objects: "Manager" (ManagerScript, which signs in and loads; DontDestroyOnLoad keeps it and its child "UI", the
// ManagerUIScript HUD every later scene uses, scaled from the tutorials' 2208 by 1242, with the in-game tutorial under
// it), the ads and notification managers. Only the parts of the HUD its Awake/Start/Update and the loading path read are built.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_MainMenu()
    {
        SceneKit.MainCamera();

        GameObject login = SceneKit.Path((Transform)null, "LoginMenu");
        login.AddComponent<Canvas>();
        SceneKit.At<Image>(login, "Background");
        foreach (string text in new[] { "StatusLabel", "Loading/Text", "ProgressBar/Percent" }) SceneKit.At<HFTextUIHelper>(login, text);
        SceneKit.At<Image>(login, "ProgressBar/Fill");
        login.AddComponent<LoginMenuScript>();

        SceneKit.At<AdvertisementManager>("AdvertisementManager");
        SceneKit.At<NotificationScript>("NotificationManager");

        GameObject manager = SceneKit.Path((Transform)null, "Manager");
        manager.AddComponent<ManagerScript>();
        BuildHud(SceneKit.Path(manager, "UI"));
    }

    // The HUD: ManagerUIScript and the parts of it the loading path and the world map read.
    static void BuildHud(GameObject ui)
    {
        ui.AddComponent<Canvas>();
        CanvasScaler scaler = ui.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(2208f, 1242f);
        ManagerUIScript hud = ui.AddComponent<ManagerUIScript>();
        GameObject Obj(string path) { return SceneKit.Path(ui, path); }
        GameObject Anim(string path) { GameObject go = Obj(path + "/Frame/Content").transform.parent.parent.gameObject; SceneKit.Add<HFAnimUIObjectScript>(go).currentAnimator = SceneKit.Add<Animator>(go); return go; }

        hud.inGameLoadingScreen = Obj("LoadingScreen");
        SceneKit.Add<Animator>(hud.inGameLoadingScreen);
        hud.inGameLoadingScreenProgressBar = SceneKit.At<Image>(ui, "LoadingScreen/ProgressBar");
        hud.inGameLoadingScreenProgressText = SceneKit.At<HFTextUIHelper>(ui, "LoadingScreen/Percent");

        hud.currencyUIScript = BuildCurrency(Obj("Currency"));
        GameObject store = Obj("Store");
        store.SetActive(false);
        hud.storeUIScript = store.AddComponent<StoreUIScript_NoneDev>();
        store.AddComponent<Canvas>();
        hud.storeIcon = Obj("StoreButton");
        hud.storeImageIcon = Obj("StoreButton/Image");
        hud.storeCloseIcon = Obj("StoreButton/Close");

        hud.socialButton = Anim("SocialButton");
        SceneKit.At<Button>(hud.socialButton, "Frame/Content").onClick.AddListener(() => hud.ToggleOptionsMenu());
        hud.missionButton = Anim("MissionButton");
        GameObject missions = Obj("Missions");
        missions.SetActive(false);
        hud.missionMenuUIScript = missions.AddComponent<MissionMenuUIScript>();
        hud.missionMenuUIScript.notificationIcon = Obj("MissionButton/Notification");
        hud.checkListButton = Obj("CheckListButton");
        hud.checkListButtonButton = SceneKit.Add<Button>(hud.checkListButton);
        hud.checkListButtonButton.onClick.AddListener(hud.MultiFunctionButtonClicked);
        hud.checkListButtonChecklistIcon = Obj("CheckListButton/Checklist");
        hud.checkListButtonBuyHouseIcon = Obj("CheckListButton/BuyHouse");
        hud.checkListButtonOffersIcon = Obj("CheckListButton/Offers");
        hud.nextOfferNotification = Obj("CheckListButton/NextOffer");
        hud.starsPanel = Obj("Stars");
        for (int i = 0; i < hud.Stars.Length; i++) hud.Stars[i] = Obj("Stars/Star" + i + "/Checklist_Star_VFX").transform.parent.gameObject;
        BuildGuidePanel(hud, Anim("GuidePanel"));
        Hud_Settings(ui, hud);
        Hud_Store(ui, hud);
        Hud_Stats(ui, hud);
        Hud_Progress(ui, hud);
        Hud_Social(ui, hud);
        Hud_Checklist(ui, hud);
        Hud_InGameTutorial(ui, hud);
    }

    // The popup ShowGuidePurchasePanel fills: out of a currency, a skill needed, lost connection (the server errors), maintenance, errors, Facebook.
    static void BuildGuidePanel(ManagerUIScript hud, GameObject panel)
    {
        panel.SetActive(false);
        GameObject Obj(string path) { return SceneKit.Path(panel, path); }
        HFTextUIHelper Text(string path) { return SceneKit.At<HFTextUIHelper>(panel, path); }
        Image Img(string path) { return SceneKit.At<Image>(panel, path); }
        Button Btn(string path) { return SceneKit.At<Button>(panel, path); }
        hud.guidePanel = panel;
        hud.guideWarningPanel = Obj("Warning");
        hud.guidePanelTitle = Text("Warning/Title");
        hud.guidePanelText = Text("Warning/Text");
        hud.guidePanelHint = Text("Warning/Hint");
        hud.guidePanelIcon = Img("Warning/Icon");
        hud.guidePanelWarningBackButton = Obj("Warning/Back");
        hud.guidePanelWarningStorePanel = Obj("Warning/Store");
        hud.guidePanelStoreButton = Btn("Warning/Store/Button");
        hud.guideNeedSkillPanel = Obj("NeedSkill");
        hud.guideSkillIcon = Img("NeedSkill/Icon");
        hud.guidePanelSkillName = Text("NeedSkill/Name");
        hud.guidePanelLevel = Text("NeedSkill/Level");
        hud.guidePanelExp = Img("NeedSkill/Exp");
        hud.guideLostConnectionPanel = Obj("LostConnection");
        hud.guidePanelLostConnectionHintText = Text("LostConnection/Hint");
        hud.guideMaintenancePanel = Obj("Maintenance");
        hud.guidePanelMaintenanceMessage = Text("Maintenance/Message");
        hud.guidePanelMaintenanceTryAgainButton = Obj("Maintenance/TryAgain");
        hud.guidePanelMaintenanceCancelButton = Obj("Maintenance/Cancel");
        hud.guideErrorPanel = Obj("Error");
        hud.guidePanelErrorTitle = Text("Error/Title");
        hud.guidePanelErrorMessage = Text("Error/Message");
        hud.guidePanelErrorTryAgainButton = Btn("Error/TryAgain");
        hud.guidePanelErrorCancelButton = Btn("Error/Cancel");
        hud.guideLoginFacebookPanel = Obj("Facebook");
        hud.guidePanelFacebookLoginButton = Btn("Facebook/Login");
        hud.guidePanelFacebookCancelButton = Btn("Facebook/Cancel");
    }

    static CurrencyUIScript BuildCurrency(GameObject panel)
    {
        panel.AddComponent<Canvas>();
        CurrencyUIScript currency = panel.AddComponent<CurrencyUIScript>();
        Animator Counter(string name, out Text text)
        {
            text = SceneKit.At<HFTextUIHelper>(panel, name + "/Text").GetComponent<Text>();
            SceneKit.Path(panel, name + "/Icon");
            return SceneKit.At<Animator>(panel, name);
        }
        currency.currencyAnimator = Counter("Capital", out currency.capitalText);
        currency.bloodAnimator = Counter("Hearts", out currency.bloodText);
        currency.sweatAnimator = Counter("Sweat", out currency.sweatText);
        currency.workerAnimator = Counter("Workers", out currency.workersText);
        currency.sweatBar = SceneKit.At<Image>(panel, "Sweat/Bar");
        currency.capitalProgressionIcon = SceneKit.At<Image>(panel, "Capital/Progression");
        for (int i = 0; i < 3; i++) currency.capitalProgressionIcons.Add(Resources.Load<Sprite>("UI/Sprites/CapitalProgression/capital_" + i));
        currency.mainCurrencyPanel = panel;
        currency.hardCurrencyPanel = SceneKit.Path(panel, "Hearts");
        currency.workersPanel = SceneKit.Path(panel, "Workers");
        return currency;
    }

    // The "+n"/"-n" pips the currency counters show when a balance changes.
    static void Register_MainMenu()
    {
        foreach (string pip in new[] { "UI/AddCurrency", "UI/RemoveCurrency" })
            Resources.Register(pip, () => { GameObject go = new GameObject(pip.Substring(3)); go.AddComponent<Text>(); go.AddComponent<Animator>(); return go; });
    }
}
