/*
 * Edits the name and renovation modifier of a furniture or structure collection. Start caches the
 * form controls by child index and fills the size dropdown from RenovationType.Size, so a Setup
 * overload can only run after Start. Setup keeps one collection, enables every control for
 * furniture, and disables the size, renovation, material, level, ability and build controls for
 * structures. Save writes the two edited fields back, makes that collection current in
 * GridSystemScript, selects it by its new name, and closes the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditCollectionToolUIScript : MonoBehaviour {

    private InputField collectionModifier;
    private InputField collectionName;
    private InputField renovationCapability;
    private InputField material;
    private InputField reqLevel;
    private InputField reqAbility;
    private Button buildCollection;

    private Dropdown sizeDropdown;

    private GameObject prefab;

    private FurnitureCollection editingFurnitureCollection;
    private StructureCollection editingStructureCollection;

    // Use this for initialization
    void Start () {
        // Child indices are fixed by the prefab: children 2, 4, 6, 8, 10, 12, 13 and 14 hold the
        // controls, and the skipped indices hold other children.
        collectionModifier = transform.GetChild(2).GetComponent<InputField>();
        reqLevel = transform.GetChild(4).GetComponent<InputField>();
        reqAbility = transform.GetChild(6).GetComponent<InputField>();
        sizeDropdown = transform.GetChild(8).GetComponent<Dropdown>();
        renovationCapability = transform.GetChild(10).GetComponent<InputField>();
        material = transform.GetChild(12).GetComponent<InputField>();
        collectionName = transform.GetChild(13).GetComponent<InputField>();
        buildCollection = transform.GetChild(14).GetComponent<Button>();

        string[] sizes = new string[System.Enum.GetNames(typeof(RenovationType.Size)).Length - 1];
        // The dropdown gets one option for every name in RenovationType.Size, in declaration
        // order.
        sizes = System.Enum.GetNames(typeof(RenovationType.Size));

        List<string> sizeOptions = new List<string>(sizes);
        sizeDropdown.AddOptions(sizeOptions);
    }
    public void Setup(FurnitureCollection collection) {
        // With no collection, the menu shows an error and closes without changing the editing
        // state.
        if(collection == null) {
            MainUIScript.S.ErrorText = "No collection selected!";
            MainUIScript.S.Cancel();
            return;
        }
        prefab = GridSystemScript.S.CurrentCollectionPrefab;
        editingFurnitureCollection = collection;
        // Only one of the two editing fields is non-null, and Save uses it to decide which
        // collection to update.
        editingStructureCollection = null;

        collectionName.text = collection.CollectionName;
        collectionModifier.text = collection.RenovationModifier.ToString();
        reqLevel.interactable = true;
        reqAbility.interactable = true;
        sizeDropdown.interactable = true;
        renovationCapability.interactable = true;
        material.interactable = true;
        buildCollection.interactable = true;
    }

    public void Setup(StructureCollection collection) {
        if (collection == null) {
            MainUIScript.S.ErrorText = "No collection selected!";
            MainUIScript.S.Cancel();
            return;
        }

        prefab = GridSystemScript.S.CurrentCollectionPrefab;
        editingFurnitureCollection = null;
        editingStructureCollection = collection;

        collectionName.text = collection.CollectionName;
        collectionModifier.text = collection.RenovationModifier.ToString();
        sizeDropdown.interactable = false;
        renovationCapability.interactable = false;
        material.interactable = false;

        reqLevel.interactable = false;
        reqAbility.interactable = false;
        buildCollection.interactable = false;
    }

    public void BuildCollections(bool singleSet = false) {

    }

    public GameObject Prefab {
        set {
            prefab = value;
        }
    }

    /// <summary>
    /// Save needs an earlier successful Setup, because its else branch takes the structure
    /// collection as the one being edited.
    /// </summary>
    public void Save() {
        if (editingFurnitureCollection != null) {
            editingFurnitureCollection.CollectionName = collectionName.text;
            // The modifier text must parse as a float, for example "1.5"; float.Parse throws on
            // other text.
            editingFurnitureCollection.RenovationModifier = float.Parse(collectionModifier.text);
            GridSystemScript.S.CurrentFurnitureCollection = editingFurnitureCollection;
        } else {
            editingStructureCollection.CollectionName = collectionName.text;
            editingStructureCollection.RenovationModifier = float.Parse(collectionModifier.text);
            GridSystemScript.S.CurrentStructureCollection = editingStructureCollection;
        }

        // The collection is looked up by the name just saved, so a renamed collection is found
        // under its new name.
        MainUIScript.S.SelectCollectionsCollection(collectionName.text);
        MainUIScript.S.Cancel();
    }
}
