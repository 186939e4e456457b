using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The build tool's menu on a tapped grid cell's furniture (MainUIScript.ShowPropSelector): its dropdown lists the
// cell's furniture slots; picking one moves that piece (GridSystemScript.SelectProp) or, in delete mode, deletes it.
public class PropSelectorUIScript : MonoBehaviour {
    Dropdown propDropdown;
    Vector3 propPos;
    bool isDeleting;

    void Awake()
    {
        propDropdown = transform.GetChild(0).GetComponent<Dropdown>();
    }

    void Start()
    {
        propDropdown.onValueChanged.AddListener(delegate(int a)
        {
            if (propDropdown.value > 0)
            {
                propDropdown.Hide();
                // grid x, grid y, slot
                Vector3 slot = new Vector3(propPos.x, propPos.y, propDropdown.value - 1);
                if (isDeleting)
                {
                    GridSystemScript.S.DeleteProp(slot);
                }
                else
                {
                    GridSystemScript.S.SelectProp(slot);
                }
            }
        });
    }

    public void Setup(List<string> objNames, Vector3 propPos, bool isDeleting)
    {
        propDropdown.Hide();
        propDropdown.ClearOptions();
        List<string> options = new List<string> { isDeleting ? "Delete prop" : "Move prop" };
        for (int i = 0; i < objNames.Count; i++)
        {
            options.Add(i + " - " + objNames[i]);
        }
        propDropdown.AddOptions(options);
        propDropdown.value = 0;
        this.propPos = propPos;
        this.isDeleting = isDeleting;
    }
}
