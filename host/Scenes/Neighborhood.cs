// What the Neighborhood scene holds: the camera (with the camera manager and the rigidbody it moves), and
// NeighborhoodManagerScript (EasyTouch's taps go to its Click) with its canvas "UI": the open-house card (its close button,
// which IG_MS_VisitHouse finds), the friend-house and owned-house cards, the landmark card, the hearts landmark's gift
// window (SponsorshipLandmark, as IG_MS_Landmark finds it), the capital-restored notice, the new-city icon, the open-house
// signs over the lots, the error line, the neighborhood stats popout (NeighborhoodStatsMainUIScript) and the market index
// (NeighborhoodUIScript).
// The map itself comes from the neighborhoodmaps bundle (registered below), built as SetupNeighborhood reads it.
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_Neighborhood()
    {
        GameObject camera = SceneKit.MainCamera();
        SceneKit.Add<Rigidbody>(camera).useGravity = false;
        SceneKit.Add<CameraManagerScript>(camera);

        GameObject canvas = SceneKit.Path((Transform)null, "UI");
        GameObject Obj(string path, bool active = true) { GameObject go = SceneKit.Path(canvas, path); go.SetActive(active); return go; }
        HFTextUIHelper Text(string path) { return SceneKit.At<HFTextUIHelper>(canvas, path); }
        Image Img(string path) { return SceneKit.At<Image>(canvas, path); }
        HFAnimUIObjectScript Anim(GameObject go) { return SceneKit.Anim(go); }

        NeighborhoodManagerScript manager = SceneKit.At<NeighborhoodManagerScript>("NeighborhoodManager");
        manager.neighborhoodUICanvas = canvas.AddComponent<Canvas>();
        // the scene's tap trigger: a tap on the map goes to the manager's Click
        EasyTouch.On_SimpleTap += g => { if (manager) manager.Click(g.position); };

        manager.openHouseUI = Obj("OpenHouse");
        SceneKit.Add<Animator>(manager.openHouseUI).runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("SlideIn", 0.5f));
        manager.openHouseUITypeText = Text("OpenHouse/Type");
        manager.openHouseUIBudgetImage = Img("OpenHouse/Budget/Icon");
        manager.openHouseUIStyleImage = Img("OpenHouse/Style/Icon");
        manager.openHouseUIFamilyImage = Img("OpenHouse/Family/Icon");
        manager.openHouseUIBudgetText = Text("OpenHouse/Budget/Text");
        manager.openHouseUIStyleText = Text("OpenHouse/Style/Text");
        manager.openHouseUIFamilyText = Text("OpenHouse/Family/Text");
        manager.viewButton = SceneKit.At<Button>(canvas, "OpenHouse/View");
        manager.viewButton.onClick.AddListener(manager.DoGoto);
        SceneKit.At<Button>(canvas, "OpenHouse/Panel/Background/Close").onClick.AddListener(manager.Cancel);
        manager.friendHouseUI = Obj("FriendHouse");
        manager.friendHouseUINameText = Text("FriendHouse/Name");
        manager.friendHouseUIAvatarImage = Img("FriendHouse/Avatar");
        manager.ownedHouseUI = Obj("OwnedHouse", false);

        manager.landmarkUI = Obj("Landmark", false);
        manager.landmarkAnimUIScript = Anim(manager.landmarkUI);
        manager.landmarkUINameText = Text("Landmark/Name");
        manager.landmarkUILogoImage = Img("Landmark/Logo");
        manager.landmarkUIDescriptionText = Text("Landmark/Description");
        manager.capitalRestoredUI = Obj("CapitalRestored", false);
        Anim(manager.capitalRestoredUI);

        // The hearts landmark's window: seven daily cards and the weekly one, and its cancel.
        manager.sponsorshipLandmarkUI = Obj("SponsorshipLandmark", false);
        manager.sponsorshipLandmarkAnimUIScript = Anim(Obj("SponsorshipLandmark/SponsorshipLandmarkAnimUIObject"));
        SceneKit.At<Button>(canvas, "SponsorshipLandmark/SponsorshipLandmarkAnimUIObject/Base/Background/Cancel").onClick.AddListener(manager.Cancel);
        SponsorshipLandmarkUIScript gifts = manager.sponsorshipLandmarkUI.AddComponent<SponsorshipLandmarkUIScript>();
        for (int i = 0; i < gifts.rewardCards.Length; i++)
        {
            gifts.rewardCards[i] = Obj("SponsorshipLandmark/Card" + i);
            SceneKit.Add<Button>(gifts.rewardCards[i]);
            SceneKit.At<Text>(gifts.rewardCards[i], "Amount");
            SceneKit.Path(gifts.rewardCards[i], "Collected");
        }

        manager.newCityNotificationIcon = Obj("NewCity");
        manager.progressBar = Obj("ProgressBar");
        for (int i = 0; i < 3; i++)
        {
            GameObject sign = Obj("OpenHouseSigns/Sign" + i, false);
            sign.AddComponent<IconUIScript>();
            SceneKit.At<Image>(sign, "Icon");
            SceneKit.At<HFTextUIHelper>(sign, "Icon/Image/Text");
            SceneKit.Path(sign, "Icon/Image/Tree");
            manager.openHouseSigns.Add(sign);
        }
        SceneKit.Add<ErrorTextUIScript>(Text("ErrorText").gameObject);

        // Neighborhood stats (NeighborhoodStatsMainUIScript reads them by child index): 0 the button; 1 the popout, whose
        // panel holds 0 the name, 2 the city postcard (hot and cold marks under it), 3 and 4 four stars each for schools and
        // income (children 1..4), 5 the growth text, 6..8 architecture, type and median range.
        GameObject stats = Obj("NeighborhoodStats");
        SceneKit.Path(stats, "Button");
        GameObject panel = SceneKit.Path(stats, "Popout/Panel");
        panel.transform.parent.gameObject.SetActive(false);
        SceneKit.At<HFTextUIHelper>(panel, "Name");
        SceneKit.Path(panel, "Frame");
        SceneKit.At<Image>(panel, "Postcard");
        SceneKit.Path(panel, "Postcard/Hot");
        SceneKit.Path(panel, "Postcard/Cold");
        foreach (string rating in new[] { "Schools", "Income" })
        {
            SceneKit.Path(panel, rating + "/Label");
            for (int i = 0; i < 4; i++) SceneKit.Path(panel, rating + "/Star" + i + "/On");
        }
        SceneKit.Path(panel, "Growth/Label");
        SceneKit.At<HFTextUIHelper>(panel, "Growth/Text");
        foreach (string info in new[] { "Architecture", "Type", "MedianRange" })
        {
            SceneKit.Path(panel, info + "/Label");
            SceneKit.At<HFTextUIHelper>(panel, info + "/Value/Text");
        }
        stats.AddComponent<NeighborhoodStatsMainUIScript>();

        // The market index: its bar (icon, city and progress lines) and its panel (title, icon, description).
        NeighborhoodUIScript market = Obj("MarketIndex").AddComponent<NeighborhoodUIScript>();
        market.NeighborhoodUICanvas = manager.neighborhoodUICanvas;
        market.MarketIndexBarGroupAnimObject = Anim(Obj("MarketIndex/Bar", false));
        market.MarketIndexBarIcon = Img("MarketIndex/Bar/Icon");
        market.MarketIndexBarCityInformationLarge = Text("MarketIndex/Bar/CityLarge");
        market.MarketIndexBarCityInformationSmall = Text("MarketIndex/Bar/CitySmall");
        market.MarketIndexBarHouseInformation = Text("MarketIndex/Bar/Houses");
        market.MarketIndexPanel = Obj("MarketIndex/Panel", false);
        market.marketIndexPanelAnimObject = Anim(market.MarketIndexPanel);
        market.marketIndexPanelTitle = Text("MarketIndex/Panel/Title");
        market.marketIndexPanelIcon = Img("MarketIndex/Panel/Icon");
        market.marketIndexPanelDescription = Text("MarketIndex/Panel/Description");
        market.marketHotVFX = Obj("MarketIndex/HotVFX", false);
        market.marketColdVFX = Obj("MarketIndex/ColdVFX", false);
    }

    // The neighborhoodmaps bundle's maps (the bundle's .prefab entries are empty) and the icons and effects the
    // neighborhood instantiates.
    static void Register_Neighborhood()
    {
        foreach (string map in new[] { "waco_map", "dallas_map" }) AssetBundle.RegisterAsset(map, () => NeighborhoodMap(map));

        // The collect icon over the market (and over a world-map tree) and the owned-house icon: the icon is child 0, "Icon".
        Resources.Register("UI/FriendOpenHouseIcon", () => { GameObject go = new GameObject("FriendOpenHouseIcon"); go.AddComponent<SoftCurrencyCollectIconScript>(); SceneKit.At<Image>(go, "Icon"); return go; });
        Resources.Register("UI/OwnedHouseIcon", () => { GameObject go = new GameObject("OwnedHouseIcon"); go.AddComponent<IconUIScript>(); SceneKit.At<Image>(go, "Icon"); return go; });
        foreach (string fx in new[] { "VFX/FX_OpenHouse_BeamGlow_1", "VFX/FX_OpenHouse_BeamGlow_2" })
            Resources.Register(fx, () => new GameObject(fx.Substring(4)));
    }

    // A city's neighborhood map, as the city files lay it out (the neighborhood tool edits the same maps): a ground collider;
    // under "Lots" 20 lots on a 5 x 4 grid (12 apart in x, 14 in z), each named by its lot type, a tappable "Structure" with
    // its PriceTag_center and ShadowCube; under "Landmarks" the market (tag SpecialStructure, its four beam effects and the
    // Market_Anchor the camera starts on) and the hearts landmark (its four effects); the sponsor landmark
    // Magnolia_Market (tag Landmark, named as its Sponsorship row); the Neighbourhood_Anchor the camera's orbit is fitted
    // to (the ground's collider).
    static GameObject NeighborhoodMap(string name)
    {
        GameObject map = new GameObject(name);
        BoxCollider ground = map.AddComponent<BoxCollider>();
        ground.center = new Vector3(24f, 0f, 21f);
        ground.size = new Vector3(80f, 0.1f, 70f);
        SceneKit.Path(map, "Neighbourhood_Anchor").transform.localPosition = new Vector3(24f, 0f, 21f);
        GameObject lots = SceneKit.Path(map, "Lots");
        for (int i = 0; i < 20; i++)
        {
            GameObject lot = new GameObject("lot_small");
            lot.transform.SetParent(lots.transform, false);
            lot.transform.localPosition = new Vector3(12f * (i % 5), 0f, 14f * (i / 5));
            lot.tag = "Structure";
            lot.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
            SceneKit.Path(lot, "PriceTag_center");
            SceneKit.Path(lot, "ShadowCube");
        }

        GameObject Building(string path, string tag, float x, float z)
        {
            GameObject go = SceneKit.Path(map, path);
            go.transform.localPosition = new Vector3(x, 0f, z);
            go.tag = tag;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 2f, 0f);
            box.size = new Vector3(8f, 4f, 8f);
            return go;
        }
        GameObject market = Building("Landmarks/Magnolia_Market", "SpecialStructure", 24f, -10f);
        for (int i = 1; i <= 4; i++) SceneKit.Path(market, "FX_Market_BeamGlow_" + i);
        SceneKit.Path(market, "Market_Anchor");
        GameObject hearts = Building("Landmarks/Hearts_Building", "SpecialStructure", -10f, 21f);
        foreach (string fx in new[] { "FX_Hearts_Sparkles", "FX_Hearts_Beams", "FX_Hearts_Shines", "FX_Heart_Bubbles" }) SceneKit.Path(hearts, fx);
        Building("Sponsors/Magnolia_Market", "Landmark", 58f, 21f);
        return map;
    }
}
