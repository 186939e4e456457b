// What the House scene holds: the camera with its manager; GameManagerScript (it builds the house from its template) with
// the tour's SplineController; the lights; and the game canvas: the object the renovation timers go under, the rush
// background button, the error text, the long-tap indicator, the house-value bar, GameUIScript with its panels (the
// renovation selection, the confirmations, buy, list, offers, rush, neighborhood stats), and PlayerInterfaceScript, fed
// the EasyTouch gestures as the scene's gesture triggers do.
using System.Reflection;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_House()
    {
        GameObject camera = SceneKit.MainCamera();
        SceneKit.Add<Rigidbody>(camera).useGravity = false;
        SceneKit.Add<CameraManagerScript>(camera).currentCameraManagerScript = camera.GetComponent<CameraManagerScript>();
        SceneKit.At<EventSystem>("EventSystem");

        GameObject game = SceneKit.Path((Transform)null, "GameManager");
        game.AddComponent<SplineController>();
        GameManagerScript manager = game.AddComponent<GameManagerScript>();
        // taps and the view changes pass through the walls GameManagerScript hides (layer HiddenWall)
        manager.mask = manager.detectFloorsAndWalls = manager.detectMarkers = manager.detectWalls = ~(1 << LayerMask.NameToLayer("HiddenWall"));
        manager.wallHighlightMat = new Material(Shader.Find("Standard")) { name = "WallHighlight" };

        GameObject canvas = SceneKit.Path((Transform)null, "GameUI");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        SceneKit.Path(canvas, "TimerStorage");
        manager.backgroundClick = SceneKit.At<Button>(canvas, "BackgroundClick");
        manager.backgroundClick.onClick.AddListener(manager.HideRenovationRushUI);
        ErrorText(canvas);
        SceneKit.At<Image>(canvas, "LongTapIndicator/Base/Fill");
        SceneKit.At<LongTapIndicatorUIScript>(canvas, "LongTapIndicator");
        GameObject progress = SceneKit.Path(canvas, "ProgressBar");
        SceneKit.Fill(progress.AddComponent<ProgressBarUIScript>(), progress);

        GameUIScript ui = canvas.AddComponent<GameUIScript>();
        SceneKit.Add<Animator>(canvas);
        SceneKit.Path(canvas, "UtilityPanel");
        ui.interiorLights = SceneKit.Path((Transform)null, "Lights/Interior");
        ui.exteriorLights = SceneKit.Path((Transform)null, "Lights/Exterior");
        foreach (string button in new[] { "listButton", "viewButtonBase" }) SceneKit.At<Button>(canvas, button);
        SceneKit.At<Animator>(canvas, "BuyListSellFanfare");
        ui.renoRushUI = SceneKit.At<RenovationRushUIScript>(canvas, "RenovationRush");

        // the renovation selection: its panel pops in and out, GameSelectionUIScript two levels under it and the style
        // confirmation two under that; the cards' list, with the confirm row among the cards (shown at the colour level: the
        // confirm button pops in, with a panel for each state)
        ui.selectionUI = SceneKit.Anim(SceneKit.Path(canvas, "SelectionUI")).gameObject;
        GameSelectionUIScript selection = ui.gameSelectionUIScript = SceneKit.At<GameSelectionUIScript>(ui.selectionUI, "Base/Content");
        ui.confirmStyleUI = selection.confirmStyleUIScript = SceneKit.At<ConfirmStyleUIScript>(selection.gameObject, "Confirm/Style");
        SceneKit.At<Button>(ui.confirmStyleUI.gameObject, "Accept").onClick.AddListener(ui.confirmStyleUI.Accept);  // confirms a breakable wall's pick
        selection.renoSelectionList = (RectTransform)SceneKit.At<VerticalLayoutGroup>(selection.gameObject, "renoSelectionScrollPanel/List").transform;
        SceneKit.At<Button>(selection.gameObject, "exitButton").onClick.AddListener(ui.Cancel);
        selection.confirmButton = SceneKit.Anim(SceneKit.Path(selection.renoSelectionList.gameObject, "ConfirmRow/Confirm")).gameObject;
        foreach (string panel in new[] { "Reno", "Rush", "Consultation", "Donation", "Collect" })
        {
            typeof(GameSelectionUIScript).GetField("confirm" + panel + "Panel").SetValue(selection, SceneKit.Path(selection.confirmButton, panel));
            typeof(GameSelectionUIScript).GetField("confirm" + panel + "Button").SetValue(selection, SceneKit.At<Button>(selection.confirmButton, panel + "/Base/" + (panel == "Reno" ? "Confirm" : panel)));
        }
        selection.confirmRenoButton.onClick.AddListener(selection.confirmStyleUIScript.Accept);
        selection.confirmButton.transform.parent.gameObject.SetActive(false);
        ui.selectionUI.SetActive(false);

        // the consultation confirmation's parts, which it finds by index
        GameObject consultation = SceneKit.Path(canvas, "confirmConsultationUI/Panel");
        SceneKit.Path(consultation, "Title");
        SceneKit.At<HFTextUIHelper>(consultation, "Info/Predicted");
        SceneKit.At<Image>(consultation, "Info/Tech/Icon");
        SceneKit.Path(consultation, "Cost");
        SceneKit.At<Button>(consultation, "Cancel");

        // the buy screen: its panel (its animator's clips get the slide-in sound), the house's characteristics, buy and cancel
        ui.BuyHouseMainPanel = SceneKit.Path(canvas, "BuyHouseMainPanel");
        ui.BuyHousePanel = SceneKit.Anim(SceneKit.Path(ui.BuyHouseMainPanel, "BuyHousePanel")).gameObject;
        ui.buyHouseUIScript = ui.BuyHousePanel.AddComponent<BuyHouseUIScript>();
        ui.BuyHousePanel.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("SlideIn", 0.5f));
        foreach (string part in new[] { "Budget", "Style", "Family" }) { SceneKit.At<Image>(ui.BuyHousePanel, "houseInfo/" + part); SceneKit.At<HFTextUIHelper>(ui.BuyHousePanel, "houseInfo/" + part + "/Text/Text"); }
        ui.buyHouseCancelButton = SceneKit.At<Button>(ui.BuyHousePanel, "Cancel");
        ui.buyHouseCancelButton.onClick.AddListener(ui.PlayHideBuyHouseFanfareAnim);

        // the list screen (its texts are HFTextUIHelpers, its fanfare pops in) and the offers screen (its own canvas; the
        // new, next and past offers' panels)
        ui.listHouseUI = SceneKit.Path(canvas, "listHouseUI");
        ui.listHousePanel = SceneKit.Anim(SceneKit.Path(ui.listHouseUI, "listHousePanel")).gameObject;
        ui.listHouseUIScript = ui.listHousePanel.AddComponent<ListHouseUIScript>();
        foreach (string text in new[] { "housePriceText", "hintText", "marketMsg" }) SceneKit.At<HFTextUIHelper>(ui.listHousePanel, text);
        SceneKit.Anim(SceneKit.Path(ui.listHousePanel, "listHouseFanfare"));
        for (int i = 0; i < 3; i++) ui.listHouseUIScript.stars[i] = SceneKit.Path(ui.listHousePanel, "Stars/" + i);
        GameObject offers = SceneKit.Path(canvas, "OfferUI");
        offers.AddComponent<Canvas>();
        offers.AddComponent<Animator>();
        ui.offerUIScript = offers.AddComponent<OfferUIScript>();
        foreach (string panel in new[] { "newOfferPanel", "nextOfferPanel", "freshlist" }) SceneKit.Anim(SceneKit.Path(offers, panel));
        SceneKit.Path(offers, "allOffersPanel/Header");
        SceneKit.Path(offers, "OfferCards");
        for (int i = 0; i < OfferManager.MAX_LEGACY_OFFERS; i++)
        {
            GameObject card = SceneKit.Path(offers, "allOffersPanel/Offer" + i);
            foreach (string part in new[] { "Background", "ActiveCard/Capital/Profit", "ActiveCard/Capital/Loss", "ActiveCard/BestOffer" }) SceneKit.Path(card, part);
            foreach (string text in new[] { "Name", "Capital", "Time" }) SceneKit.At<HFTextUIHelper>(card, "ActiveCard/" + text + "/Text");
            SceneKit.At<HFAvatarMaker>(card, "ActiveCard/AvatarIcon");
        }
        offers.SetActive(false);

        // the rest of what the panels' scripts hold
        SceneKit.Fill(ui, canvas);
        foreach (MonoBehaviour panel in new MonoBehaviour[] { selection, ui.buyHouseUIScript, ui.renoRushUI, ui.listHouseUIScript, ui.offerUIScript })
            SceneKit.Fill(panel, panel.gameObject);
        ui.renoRushUI.houseRushButton.onClick.AddListener(ui.renoRushUI.OpenHouseRush);
        // the room's renovation and staging choice (ShowRoomTech's int overload: Construction 1, Staging 2), the floors, the view
        // panel; the selection's consultation switch, its staging tab and the confirm row's donation, consultation and collect (the
        // job's timer collects it, or shows its event); the consultation confirmation's cancel
        ui.setRenovationButton.onClick.AddListener(() => ui.ShowRoomTech(1));
        ui.setStagingButton.onClick.AddListener(() => ui.ShowRoomTech(2));
        ui.moveUpFloor.onClick.AddListener(() => manager.MoveToFloor(1));
        ui.moveDownFloor.onClick.AddListener(() => manager.MoveToFloor(-1));
        ui.viewButtonBase.GetComponent<Button>().onClick.AddListener(ui.ToggleViewPanel);
        selection.consultationButton.onClick.AddListener(() => selection.ConsultationSwitch(-1));
        selection.stagingButton.onClick.AddListener(() => selection.DoSetupTechSelection(2));
        selection.confirmDonationButton.onClick.AddListener(selection.confirmStyleUIScript.Accept);
        selection.confirmConsultationButton.onClick.AddListener(selection.GetHelp);
        selection.confirmCollectButton.onClick.AddListener(() =>
        {
            ManagerScript m = ManagerScript.S;
            int slot = m.Renovations.FindIndex(x => x.Type == ui.CurrentCollectionType && x.Neighborhood == m.CurrentNeighborhoodID && x.House == m.CurrentHouseID && x.Room == ui.CurrentRoom && x.Set == ui.CurrentSetType);
            manager.HoveringTimers[slot > -1 ? slot : manager.HoveringTimers.Count - 1].GetComponent<TimeHoverUIScript>().CollectRenovation();
        });
        SceneKit.At<Button>(consultation, "Cancel").onClick.AddListener(ui.confirmConsultationUI.Cancel);
        ui.buyHouseButton = ui.buyHouseUIScript.buyButton;
        ui.buyHouseButton.onClick.AddListener(ui.ConfirmedPurchasing);
        SceneKit.At<Button>(ui.previewButton.gameObject, "Base/Content").onClick.AddListener(ui.BuyHouseButtonClicked);    // a house for sale's buy button
        House_Offers(canvas, ui);
        House_Renovations(ui);

        // what the in-game tutorial finds here: the view button, whose back-to-neighborhood face (two levels under it) goes
        // back (IG_MS_GoBackToNeighborhood); the city's magnolia tree behind the house, named as an instance of the
        // furniture is, under the city's index (IG_MS_CollectTree; a tap on it collects, GameManagerScript.Click)
        SceneKit.At<Button>(canvas, "ViewButton").onClick.AddListener(ui.Back);
        SceneKit.Path(canvas, "ViewButton/Base/ViewButton/ExteriorToNeighborhood");
        GameObject yard = SceneKit.Path((Transform)null, "Yard/" + ManagerScript.S.CurrentCityID);
        yard.transform.position = new Vector3(-4f, 0f, 8f);
        GameObject tree = WorldMapTree(yard);
        tree.name += "(Clone)";
        tree.transform.localPosition = Vector3.zero;

        // the gestures, as the scene's EasyTouch triggers hand them to PlayerInterfaceScript
        PlayerInterfaceScript player = SceneKit.At<PlayerInterfaceScript>(canvas, "Input");
        foreach (string pair in new[] { "TouchStart:FingerTouchStart", "SimpleTap", "LongTap", "DoubleTap", "Drag", "DragEnd", "Swipe", "SwipeEnd", "Pinch",
            "PinchEnd", "Twist", "TwistEnd", "Drag2Fingers:DragTwoFinger", "DragEnd2Fingers:DragTwoFingerEnd", "Swipe2Fingers:SwipeTwoFinger",
            "SwipeEnd2Fingers:SwipeTwoFingerEnd", "TouchStart2Fingers:DoubleTouchStart", "TouchUp2Fingers:DoubleTouchEnd" })
        {
            string[] names = (pair + ":" + pair).Split(':');
            MethodInfo handler = typeof(PlayerInterfaceScript).GetMethod(names[1]);
            typeof(EasyTouch).GetEvent("On_" + names[0]).AddEventHandler(null, (EasyTouch.GestureHandler)(g => { if (player) handler.Invoke(player, new object[] { g }); }));
        }
    }

    // The prefabs the House scene instantiates.
    static void Register_House()
    {
        Resources.Register("UI/TimerHover", () =>
        {
            GameObject hover = new GameObject("TimerHover");
            // its animator's clips end with the AnimEvents that go on (the exp bar fills, the timer hides and the icons reset)
            GameObject anim = SceneKit.Path(hover, "Hover");
            SceneKit.Add<Animator>(anim).runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip("ShowTimer", 0.3f), new AnimationClip("HideTimer", 0.3f),
                new AnimationClip("Complete", 0.3f), EventClip("ShowTechTimer", "TimerShowTechFinished"), EventClip("HideTechTimer", "TimerHideTechFinished"));
            anim.AddComponent<AnimEvents>();
            anim.AddComponent<AnimationSoundCoordinator>();
            SceneKit.Path(anim, "Icon");
            foreach (string image in new[] { "timer", "expFilling" }) SceneKit.At<Image>(hover, image);
            TimeHoverUIScript timer = hover.AddComponent<TimeHoverUIScript>();
            SceneKit.Fill(timer, hover, "renovationRushUIScript");
            timer.collectButton.onClick.AddListener(timer.ToggleRushUI);
            timer.closeRushButton.onClick.AddListener(timer.CancelRushUI);
            return hover;
        });
        // the renovation selection's skill tab (SelectionTabScript on its button, two levels down) and colour swatch
        Resources.Register("UI/TechSelectButton", () =>
        {
            GameObject tab = new GameObject("TechSelectButton");
            GameObject button = SceneKit.Path(tab, "Base/TechButton");
            button.AddComponent<Button>();
            SceneKit.Fill(button.AddComponent<SelectionTabScript>(), button);
            return tab;
        });
        Resources.Register("UI/ColorSwatchButton", () => { GameObject swatch = new GameObject("ColorSwatchButton"); swatch.AddComponent<Toggle>(); SceneKit.At<Image>(swatch, "Background"); return swatch; });
        Resources.Register("Prefabs/Waypoint", () => new GameObject("Waypoint"));
        Resources.Register("UI/ProblemAreaIcon_BuyHouse", () =>
        {
            GameObject icon = new GameObject("ProblemAreaIcon_BuyHouse");
            foreach (string part in new[] { "Frame", "Done", "Problem" }) SceneKit.Path(icon, part).SetActive(false);
            SceneKit.At<Image>(icon, "Icon");
            foreach (string button in new[] { "gotoButton", "finishButton", "rushButton" }) SceneKit.At<Button>(icon, button);
            SceneKit.Fill(icon.AddComponent<ProblemAreasIconScript_BuyHouse>(), icon);
            return icon;
        });
        // the tap target GameManagerScript puts on a breakable wall
        Resources.Register("Prefabs/BreakableMarker", () =>
        {
            GameObject marker = new GameObject("BreakableMarker") { tag = "Breakable" };
            marker.AddComponent<BoxCollider>();
            marker.AddComponent<BreakableWallMarker>();
            return marker;
        });
    }

    // A part that pops in and out (Panel_Pop) in 0.3 s, then stands by or hides, as the flip callbacks wait for.
    static RuntimeAnimatorController PopAnimator()
    {
        return new RuntimeAnimatorController(new AnimationClip("Panel_PopIn", 0.3f), new AnimationClip("Panel_PopOut", 0.3f))
        {
            Transition = a => { AnimatorStateInfo s = a.GetCurrentAnimatorStateInfo(0); return s.normalizedTime < 1f ? null : s.IsName("Panel_PopIn") ? "StandBy" : s.IsName("Panel_PopOut") ? "Hide" : null; }
        };
    }

    // An animation clip of 0.3 s that ends with an event.
    static AnimationClip EventClip(string name, string endEvent)
    {
        AnimationClip clip = new AnimationClip(name, 0.3f);
        clip.AddEvent(new AnimationEvent { functionName = endEvent, time = 0.3f });
        return clip;
    }

    // The mid-renovation event's panel (ConfirmRenovationUIScript): the pitfall or fortune pops in, its texts, and the
    // pitfall's continue (Cancel: its penalty, then the menus close) or the fortune's pick.
    static void House_Renovations(GameUIScript ui)
    {
        ConfirmRenovationUIScript confirm = ui.confirmRenovationUI;
        SceneKit.Anim(confirm.fortunePitfall);
        foreach (Text text in new[] { confirm.titleText, confirm.descriptionText, confirm.penaltyAmount }) SceneKit.Add<HFTextUIHelper>(text.gameObject);
        confirm.continuePitfallButton.onClick.AddListener(confirm.Cancel);
        confirm.continueFortuneButtons.onClick.AddListener(confirm.Accept);
        confirm.gameObject.SetActive(false);
    }

    // What a selection card (UI/SelectionButton, registered with the build tool's) holds in the game: its material, colour,
    // name and sponsor panels flipping in and out, the colour swatches' toggle group, and the rest SelectionButtonScript shows.
    static void SelectionCard(SelectionButtonScript card)
    {
        foreach (string part in new[] { "materialTypeOverlay", "colorTypeOverlay", "typeNamePanel", "sponsorshipPanel" })
            SceneKit.Anim(SceneKit.Path(card.gameObject, part)).currentAnimator.runtimeAnimatorController = PopAnimator();
        SceneKit.At<ToggleGroup>(card.gameObject, "colorTypeSample");
        SceneKit.Fill(card, card.gameObject);
    }
}
