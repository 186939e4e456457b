using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The skill tree menu (the Magnolia Silos landmark, ManagerUIScript.ToggleTechTree): a front page (child 0) and the
// skill tree (child 1, a ScrollRect), drawn the way the tech tree tool draws it - a "UI/TechTreeButton" per ability at
// its Position with a line to its parent - the skills the player has reached lit, the others greyed.
public class TechTreeUIScript : MonoBehaviour
{
    GameObject frontPage;
    ScrollRect skillTree;

    void Init()
    {
        frontPage = transform.GetChild(0).gameObject;
        skillTree = transform.GetChild(1).GetComponent<ScrollRect>();
    }

    // reset: open on the front page, as the menu does when it opens.
    public void Setup(bool reset)
    {
        if (skillTree == null)
        {
            Init();
        }
        RectTransform panel = skillTree.content;
        for (int i = panel.childCount - 1; i >= 0; i--)
        {
            Destroy(panel.GetChild(i).gameObject);
        }
        Dictionary<string, TechTreeButtonScript> buttons = new Dictionary<string, TechTreeButtonScript>();
        Vector2 size = Vector2.zero;
        foreach (Ability ability in ManagerScript.S.Abilities.Values)
        {
            GameObject button = Instantiate(Resources.Load<GameObject>("UI/TechTreeButton"), Vector3.zero, Quaternion.identity) as GameObject;
            button.transform.SetParent(panel, false);
            button.GetComponent<RectTransform>().anchoredPosition = ability.Position;
            button.GetComponent<Button>().interactable = Reached(ability);
            TechTreeButtonScript buttonScript = button.GetComponent<TechTreeButtonScript>();
            buttonScript.Setup(ability);
            buttons[ability.ID] = buttonScript;
            size = Vector2.Max(size, new Vector2(ability.Position.x + 100, -ability.Position.y + 100));
        }
        foreach (TechTreeButtonScript buttonScript in buttons.Values)
        {
            TechTreeButtonScript parent;
            if (buttons.TryGetValue(buttonScript.SelectedAbility.ParentID, out parent))
            {
                buttonScript.DrawLine(parent.transform.position);
            }
        }
        panel.sizeDelta = size;
        if (reset)
        {
            ShowTechTree(false);
        }
    }

    public void ShowTechTree(bool showSkillTree)
    {
        if (skillTree == null)
        {
            Init();
        }
        frontPage.SetActive(!showSkillTree);
        skillTree.gameObject.SetActive(showSkillTree);
        if (showSkillTree)
        {
            skillTree.normalizedPosition = new Vector2(0, 1);
        }
    }

    // UnlockedAbilities holds each skill's level reached ("AAAAA" + "lll"), the abilities below it included.
    static bool Reached(Ability ability)
    {
        if (ability.ID.Length < 8)
        {
            return false;
        }
        string unlocked = ManagerScript.S.UnlockedAbilities.Find(x => x.Length >= 8 && x.Substring(0, 5) == ability.ID.Substring(0, 5));
        return unlocked != null && int.Parse(unlocked.Substring(5, 3)) >= int.Parse(ability.ID.Substring(5, 3));
    }
}
