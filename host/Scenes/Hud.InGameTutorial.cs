// The HUD's in-game tutorial (job 33): InGameTutorialMainManager and its nine milestones (IG_MS_*) in the order they come
// to a new player, each with its last step and whether it comes again (a new city, a reminder); the panel they show, laid
// at the canvas's lower-left corner (the icons that follow the map lay themselves out from there), with the widgets the
// first-run tutorial's milestones share too (block panel, hands, the hidden button over it, tap rectangle, hint,
// dialogue) and IG_MS_Facebook's connect popup; and what they point at on the HUD: the checklist and social buttons, the
// skill tree's buttons, the checklist's close button, the social page's Facebook button and the reminders request.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_InGameTutorial(GameObject ui, ManagerUIScript hud)
    {
        GameObject tutorial = SceneKit.Path(ui, "InGameTutorial");
        InGameTutorialMainManager main = tutorial.AddComponent<InGameTutorialMainManager>();
        main.c = ui.GetComponent<CanvasScaler>();
        T Milestone<T>(int requireStep, bool repeatable = false) where T : InGameTutorialMilestone
        {
            T m = SceneKit.At<T>(tutorial, typeof(T).Name);
            m.RequireStep = requireStep;
            m.repeatable = repeatable;
            return m;
        }
        IG_MS_EnteredNewCity entered = Milestone<IG_MS_EnteredNewCity>(2, true);
        IG_MS_Facebook facebook = Milestone<IG_MS_Facebook>(8, true);   // (and Consultation's 26) the last case's freeze steps once more
        IG_MS_PushNotifications push = Milestone<IG_MS_PushNotifications>(1, true);
        push.reminder = true;
        push.playerPrefCheck = "notifications";    // asked until the player allows reminders (NotificationScript)
        main.mileStones = new List<InGameTutorialMilestone>
        {
            Milestone<IG_MS_VisitHouse>(5), Milestone<IG_MS_CollectTree>(3), Milestone<IG_MS_GoBackToNeighborhood>(3), Milestone<IG_MS_Landmark>(23),
            Milestone<IG_MS_NewCityUnlocked>(0, true), entered, facebook, Milestone<IG_MS_Consultation>(26, true), push
        };
        entered.achievementTextIDs.Add("newCityAchievement2");   // the game text of each new city's welcome, from the second city on
        entered.unlockedTextIDs.Add("newCityUnlocked2");
        List<TutorialMilestone> all = main.mileStones.ConvertAll(m => (TutorialMilestone)m);
        void Share(GameObject go, params string[] names) { ShareWith(all, go, names); }

        // the panel, covering the canvas from its lower-left corner, and the widgets on it; the hands are drawn as large as
        // the milestones' offsets take them (236 by 236), the hidden button over the block panel
        Canvas canvas = ui.GetComponent<Canvas>();
        Vector2 size = new Vector2(Screen.width, Screen.height) / canvas.scaleFactor;
        GameObject panel = SceneKit.Path(tutorial, "Panel");
        RectTransform rect = (RectTransform)panel.transform;
        rect.pivot = Vector2.zero;
        rect.sizeDelta = size;
        rect.localPosition = -size / 2f;
        panel.SetActive(false);
        Share(panel, "tutorialMainPanel");
        TutorialWidgets(panel, all);
        GameObject Hand(string name, System.Type icon) { GameObject go = TutorialHand(panel, name, icon, ui); ((RectTransform)go.transform).sizeDelta = new Vector2(236f, 236f); return go; }
        Share(Hand("HandTap", typeof(TutorialHandTapIcon)), "HandTapIndicator", "tapIconLocator", "HandTapLocator");
        Share(Hand("HandTapFlipped", typeof(TutorialHandTapFlippedIcon)), "HandTapFlippedIndicator", "HandTapFlippedLocator");
        Share(Hand("HandTapFlippedInversed", typeof(TutorialHandTapFlippedInversedIcon)), "HandTapFlippedInversedIndicator", "HandTapFlippedInversedLocator");
        Share(TutorialEvent(Hand("HiddenButton", typeof(TutorialHiddenButtonIcon))), "hiddenButton", "hiddenButtonEvent", "hiddenButtonLocator");

        // IG_MS_Facebook's popup: no thanks, or connect
        facebook.facebookConnect = SceneKit.Anim(SceneKit.Path(panel, "FacebookConnect")).gameObject;
        SceneKit.At<Button>(facebook.facebookConnect, "NoThanks").onClick.AddListener(facebook.NoThanks);
        SceneKit.At<Button>(facebook.facebookConnect, "Connect").onClick.AddListener(facebook.ConnectToFacebook);
        facebook.facebookConnect.SetActive(false);
        facebook.connectFacebookButton = hud.friendsListUIScript.facebookButton;

        // the HUD's buttons they point at and press
        Share(hud.checkListButton, "checklistButton");
        Share(hud.socialButton.transform.Find("Frame/Content").gameObject, "socialButton");
        Button close = SceneKit.At<Button>(hud.checklistMenuUIScript.gameObject, "Panel/Close");
        close.onClick.AddListener(hud.ToggleCheckList);
        Share(close.gameObject, "checklistCloseButton");
        GameObject tree = hud.techTreeUIScript.gameObject;
        Button Btn(string path, UnityEngine.Events.UnityAction click) { Button b = SceneKit.At<Button>(tree, path); b.onClick.AddListener(click); return b; }
        Share(Btn("FrontPage/Content/SkillTree", () => hud.ToggleSkillTree(true)).gameObject, "skillTreeButton");
        Share(Btn("SkillTree/Back", () => hud.ToggleSkillTree(false)).gameObject, "skillTreeBackButton");
        Share(Btn("Close", hud.ToggleTechTree).gameObject, "backButton");
        hud.notificationsPermissionRequest = SceneKit.Anim(SceneKit.Path(ui, "NotificationsRequest")).gameObject;
        hud.notificationsPermissionRequest.SetActive(false);
    }
}
