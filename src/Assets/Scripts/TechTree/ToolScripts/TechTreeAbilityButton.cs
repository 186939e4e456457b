using UnityEngine;
using UnityEngine.UI;

// An entry of the tech tree tool's prerequisite or unlock list ("UI/TechTreeAbilityButton"): an ability to tick.
// Tapping it ticks or unticks it and tells the tool (TechTreeToolUIScript.Selected).
public class TechTreeAbilityButton : MonoBehaviour
{
    static readonly Color SELECTED_COLOR = new Color(0.55f, 0.85f, 0.55f);

    Ability ability;
    bool isPrereq;
    bool selected;

    public bool Selected
    {
        get { return selected; }
        set
        {
            selected = value;
            GetComponent<Image>().color = value ? SELECTED_COLOR : Color.white;
        }
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Selected = !Selected;
            GetComponentInParent<TechTreeToolUIScript>().Selected(Selected, ability.ID, isPrereq);
        });
    }

    public void Setup(Ability ability, bool isPrereq)
    {
        this.ability = ability;
        this.isPrereq = isPrereq;
        transform.GetChild(0).GetComponent<Text>().text = ability.ID + " " + ability.AbilityName;
    }
}
