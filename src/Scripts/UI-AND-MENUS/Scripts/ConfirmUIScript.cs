/*
 * Shows a confirmation prompt for saving, loading or deleting a saved file, or for deleting a set,
 * and runs that action when the user accepts. A Setup overload stores the file name, mode and
 * extra values and writes the prompt text, and Accept later reads them back. Accept sends
 * house-template actions to GridSystemScript and ManagerScript, or sends city and neighborhood
 * actions to NeighborhoodBuilderScript and ManagerScript, depending on isNeighborhoodTool. Each
 * Setup relies on the two Text references cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConfirmUIScript : MonoBehaviour {

    /// <summary>
    /// Chooses which branch of Accept runs: false works on house templates and sets, true works on
    /// cities or neighborhoods.
    /// </summary>
    public bool isNeighborhoodTool;
    private bool saveLoadNeighborhoods;
    /// <summary>
    /// Stays none after the set-deletion Setup, and in the template branch of Accept none means
    /// "delete set".
    /// </summary>
    private SaveMode saveMode = SaveMode.none;
    private Text text;
    private Text fileNameText;
    /// <summary>
    /// Room and index of the set to delete; only the set-deletion Setup assigns them.
    /// </summary>
    private int room = -1;
    private int index = -1;

    private string objName = string.Empty;
    private string style = string.Empty;
    private Vector2 minMaxStartingLevel = new Vector2(0, 0);

    /// <summary>
    /// The prompt text is the first child of child 0 and the file name is the second child, so the
    /// prefab layout must keep that order.
    /// </summary>
    private void Awake() {
        text = transform.GetChild(0).GetChild(0).GetComponent<Text>();
        fileNameText = transform.GetChild(0).GetChild(1).GetComponent<Text>();
    }

    /// <summary>
    /// Template overload: besides the prompt, it stores the house name, style and level range that
    /// Accept writes into GridSystemScript before saving.
    /// </summary>
    public void Setup(SaveMode isSaving, string fileName, string name, string style, Vector2 minMaxStartingLevel) {
        fileNameText.text = fileName;
        objName = name;
        this.style = style;
        this.minMaxStartingLevel = minMaxStartingLevel;
        saveMode = isSaving;
        if (isSaving == SaveMode.save) {
            text.text = "Overwrite?";
        } else if (isSaving == SaveMode.load) {
            text.text = "Load template?\n Unsaved changes will be lost!";
        } else {
            text.text = "Delete template?";
        }
    }


    /// <summary>
    /// City and neighborhood overload: it leaves style and the level range untouched, and the flag
    /// picks the neighborhood or the city wording and save path.
    /// </summary>
    public void Setup(SaveMode isSaving, string fileName, string name, string city, bool saveLoadNeighborhoods = false) {
        fileNameText.text = fileName;
        objName = name;
        saveMode = isSaving;
        this.saveLoadNeighborhoods = saveLoadNeighborhoods;

        if (isSaving == SaveMode.save) {
            text.text = "Overwrite?";
        } else if (isSaving == SaveMode.load) {
            if (saveLoadNeighborhoods) {
                text.text = "Load neighborhood?\n Unsaved changes will be lost!";
            } else {
                text.text = "Load city?\n Unsaved changes will be lost!";
            }
        } else {
            if (saveLoadNeighborhoods) {
                text.text = "Delete neighborhood?";
            } else {
                text.text = "Delete city?";
            }
        }
    }

    /// <summary>
    /// Set-deletion overload: mode none sends Accept to GridSystemScript.S.DeleteSet with the
    /// stored room and index.
    /// </summary>
    public void Setup(string setName, int room, int index) {
        saveMode = SaveMode.none;
        fileNameText.text = setName;
        text.text = "Delete set?";
        this.room = room;
        this.index = index;
    }

    public void Accept() {

        if (!isNeighborhoodTool) {
            if (saveMode == SaveMode.save) {
                GridSystemScript.S.CurrentHouseName = objName;

                // An empty style keeps the house's current style instead of clearing it.
                GridSystemScript.S.CurrentHouseStyle = style != string.Empty ? style : GridSystemScript.S.CurrentHouseStyle;
                GridSystemScript.S.CurrentMinMaxStartingLevel = minMaxStartingLevel;

                // Name, style and level range are assigned first so the template is saved with
                // them.
                GridSystemScript.S.SaveTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, fileNameText.text);
                MainUIScript.S.Cancel();
            } else if (saveMode == SaveMode.load) {
                GridSystemScript.S.LoadTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, fileNameText.text);
                MainUIScript.S.Cancel();
            } else if (saveMode == SaveMode.delete) {
                ManagerScript.S.Delete(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, fileNameText.text);
                MainUIScript.S.Cancel();
            } else {
                GridSystemScript.S.DeleteSet(room, index);
                MainUIScript.S.Cancel();
            }
        } else {
            if (saveMode == SaveMode.save) {
                if (saveLoadNeighborhoods) {
                    NeighborhoodBuilderScript.S.SaveNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, fileNameText.text, objName, NeighborhoodBuilderScript.S.CityName, false);
                } else {
                    NeighborhoodBuilderScript.S.SaveCity(ManagerScript.SAVE_CITY_FOLDER_PATH, fileNameText.text, objName);
                }
            } else if (saveMode == SaveMode.load) {
                if (saveLoadNeighborhoods) {
                    NeighborhoodBuilderScript.S.LoadNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, fileNameText.text, false);
                } else {
                    NeighborhoodBuilderScript.S.LoadCity(ManagerScript.SAVE_CITY_FOLDER_PATH, fileNameText.text);
                }
            } else if (saveMode == SaveMode.delete) {
                if (saveLoadNeighborhoods) {
                    ManagerScript.S.DeleteNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, fileNameText.text);
                } else {
                    ManagerScript.S.DeleteCity(ManagerScript.SAVE_CITY_FOLDER_PATH, fileNameText.text);
                }
            }
            // Closes the neighborhood tool's dialog after every mode, including none, which does
            // nothing else here.
            NeighborhoodBuilderScript.S.Cancel();
        }
    }
    public enum SaveMode { none, load, save, delete };
}
