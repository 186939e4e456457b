using UnityEngine;
using UnityEngine.UI;

// A node of the tech tree ("UI/TechTreeButton"): the ability it shows, its name (child 0), and UI lines ("UI/UILine"
// children): child 1 to its parent, the next ones to its other prerequisites. Tapping it in the tech tree tool opens
// the ability for editing.
public class TechTreeButtonScript : MonoBehaviour
{
    public Ability SelectedAbility;
    const float LINE_WIDTH = 4f;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (NeighborhoodBuilderScript.S != null)
            {
                NeighborhoodBuilderScript.S.ShowAbility(SelectedAbility);
            }
        });
    }

    public void Setup(Ability ability)
    {
        SelectedAbility = ability;
        ResetText();
    }

    public void ResetText()
    {
        transform.GetChild(0).GetComponent<Text>().text = SelectedAbility.AbilityName;
    }

    public void DrawLine(Vector3 parentPosition)
    {
        DrawPreReqLine(parentPosition, 1);
    }

    // Stretches line child `index` (made when missing) from this button to the prerequisite's position.
    public void DrawPreReqLine(Vector3 prereqPosition, int index)
    {
        while (transform.childCount <= index)
        {
            GameObject newLine = Instantiate(Resources.Load<GameObject>("UI/UILine"), transform.position, Quaternion.identity) as GameObject;
            newLine.transform.SetParent(transform);
        }
        RectTransform line = transform.GetChild(index).GetComponent<RectTransform>();
        Vector3 direction = prereqPosition - transform.position;
        float scale = transform.lossyScale.x != 0f ? transform.lossyScale.x : 1f;
        line.position = transform.position + direction / 2f;
        line.sizeDelta = new Vector2(direction.magnitude / scale, LINE_WIDTH);
        line.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
    }
}
