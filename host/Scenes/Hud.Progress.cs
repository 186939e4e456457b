// The HUD's progression panels (jobs 21-23, 31, 37): the missions menu's list and blocker, the skill tree menu (front page,
// then the tree), the achievements list and the badge on its button, the story dialogue, the currency bursts a claim
// spawns, and the operator's debug panel (GetProfileCurrency, asleep until an operator opens it); the prefabs they
// instantiate; and the tech tree tool's panel (TechTreeTool, called by the NeighborhoodTool scene).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Progress(GameObject ui, ManagerUIScript hud)
    {
        GameObject Obj(string path, bool active = true) { GameObject go = SceneKit.Path(ui, path); go.SetActive(active); return go; }
        ScrollRect Scroll(GameObject go) { ScrollRect s = SceneKit.Add<ScrollRect>(go); s.content = (RectTransform)SceneKit.Path(go, "Content").transform; return s; }

        // the backdrop the HUD's menus open on, and the bursts a claimed reward spawns
        if (hud.menu == null) hud.menu = Obj("Menu", false);
        UIParticleManager particles = SceneKit.At<UIParticleManager>(ui, "Particles");
        if (particles.particlePrefabs[0] == null)
            particles.particlePrefabs = Array.ConvertAll(Enum.GetNames(typeof(UIParticleManager.PARTICLE_TYPE)), n => EngineHost.Prefab(() => new GameObject(n + "Particles")));

        // missions: the menu BuildHud made gets its list, its blocker and its pop-out
        GameObject missions = hud.missionMenuUIScript.gameObject;
        hud.missionMenuAnimUIScript = SceneKit.Anim(missions);
        Scroll(SceneKit.Path(missions, "MissionList"));
        SceneKit.Path(missions, "Blocker").SetActive(false);

        // skill tree: child 0 the front page, child 1 the tree (its content holds the buttons)
        GameObject tree = Obj("TechTree", false);
        SceneKit.Path(tree, "FrontPage/Content");
        Scroll(SceneKit.Path(tree, "SkillTree"));
        hud.techTreeAnimUIScript = SceneKit.Anim(tree);
        hud.techTreeUIScript = tree.AddComponent<TechTreeUIScript>();

        // achievements: the list (it sets itself up when shown) and the badge of its button
        if (hud.achievementsNotification == null) hud.achievementsNotification = Obj("AchievementsButton/Notification", false);
        GameObject achievements = Obj("AchievementList", false);
        Scroll(SceneKit.Path(achievements, "Achievements/AchievmentListMask/AchievementsList")).content = (RectTransform)SceneKit.Path(achievements, "Achievements/AchievmentListMask/AchievementsList/Panel").transform;
        SceneKit.At<HFTextUIHelper>(achievements, "Achievements/Completed/Image/Text");
        achievements.AddComponent<AchievementListUIScript>();

        // story dialogue: the text box (its width wraps the lines), the speaker's name plate, the two faces, the "more" arrow
        GameObject dialogue = Obj("DialoguePanel", false);
        SceneKit.At<HFTextUIHelper>(dialogue, "Dialogue/Text");
        ((RectTransform)SceneKit.At<Text>(dialogue, "Dialogue/Text").transform).sizeDelta = new Vector2(900f, 160f);
        SceneKit.Path(dialogue, "Dialogue/More/Arrow/Back");
        SceneKit.Path(dialogue, "Dialogue/More/Arrow/Shadow");
        SceneKit.Path(dialogue, "Dialogue/More/Arrow/Icon").SetActive(false);
        SceneKit.Path(dialogue, "Header/Text/Plate");
        SceneKit.At<HFTextUIHelper>(dialogue, "Header/Text/Name/Text");
        SceneKit.At<Image>(dialogue, "LeftChar");
        SceneKit.At<Image>(dialogue, "RightChar");
        dialogue.AddComponent<DialogueSystem>();

        // the operator's debug panel: currency cheats, the house picker and forced problem areas, skill and level cheats
        GameObject debug = Obj("DebugPanel", false);
        SceneKit.Fill(debug.AddComponent<GetProfileCurrency>(), debug);
    }

    static void Register_Progress()
    {
        Resources.Register("UI/MissionTab", () =>
        {
            GameObject tab = new GameObject("MissionTab");
            SceneKit.Fill(tab.AddComponent<MissionTabScript>(), tab);
            return tab;
        });
        Resources.Register("UI/AchievementTab", () =>
        {
            GameObject tab = new GameObject("AchievementTab");
            AchievementButtonScript button = tab.AddComponent<AchievementButtonScript>();
            button.progressBar = SceneKit.At<Image>(tab, "Progress/Bar");
            for (int i = 0; i < 3; i++)
            {
                button.posts[i] = SceneKit.At<Image>(tab, "Stars/Post" + i);
                button.stars[i] = SceneKit.At<Image>(tab, "Stars/Post" + i + "/Star");
            }
            SceneKit.Fill(button, tab);
            button.claimButton.onClick.AddListener(button.Claim);
            return tab;
        });
        // a node of the skill tree and of the tech tree tool (child 0 its name, the lines after), the lines, the tool's tick boxes
        Resources.Register("UI/TechTreeButton", () =>
        {
            GameObject button = new GameObject("TechTreeButton");
            SceneKit.At<Text>(button, "Name");
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<TechTreeButtonScript>();
            return button;
        });
        Resources.Register("UI/UILine", () => { GameObject line = new GameObject("UILine"); line.AddComponent<Image>(); return line; });
        Resources.Register("UI/TechTreeAbilityButton", () =>
        {
            GameObject button = new GameObject("TechTreeAbilityButton");
            SceneKit.At<Text>(button, "Text");
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<TechTreeAbilityButton>();
            return button;
        });
    }

    // The tech tree tool (the operator's editor of abilities, their prerequisites and unlocks), as TechTreeToolUIScript
    // reads it by child index: [0] the ability panel ([1] parent, [3] prerequisite tier, [5] ID, [7] name, [9] optional
    // prerequisites, [11] prerequisites and [13] unlocks lists, [17] tier; the others are their labels), [1] the tree
    // window (its child 1 the scroll view, whose child 0 holds the buttons).
    static void TechTreeTool(GameObject tool)
    {
        Type I = typeof(InputField);
        GameObject panel = Panel(tool, "Ability", null, typeof(Text), null, I, null, I, null, I, null, I, null, typeof(ScrollRect), null, typeof(ScrollRect), null, null, null, I);
        foreach (int list in new[] { 11, 13 }) panel.transform.GetChild(list).GetComponent<ScrollRect>().content = (RectTransform)SceneKit.Path(panel.transform.GetChild(list), "List").transform;
        GameObject window = SceneKit.Path(tool, "Tree");
        SceneKit.Path(window, "Toolbar");
        GameObject view = SceneKit.Path(window, "View");
        view.AddComponent<ScrollRect>().content = (RectTransform)SceneKit.Path(view, "Panel").transform;
        tool.AddComponent<TechTreeToolUIScript>();
    }
}
