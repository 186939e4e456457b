// The HUD's checklist (ChecklistCardsMenuUIScript: opened by ToggleCheckList, set up by the HUD's Update once a bought
// house isn't listed): its panel popping in under it, and its four sections (problem areas, needs improvement, staging,
// extra jobs), each a header with its count ("Background/Num", three levels above the section's content panel) and
// the cards it makes: a card per job and one that folds the section's completed jobs.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Hud_Checklist(GameObject ui, ManagerUIScript hud)
    {
        if (hud.menu == null) { hud.menu = SceneKit.Path(ui, "Menu"); hud.menu.SetActive(false); }
        GameObject menu = SceneKit.Path(ui, "Checklist");
        ChecklistCardsMenuUIScript checklist = menu.AddComponent<ChecklistCardsMenuUIScript>();
        hud.checklistMenuUIScript = checklist;
        hud.checklistMenuAnimUIScript = checklist.checklistPanelAnimObject = SceneKit.Anim(SceneKit.Path(menu, "Panel"));
        foreach (string section in new[] { "problemArea", "needsImprovement", "staging", "extraJobs" })
        {
            SceneKit.At<HFTextUIHelper>(menu, "Panel/" + section + "/Background/Num");
            GameObject content = SceneKit.Path(menu, "Panel/" + section + "/Scroll/Viewport/Content");
            content.AddComponent<ContentSizeFitter>();
            typeof(ChecklistCardsMenuUIScript).GetField(section + "ContentPanel").SetValue(checklist, content);
            FieldInfo bar = typeof(ChecklistCardsMenuUIScript).GetField(section + "ContentProgressBar");
            if (bar != null) bar.SetValue(checklist, SceneKit.At<Image>(menu, "Panel/" + section + "/Background/Bar").gameObject);
        }
        SceneKit.At<Button>(menu, "Panel/ListHouse").onClick.AddListener(hud.ToggleListHouseUI);
        SceneKit.Fill(checklist, menu);
        for (int i = 0; i < checklist.filledStars.Length; i++) checklist.filledStars[i] = SceneKit.Path(menu, "Panel/Stars/" + i);
        menu.SetActive(false);
    }

    // A checklist card: its icon, the card the go-to button is, and the parts ChecklistCardScript shows; the completed-jobs card.
    static void Register_Checklist()
    {
        Resources.Register("UI/ChecklistCard", () =>
        {
            GameObject card = new GameObject("ChecklistCard");
            SceneKit.At<Image>(card, "Icon");
            SceneKit.At<Button>(card, "gotoButton");
            SceneKit.Fill(card.AddComponent<ChecklistCardScript>(), card);
            return card;
        });
        Resources.Register("UI/CompletedChecklistCard", () =>
        {
            GameObject card = new GameObject("CompletedChecklistCard");
            card.AddComponent<Image>();
            card.AddComponent<Button>();
            SceneKit.At<HFTextUIHelper>(card, "Status");
            return card;
        });
    }
}
