// The HUD's settings parts: the options menu (OptionMenuUIScript: its settings, social, achievements and videos tabs;
// the music, sound-effect and notification switches; the Facebook connect button; the language selection; credits,
// terms, privacy and help), the sound the video player keeps muted with the effects, the app rating prompt and
// Helpshift support.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Settings(GameObject ui, ManagerUIScript hud)
    {
        GameObject Obj(GameObject parent, string path, bool active = true) { GameObject go = SceneKit.Path(parent, path); go.SetActive(active); return go; }
        Button Btn(GameObject parent, string path, UnityAction click) { Button b = SceneKit.At<Button>(parent, path); if (click != null) b.onClick.AddListener(click); return b; }
        HFTextUIHelper Text(GameObject parent, string path) { return SceneKit.At<HFTextUIHelper>(parent, path); }
        HFAnimUIObjectScript Anim(GameObject parent, string path) { return SceneKit.Anim(SceneKit.Path(parent, path)); }
        // Awake reads its animator's clips (the pop-in sounds are added to them)
        void Clips(GameObject go) { SceneKit.Add<Animator>(go).runtimeAnimatorController = new RuntimeAnimatorController(); }
        T Switch<T>(GameObject parent, string path, bool on) where T : Component { GameObject go = SceneKit.Path(parent, path); SceneKit.Add<Toggle>(go).isOn = on; return SceneKit.Add<T>(go); }

        if (hud.menu == null) hud.menu = Obj(ui, "Menu", false);
        SceneKit.At<VideoPlayback>(ui, "VideoPlayback");

        // ---- the options menu; opened by ToggleOptionsMenu/ToggleSocial, its tabs by the three side buttons
        GameObject options = Obj(ui, "Options", false);
        hud.optionsMenuAnimUIObjectScript = SceneKit.Anim(options);
        Clips(options);
        OptionMenuUIScript menu = options.AddComponent<OptionMenuUIScript>();
        hud.optionsMenuUIScript = menu;
        menu.back = Btn(options, "Back", () => hud.ToggleOptionsMenu());
        menu.blockerPanel = Obj(options, "Blocker", false);
        menu.SettingTab = Anim(options, "Tabs/Settings");
        menu.SocialTab = Anim(options, "Tabs/Social");
        menu.AchievementTab = Anim(options, "Tabs/Achievements");
        menu.VideoArchiveTab = Anim(options, "Tabs/Videos");
        menu.settingsButton = Btn(options, "Tabs/Settings/Button", menu.EnlargeSettingButton);
        menu.socialButton = Btn(options, "Tabs/Social/Button", menu.EnlargeSocialButton);
        menu.achievementButton = Btn(options, "Tabs/Achievements/Button", menu.EnlargeAchievementButton);
        Btn(options, "Tabs/Videos/Button", menu.EnlargeVideoArchiveButton);

        // the achievements tab: the list (three levels under the tab, beside its slider) and the completed count
        GameObject achievements = SceneKit.Path(options, "Achievements");
        menu.achievementlist = (RectTransform)SceneKit.Path(achievements, "Scroll/Viewport/List").transform;
        SceneKit.At<Slider>(achievements, "Slider");
        menu.numCompleted = Text(achievements, "Completed");
        menu.AchievementCompleted = Anim(achievements, "CompletedBanner");

        // the settings tab
        GameObject settings = SceneKit.Path(options, "Settings");
        menu.playfabIDText = Text(settings, "PlayerID");
        menu.facebookLink = Btn(settings, "Facebook", null);
        Btn(settings, "Music", menu.ToggleMusic);
        menu.musicOnState = Obj(settings, "Music/On");
        menu.musicOffState = Obj(settings, "Music/Off");
        Btn(settings, "SFX", menu.ToggleSFX);
        menu.sfxOnState = Obj(settings, "SFX/On");
        menu.sfxOffState = Obj(settings, "SFX/Off");
        menu.notificationButton = Btn(settings, "Notifications", null).gameObject;
        // the switches start as a new player's settings: music and sound on, reminders off until the player allows them
        Switch<MusicToggleScript>(settings, "MusicToggle", true);
        Switch<SFXToggleScript>(settings, "SFXToggle", true);
        Switch<NotificationsToggleScript>(settings, "NotificationsToggle", false);
        menu.creditsPanel = Obj(settings, "Credits", false);
        Clips(menu.creditsPanel);
        Btn(settings, "CreditsButton", menu.ToggleCredits);
        Btn(settings, "Terms", menu.GotoTermsOfService);
        Btn(settings, "Privacy", menu.GotoPrivacyPolicy);
        Btn(settings, "Help", menu.GotoHelp);
        Btn(settings, "FAQ", () => HelpshiftManager.S.ShowHelpshiftFAQ());
        Btn(settings, "Language", menu.ShowLanguageOptions);
        menu.languageButtonText = Text(settings, "Language/Text");
        menu.languageButtonText.text = "English";   // the label as the scene holds it (Update reads it)

        // the language popup: a button a language (LanguageSelectionUI makes them when it starts), then OK or cancel
        menu.languageFanfare = Obj(options, "LanguagePopup", false);
        LanguageSelectionUI languages = SceneKit.At<LanguageSelectionUI>(menu.languageFanfare, "Selection");
        menu.languageSelectionUI = languages;
        ScrollRect scroll = SceneKit.At<ScrollRect>(menu.languageFanfare, "Selection/Scroll");
        languages.content = SceneKit.Path(scroll.gameObject, "Viewport/Content");
        scroll.content = (RectTransform)languages.content.transform;
        languages.languageButton = EngineHost.Prefab(() =>
        {
            GameObject go = new GameObject("LanguageButton");
            LanguageButtonScript b = go.AddComponent<LanguageButtonScript>();
            b.languageButton = go.AddComponent<Button>();
            b.image = go.AddComponent<Image>();
            b.hfTextHelper = SceneKit.At<HFTextUIHelper>(go, "Text");
            b.selectedColor = Color.green;
            b.unselectedColor = Color.white;
            return go;
        });
        Btn(menu.languageFanfare, "OK", () => menu.HideLanguageOptions(true));
        Btn(menu.languageFanfare, "Cancel", () => menu.HideLanguageOptions(false));

        // ---- support and the rating prompt (NeighborhoodManagerScript and IG_MS_EnteredNewCity show it)
        HelpshiftManager helpshift = SceneKit.At<HelpshiftManager>(ui, "Helpshift");
        GameObject rating = Obj(ui, "AppRating");
        AppRatingUIScript rate = rating.AddComponent<AppRatingUIScript>();
        rate.helpshift = helpshift;
        rate.rateUsPanel = Obj(rating, "Panel", false);
        SceneKit.Anim(rate.rateUsPanel);
        rate.promptPanel = Obj(rate.rateUsPanel, "Prompt");
        rate.negativePanel = Obj(rate.rateUsPanel, "Negative", false);
        rate.positivePanel = Obj(rate.rateUsPanel, "Positive", false);
        Btn(rate.promptPanel, "Yes", () => rate.ShowFeedbackPanel(true));
        Btn(rate.promptPanel, "No", () => rate.ShowFeedbackPanel(false));
        Btn(rate.positivePanel, "RateNow", rate.RateNow);
        Btn(rate.positivePanel, "Later", rate.DeclineWithReminder);
        Btn(rate.positivePanel, "Never", rate.DeclineNoReminder);
        Btn(rate.negativePanel, "Help", rate.Help);
        Btn(rate.negativePanel, "Close", rate.DeclineNoReminder);
    }
}
