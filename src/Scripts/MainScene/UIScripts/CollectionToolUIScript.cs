/*
 * Lets the user pick a collection type from a generated button list, fill in the collection's
 * fields and save a new collection to GridSystemScript.S. Start finds every control by fixed child
 * index, fills the size dropdown from RenovationType.Size names and builds the type buttons.
 * Selected highlights the chosen button and enables the furniture-only fields. Save creates the
 * collection for the selected type and closes the panel through MainUIScript.S.Cancel. Because the
 * controls are found in Start, Setup and Selected need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CollectionToolUIScript : MonoBehaviour {
    public enum CollectionType { none,
        furniture,
        walls,
        floors,
        breakable
    }

    private RectTransform typeList;
    private InputField collectionModifier;
    private InputField collectionName;
    private InputField renovationCapability;
    private InputField material;
    private InputField reqLevel;
    private InputField reqAbility;
    private Dropdown sizeDropdown;

    private CollectionType collectionType;
    private int selected = -1;

    private void Start() {
        typeList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        collectionModifier = transform.GetChild(4).GetComponent<InputField>();
        reqLevel = transform.GetChild(6).GetComponent<InputField>();
        reqAbility = transform.GetChild(8).GetComponent<InputField>();
        sizeDropdown = transform.GetChild(10).GetComponent<Dropdown>();
        renovationCapability = transform.GetChild(12).GetComponent<InputField>();
        material = transform.GetChild(14).GetComponent<InputField>();
        collectionName = transform.GetChild(15).GetComponent<InputField>();


        string[] sizeEnums = new string[System.Enum.GetNames(typeof(RenovationType.Size)).Length];
        sizeEnums = System.Enum.GetNames(typeof(RenovationType.Size));
        List<string> sizeDropdownOptions = new List<string>(sizeEnums);
        sizeDropdown.AddOptions(sizeDropdownOptions);

        UpdateTypeList();
    }

    /// <summary>
    /// Resets the form for a new collection; the modifier default of 1 keeps float.Parse in Save
    /// valid when the field is left untouched.
    /// </summary>
    public void Setup() {
        collectionName.text = string.Empty;
        collectionModifier.text =1.ToString();
        reqLevel.text = 0.ToString();
        reqAbility.text = string.Empty; 
        sizeDropdown.value = 0;
        renovationCapability.text = string.Empty;
        material.text = string.Empty;
    }


    private void UpdateTypeList() {
        int types = 0;
        for(int i = 0; i < typeList.transform.childCount; i++) {
            Destroy(typeList.transform.GetChild(i).gameObject);
        }

        // Buttons are made for every enum value except the first and last, so ids 1 to 3
        // (furniture, walls, floors) get buttons and none and breakable do not; the button for id
        // n ends up at child index n - 1.
        for (int i = 1; i < System.Enum.GetValues(typeof(CollectionType)).Length-1; i++) {

            types++;

            GameObject obj = GameObject.Instantiate(Resources.Load("UI/CollectionToolButton"),Vector3.zero,Quaternion.identity) as GameObject;
            obj.transform.GetComponent<CollectionToolButtonScript>().Setup(i);
            obj.transform.SetParent(typeList.transform,false);          

        }

        // Each button gets 30 units of height, so three types give a list 90 tall.
        typeList.sizeDelta = new Vector2(1, 30 * types);        
    }

    public void Selected(int id) {
        // Only a different earlier selection is reset to white, so reselecting the same button
        // leaves it grey. The child index is id - 1 because id 0 (none) has no button.
        if(selected != -1 &&  selected != id) {
            // Set default
            ColorBlock cb = typeList.GetChild(selected-1).GetComponent<Button>().colors;
            cb.normalColor = Color.white;
            typeList.GetChild(selected - 1).GetComponent<Button>().colors = cb;
        }
        
        selected = id;
        collectionType = (CollectionType)id;

        // Furniture IDs
        if (collectionType == CollectionType.furniture) {
            reqLevel.interactable = true;
            reqAbility.interactable = true;
            sizeDropdown.interactable = true;
            renovationCapability.interactable = true;
            material.interactable = true;
        }
        else {
            reqLevel.interactable = false;
            reqAbility.interactable = false;
            sizeDropdown.interactable = false;
            renovationCapability.interactable = false;
            material.interactable = false;
        }

        // Button Clicked
        ColorBlock cb1 = typeList.GetChild(selected - 1).GetComponent<Button>().colors;
        cb1.normalColor = Color.grey;
        typeList.GetChild(selected - 1).GetComponent<Button>().colors = cb1;

    }

    public void Save() {
        // A type of none or breakable creates nothing but still closes the panel. float.Parse
        // throws FormatException on non-numeric modifier text, which stops Save before the panel
        // closes.
        if (collectionType == CollectionType.furniture) {
            // create new col
            FurnitureCollection col = new FurnitureCollection();
            col.CollectionName = collectionName.text;
            col.RenovationModifier = float.Parse(collectionModifier.text);
            GridSystemScript.S.NewCollectionFurniture(col, true, true);
        }
        else if (collectionType == CollectionType.walls) {
            StructureCollection col = new StructureCollection();
            col.CollectionName = collectionName.text;
            col.RenovationModifier = float.Parse(collectionModifier.text);
            GridSystemScript.S.NewCollectionWall(col);
        }
        else if (collectionType== CollectionType.floors) {
            StructureCollection col = new StructureCollection();
            col.CollectionName = collectionName.text;
            col.RenovationModifier = float.Parse(collectionModifier.text);
            GridSystemScript.S.NewCollectionFloor(col);
        }

        MainUIScript.S.Cancel();

    }
}
