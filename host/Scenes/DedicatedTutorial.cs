// What the DedicatedTutorial scene (the first-run tutorial) holds: TutorialMainManager and its nine milestones in the
// order the dialogue tells; the tutorial house (a bedroom and a kitchen side by side, each floor a room marker with its
// TutorialRoomHelper, the walls, the furniture and exterior paint the milestones renovate, the anchors the hands and
// timer follow); the camera with TutorialGameManager, TutorialCameraManagerScript and TutorialGameUIManager; and one
// canvas with TutorialInterfaceManager (fed the EasyTouch gestures, as the scene's gesture triggers do), the HUD, the
// dialogue, the widgets the milestones share (tap rectangle, hands, hidden button, block panel, fanfare, time hover,
// checklist, renovation panel, offer panel) and, under one panel per milestone, the buttons and panels only it uses.
using System;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_DedicatedTutorial()
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        GameObject camera = SceneKit.MainCamera();
        SceneKit.Add<AudioListener>(camera);
        SceneKit.Add<Rigidbody>(camera).useGravity = false;
        SceneKit.At<EventSystem>("EventSystem");
        SceneKit.Add<AudioSource>(SceneKit.At<TutorialAudioManager>("TutorialAudioManager").gameObject);

        // ---- the house: x 0..5 bedroom, x 5..10 kitchen, z 0..8, one floor 3 high
        GameObject house = SceneKit.Path((Transform)null, "House");
        GameObject At(GameObject parent, string path, float x, float y, float z) { GameObject go = SceneKit.Path(parent, path); go.transform.position = new Vector3(x, y, z); return go; }
        Renderer Mesh(string path, float x, float y, float z) { Renderer r = SceneKit.Add<MeshRenderer>(At(house, path, x, y, z)); r.sharedMaterial = new Material(Shader.Find("Standard")); return r; }
        int markerLayer = LayerMask.NameToLayer("Marker");
        GameObject middleWall = At(house, "Wall/Middle", 5f, 1.5f, 4f);
        TutorialRoomHelper Room(string name, float x0, bool westIsMiddle)
        {
            GameObject floor = At(house, "Floor/" + name + "Floor", x0 + 2.5f, 0f, 4f);
            floor.layer = markerLayer;
            BoxCollider box = floor.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.05f, 0f);
            box.size = new Vector3(5f, 0.1f, 8f);
            TutorialRoomHelper room = floor.AddComponent<TutorialRoomHelper>();
            room.Floor = floor;
            room.NorthWall = At(house, "Wall/" + name + "North", x0 + 2.5f, 1.5f, 8f);
            room.SouthWall = At(house, "Wall/" + name + "South", x0 + 2.5f, 1.5f, 0f);
            room.WestWall = westIsMiddle ? middleWall : At(house, "Wall/" + name + "West", x0, 1.5f, 4f);
            room.EastWall = westIsMiddle ? At(house, "Wall/" + name + "East", x0 + 5f, 1.5f, 4f) : middleWall;
            room.Furniture = SceneKit.Path(house, name + "Furniture");
            return room;
        }
        TutorialRoomHelper bedroom = Room("Bedroom", 0f, false), kitchen = Room("Kitchen", 5f, true);
        GameObject exterior = SceneKit.Path(house, "Exterior");
        Renderer[] exteriorPaint = { Mesh("Exterior/FrontWall", 5f, 1.5f, 0f), Mesh("Exterior/SideWall", 10f, 1.5f, 4f) };
        GameObject roof = At(house, "Exterior/Roof", 5f, 3f, 4f);
        Renderer[] counters = { Mesh("KitchenFurniture/Counter", 9f, 0.5f, 7f), Mesh("KitchenFurniture/Island", 7.5f, 0.5f, 4f) };
        Renderer[] bed = { Mesh("BedroomFurniture/Bed", 2.5f, 0.3f, 5f) };
        GameObject oldStaging = At(house, "BedroomFurniture/OldStaging", 2.5f, 1.5f, 8f);
        GameObject newStaging = At(house, "BedroomFurniture/NewStaging", 2.5f, 1.5f, 8f);
        Renderer[] paintings = { Mesh("BedroomFurniture/NewStaging/Paintings", 2.5f, 1.5f, 8f) };
        newStaging.SetActive(false);

        GameObject game = SceneKit.Path((Transform)null, "TutorialGameManager");
        TutorialCameraManagerScript cameraManager = game.AddComponent<TutorialCameraManagerScript>();
        TutorialGameUIManager gameUI = game.AddComponent<TutorialGameUIManager>();
        TutorialGameManager gameManager = game.AddComponent<TutorialGameManager>();
        cameraManager.currentCameraManagerScript = cameraManager;
        gameUI.currentTCameraManagerScript = gameManager.currentTCameraManagerScript = cameraManager;
        gameUI.currentTGameManager = gameManager;
        gameManager.currentTGameUIManager = gameUI;
        gameManager.HousePrefab = gameManager.HouseShellGO = house;
        gameManager.ExteriorGO = exterior;
        gameManager.roofGO = roof;
        gameManager.TotalRoomInformation = new[] { bedroom, kitchen };
        gameManager.detectMarkers = 1 << markerLayer;
        gameManager.mask = gameManager.detectFloorsAndWalls = gameManager.detectWalls = Physics.DefaultRaycastLayers;

        // ---- the canvas and its input manager, fed the gestures
        GameObject canvas = SceneKit.Path((Transform)null, "Canvas");
        canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(2208f, 1242f);
        canvas.AddComponent<GraphicRaycaster>();
        TutorialInterfaceManager input = canvas.AddComponent<TutorialInterfaceManager>();
        input.currentTGameUIManager = gameUI;
        input.currentTGameManagerScript = gameManager;
        input.currentTCameraManagerScript = cameraManager;
        void On(Action<EasyTouch.GestureHandler> add, Action<Gesture> handler) { add(g => { if (input) handler(g); }); }
        On(h => EasyTouch.On_TouchStart += h, input.FingerTouchStart);
        On(h => EasyTouch.On_LongTap += h, input.LongTap);
        On(h => EasyTouch.On_Drag += h, input.Drag);
        On(h => EasyTouch.On_Swipe += h, input.Swipe);
        On(h => EasyTouch.On_Pinch += h, input.Pinch);
        On(h => EasyTouch.On_Twist += h, input.Twist);
        On(h => EasyTouch.On_Drag2Fingers += h, input.DragTwoFinger);
        On(h => EasyTouch.On_Swipe2Fingers += h, input.SwipeTwoFinger);
        On(h => EasyTouch.On_TouchStart2Fingers += h, input.DoubleTouchStart);
        On(h => EasyTouch.On_TouchUp2Fingers += h, input.DoubleTouchEnd);
        UIParticleManager particles = SceneKit.At<UIParticleManager>(canvas, "Particles");
        particles.particlePrefabs = Array.ConvertAll(Enum.GetNames(typeof(UIParticleManager.PARTICLE_TYPE)), n => EngineHost.Prefab(() => new GameObject(n + "Particles")));

        // UI parts: an object (inactive if asked), an animated one (HFAnimUIObjectScript: its animator, Base/Content under it,
        // popping in and out), a button that is a TutorialButtonEvent (each at its own place on the screen), a follower of a
        // world anchor (TutorialIconUIScript).
        GameObject Ui(string path, bool active = true) { GameObject go = SceneKit.Path(canvas, path); go.SetActive(active); return go; }
        int placed = 0;
        HFAnimUIObjectScript Anim(GameObject go) { return SceneKit.Anim(go); }
        GameObject Event(GameObject go)
        {
            TutorialEvent(go).transform.position = new Vector3(60f + 50f * (placed % 24), 60f + 50f * (placed / 24 % 12), 0f);
            placed++;
            return go;
        }
        TutorialIconUIScript Locator(GameObject go) { return TutorialLocator(go, canvas); }
        // What the inspector holds for the fields still unassigned: a child of `under` named after the field, of its type.
        void Fill(MonoBehaviour owner, GameObject under)
        {
            foreach (FieldInfo f in owner.GetType().GetFields(Fields))
            {
                Type t = f.FieldType;
                bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField));
                if (!serialized || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) || typeof(TutorialMilestone).IsAssignableFrom(t)
                    || f.GetValue(owner) as UnityEngine.Object != null) continue;
                GameObject go = SceneKit.Path(under, f.Name);
                if (t == typeof(GameObject)) f.SetValue(owner, go);
                else if (typeof(Transform).IsAssignableFrom(t)) f.SetValue(owner, go.transform);
                else if (t == typeof(HFAnimUIObjectScript)) f.SetValue(owner, Anim(go));
                else if (t == typeof(Button) || t == typeof(TutorialButtonEvent)) f.SetValue(owner, Event(go).GetComponent(t));
                else f.SetValue(owner, go.GetComponent(t) ?? go.AddComponent(t));
            }
        }

        // ---- the milestones
        GameObject mainObject = SceneKit.Path((Transform)null, "TutorialMainManager");
        TutorialMainManager main = mainObject.AddComponent<TutorialMainManager>();
        main.c = scaler;
        T Milestone<T>(int requireStep) where T : TutorialMilestone { T m = SceneKit.At<T>(mainObject, typeof(T).Name); m.RequireStep = requireStep; return m; }
        MS_TitleScreen title = Milestone<MS_TitleScreen>(3);
        MS_BuyHouse buy = Milestone<MS_BuyHouse>(5);
        MS_CheckList checkList = Milestone<MS_CheckList>(8);
        MS_Renovation_1 paint = Milestone<MS_Renovation_1>(12);
        MS_GotoKitchen goToKitchen = Milestone<MS_GotoKitchen>(27);
        MS_Staging staging = Milestone<MS_Staging>(19);
        MS_ListHouse listHouse = Milestone<MS_ListHouse>(10);
        MS_Offer offer = Milestone<MS_Offer>(15);
        MS_Achievement achievement = Milestone<MS_Achievement>(15);
        main.mileStones = new TutorialMilestone[] { title, buy, checkList, paint, goToKitchen, staging, listHouse, offer, achievement };
        void Share(GameObject go, params string[] names) { ShareWith(main.mileStones, go, names); }

        // the house's parts
        Share(kitchen.gameObject, "kitchenFloor");
        Share(bedroom.gameObject, "bedroomFloor");
        Share(At(house, "Anchors/House", 5f, 1.5f, 4f), "HouseAnchor");
        Share(At(house, "Anchors/Kitchen", 7.5f, 0.1f, 4f), "KitchenAnchor");
        Share(At(house, "Anchors/Counter", 9f, 1f, 7f), "CounterAnchor");
        Share(At(house, "Anchors/Bedroom", 2.5f, 0.1f, 4f), "BedroomAnchor");
        Share(At(house, "Anchors/Bed", 2.5f, 0.5f, 5f), "BedAnchor");
        Share(At(house, "Anchors/Wall", 5f, 1.5f, 0f), "WallAnchor");
        Share(oldStaging, "OldStaging");
        Share(newStaging, "NewStaging");
        paint.HouseWallMaterials = exteriorPaint;
        goToKitchen.HouseCounterMaterials = counters;
        staging.HouseBedMaterials = bed;
        staging.NewHouseStagingMaterials = paintings;
        typeof(MS_Renovation_1).GetField("newWallMaterial", Fields).SetValue(paint, new Material(Shader.Find("Standard")) { name = "ExteriorPaint" });
        typeof(MS_GotoKitchen).GetField("newCounterMaterial", Fields).SetValue(goToKitchen, new Material(Shader.Find("Standard")) { name = "Butcherblock" });

        // the widgets every milestone shares
        GameObject Hand(string name, Type icon) { return TutorialHand(canvas, name, icon, canvas); }
        Share(Hand("HandTap", typeof(TutorialHandTapIcon)), "HandTapIndicator", "HandTapIndicatorLocator", "handTapIcon", "handTapIconLocator");
        Share(Hand("HandTapFlipped", typeof(TutorialHandTapFlippedIcon)), "handTapFlippedIcon", "handTapFlippedIconLocator");
        Share(Hand("HandHold", typeof(TutorialHandHoldIcon)), "handHoldIcon", "handHoldIconLocator");
        Share(Hand("TimeHoverHand", typeof(TutorialHandTapIcon)), "TimeHoverRenovationHandTouchIcon", "TimeHoverBloodTapIcon");
        Share(Event(Hand("HiddenButton", typeof(TutorialHiddenButtonIcon))), "hiddenButton", "hiddenButtonEvent", "hiddenButtonLocator");
        TutorialWidgets(canvas, main.mileStones);
        GameObject fanfare = Ui("BuyListSellFanfare", false);
        SceneKit.Add<Animator>(fanfare);
        Share(SceneKit.Add<TutorialBuyListSellFanfareScript>(fanfare).gameObject, "BuyListSellFanfareGO");
        Share(Ui("MainPanel"), "MainPanel");
        Share(Ui("MainPanel/Vignette", false), "Vignette", "vignette");
        GameObject buyIcon = Event(Anim(Ui("MainPanel/BuyHouseIcon", false)).gameObject);
        Share(buyIcon, "BuyHouseIcon", "BuyHouseIconButton", "OpenBuyMenuButton");
        GameObject checklist = Event(Anim(Ui("MainPanel/Checklist", false)).gameObject);
        Share(checklist, "CheckListButton", "CheckListButtonEvent", "ListHouseIcon", "ListHouseIconButton", "checklistButton");
        Share(Ui("MainPanel/Checklist/Icon"), "checklistIcon");
        Share(Ui("MainPanel/Checklist/OffersIcon", false), "offersIcon");
        Share(Anim(Ui("MainPanel/Checklist/StarBar", false)).gameObject, "CheckListStarBar", "ListHouseIconStarbar");
        GameObject offerBar = Anim(Ui("MainPanel/Checklist/OfferBar", false)).gameObject;
        Share(offerBar, "CheckListOfferBar", "ListHouseIconTimebar");
        Share(SceneKit.At<HFTextUIHelper>(offerBar, "Text").gameObject, "ListHouseIconTimebarText");
        GameObject checklistPanel = Anim(Ui("ChecklistPanel", false)).gameObject;
        Share(checklistPanel, "CheckListPanelAnimObject", "ListHousePanel2");
        Share(Event(Ui("ChecklistPanel/ProblemArea")), "ProblemAreaButtonEvent", "probmlemButton");
        Share(Event(Ui("ChecklistPanel/ListHouse")), "ListHousePanelButton");
        Share(SceneKit.At<HFTextUIHelper>(checklistPanel, "Jobs").gameObject, "jobsText");
        Share(Anim(Ui("RenovationPanel", false)).gameObject, "RenovationPanelAnimObject");
        Share(Event(Anim(Ui("RenovationButton", false)).gameObject), "renovationButtonAnimObject", "renovationButtonEvent", "renovationButton");
        GameObject viewButton = Event(Ui("ViewButton", false));
        viewButton.GetComponent<Button>().onClick.AddListener(gameUI.CameraStateHorizontalTransfer);
        Share(viewButton, "horizontalViewChangingButton", "changeViewButton");
        Share(Event(Ui("BackViewButton")), "BackViewButton", "backViewButton");

        // the HUD with its fake balances, and the dialogue
        TutorialHUDManager hud = SceneKit.At<TutorialHUDManager>(canvas, "HUD");
        hud.mainPanel = Anim(Ui("HUD/Panel", false));
        Fill(hud, hud.mainPanel.gameObject);
        foreach (Animator counter in new[] { hud.sweatAnimator, hud.bloodAnimator, hud.currencyAnimator }) SceneKit.Path(counter.gameObject, "Icon");
        Share(hud.mainPanel.gameObject, "currencyHUD", "currencyBar");
        achievement.currencyBar = hud;

        // the renovation timer over the house: its collect button (the time hover icon) and its hearts rush bar
        GameObject timeHoverObject = Ui("TimeHover", false);
        TutorialTimeHover timeHover = timeHoverObject.AddComponent<TutorialTimeHover>();
        timeHover.c = scaler;
        timeHover.currentAnimator = SceneKit.Add<Animator>(timeHoverObject);
        timeHover.iconUIScript = Locator(timeHoverObject);
        timeHover.rushAnimator = SceneKit.At<Animator>(timeHoverObject, "RushBar");
        timeHover.BloodBar = SceneKit.Path(timeHoverObject, "RushBar/BloodBar");
        timeHover.BloodBar.SetActive(false);
        Fill(timeHover, timeHoverObject);
        Share(timeHoverObject, "TimeHover");
        Share(Event(SceneKit.Path(timeHoverObject, "Icon")), "RenovationButtonEvent", "TimeHoverIcon");
        Share(Event(SceneKit.Path(timeHover.BloodBar, "Rush")), "BloodRushButtonEvent");

        // the offer panel MS_Offer fills with its two fake offers
        GameObject offerObject = Ui("OfferUI");
        TutorialOfferUIManager offerUI = offerObject.AddComponent<TutorialOfferUIManager>();
        offerUI.newOfferPanel = Anim(Ui("OfferUI/MonoOfferPanelAnimUIObject")).gameObject;
        offerUI.nextOfferPanel = Anim(Ui("OfferUI/NextOfferPanel", false)).gameObject;
        offerUI.freshlist = Anim(Ui("OfferUI/MonoOfferPanelAnimUIObject/FreshListAnimUIObject")).gameObject;
        offerUI.houseSoldResultUIScript = Ui("OfferUI/NewHouseSoldResult", false).AddComponent<HFHouseSoldScript>();
        Fill(offerUI, offerObject);
        foreach (Transform avatars in new[] { offerUI.offerAvatar, offerUI.cardOfferAvatar }) { SceneKit.Path(avatars, "0"); SceneKit.Path(avatars, "1"); }
        offerObject.SetActive(false);
        offer.currentOfferUIScript = offerUI;

        // the title screen's background, the milestones' own panels and buttons, and the scene's wiring of each button to its milestone
        GameObject background = Ui("MS_TitleScreen/Background", false);
        SceneKit.Add<Image>(background);
        Share(SceneKit.Add<TutorialFadeScript>(background).gameObject, "Background", "BackgroundFadeScript");
        GameObject stagingTab = Event(Ui("MS_Staging/StagingTab"));
        Share(stagingTab, "stagingTabButtonEvent", "stagingTabButton");
        Share(Ui("MS_Staging/StagingTab/Anchor"), "stagingTabButtonAnchor");
        Share(Anim(Ui("MS_ListHouse/ListHousePopout", false)).gameObject, "listHousePopout", "listHousePopoutAnimObject");
        Share(Event(Anim(Ui("MS_Achievement/AchievementIcon", false)).gameObject), "achievementIconAnimObject", "achievementIconButtonEvent");
        Share(Event(Anim(Ui("MS_Achievement/MarketButton", false)).gameObject), "marketButtonAnimObject", "marketButtonEvent");
        foreach (TutorialMilestone m in main.mileStones)
        {
            Fill(m, Ui(m.name));
            foreach (FieldInfo f in m.GetType().GetFields(Fields))
                if (f.GetValue(m) is Component c && c && c.GetComponent<TutorialButtonEvent>() is TutorialButtonEvent e && e.currentMasterMilestone == null)
                    e.currentMasterMilestone = m;
        }
        SceneKit.Path(paint.MaterialButton.gameObject, "DetailPanel");
        foreach (GameObject hidden in new[] { buy.BuyHousePanel.gameObject, achievement.achievementFanfare.gameObject, achievement.OptionPanelAnimObject.gameObject,
            achievement.Store, achievement.BuyPopUp, staging.StagingPanel, staging.ConstructionPanel })
            hidden.SetActive(false);
        Canvas.ForceUpdateCanvases();
    }

    // ---- what both tutorials' milestones share (this scene's canvas; the HUD's in-game tutorial panel), made under `parent`

    // The block panel, the tap rectangle that moves a speech on, the hint and its text, and the dialogue (a tap on its skip
    // panel completes the rolling text), hidden, each handed to the milestone fields that name it.
    static void TutorialWidgets(GameObject parent, System.Collections.Generic.IEnumerable<TutorialMilestone> milestones)
    {
        GameObject Hidden(string name) { GameObject go = SceneKit.Path(parent, name); go.SetActive(false); return go; }
        GameObject block = Hidden("BlockPanel");
        SceneKit.Add<Image>(block);
        ShareWith(milestones, SceneKit.Add<TutorialBlockPanel>(block).gameObject, "blockPanel", "BlockPanel");
        GameObject tapRect = Hidden("TapRect");
        SceneKit.Add<Image>(tapRect);
        SceneKit.Add<Button>(tapRect).onClick.AddListener(SceneKit.Add<TutorialTapEvent>(tapRect).IncreaseMilestoneStep);
        ShareWith(milestones, tapRect, "tapRect");
        GameObject hint = SceneKit.Anim(Hidden("Hint")).gameObject;
        ShareWith(milestones, hint, "HintPanelAnimObject");
        ShareWith(milestones, SceneKit.At<HFTextUIHelper>(hint, "Base/Content/Text").gameObject, "HintText");
        TutorialDialogueSystem dialogue = SceneKit.At<TutorialDialogueSystem>(parent, "Dialogue");
        SceneKit.Fill(dialogue, dialogue.gameObject);
        dialogue.mainPanel.SetActive(false);
        SceneKit.Add<Image>(dialogue.skipPanel);
        SceneKit.Add<Button>(dialogue.skipPanel).onClick.AddListener(dialogue.SkipDialogue);
        dialogue.skipPanel.SetActive(false);
    }

    // A hand (its icon script: tap, flipped, hold, or the hidden button's hit area), hidden, popping in, following an anchor.
    static GameObject TutorialHand(GameObject parent, string name, Type icon, GameObject canvas)
    {
        GameObject go = SceneKit.Path(parent, name);
        go.SetActive(false);
        SceneKit.Anim(go);
        go.AddComponent(icon);
        TutorialLocator(go, canvas);
        return go;
    }

    // A follower of a world anchor (TutorialIconUIScript), laid out on the canvas.
    static TutorialIconUIScript TutorialLocator(GameObject go, GameObject canvas)
    {
        TutorialIconUIScript locator = SceneKit.Add<TutorialIconUIScript>(go);
        locator.iconRect = (RectTransform)go.transform;
        locator.canvasRectTransform = (RectTransform)canvas.transform;
        return locator;
    }

    // A button that is a TutorialButtonEvent: the milestone it is handed takes its click.
    static GameObject TutorialEvent(GameObject go)
    {
        SceneKit.Add<Image>(go);
        SceneKit.Add<TutorialButtonEvent>(go);
        return go;
    }

    // One object several milestone fields name: each field gets the object or its component of the field's type.
    static void ShareWith(System.Collections.Generic.IEnumerable<TutorialMilestone> milestones, GameObject go, params string[] names)
    {
        foreach (TutorialMilestone m in milestones)
            foreach (string name in names)
            {
                FieldInfo f = m.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(m, f.FieldType == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : (object)go.GetComponent(f.FieldType));
            }
    }

    // The effects the time hover leaves where a finished job earned its star (the same the game's timer uses).
    static void Register_DedicatedTutorial()
    {
        foreach (string fx in new[] { "VFX/FX_Cloud_Confetti_1", "VFX/FX_Sparkle_03_Falling" })
            Resources.Register(fx, () => new GameObject(fx.Substring(4)));
    }
}
