/*
 * A list button that serves two panels. Setup with only an id labels it with that CollectionType
 * name (id 2 shows "walls") and reports clicks to the CollectionToolUIScript three parents up.
 * Setup with a FurnitureTypeSet labels it with the set's type and reports clicks to a
 * SetToolUIScript there instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionToolButtonScript : MonoBehaviour {
    
    private Button button;
    private Text text;
    private FurnitureTypeSet set = null;

    private int id = -1;

    public FurnitureTypeSet Set {
        get {
            return set;
        }
    }

    void Awake() {
        text = transform.GetChild(0).GetComponent<Text>();
        button = gameObject.GetComponent<Button>();
    }

    // Use this for initialization
    void Start() {

        button.onClick.AddListener(() =>
        {
            if (set == null) {
                transform.parent.parent.parent.GetComponent<CollectionToolUIScript>().Selected(id);
            }
            else {
                transform.parent.parent.parent.GetComponent<SetToolUIScript>().Selected(id);
            }
        });
    }

    public void Setup(int id) {
        this.id = id;
        text.text = ((CollectionToolUIScript.CollectionType)id).ToString();
    }

    public void Setup(int id,FurnitureTypeSet set) {
        this.id = id;
        this.set = set;
        text.text = set.SetType;
    }
  
}
