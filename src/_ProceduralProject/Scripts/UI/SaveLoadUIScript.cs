/*
 * Drives a save/load file dialog. Setup switches between save and load mode and rebuilds the file
 * list from ManagerScript's template file names, Selected copies a clicked entry's details into
 * the input fields, and Accept or Delete act on those fields. Saving under a new name writes the
 * template directly through GridSystemScript, while any action on an existing file that has been
 * selected goes through MainUIScript.ConfirmSaveLoad first. Setup must run before Selected or
 * Accept, since it resets the selection and the mode flag they read.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System;

public class SaveLoadUIScript : MonoBehaviour {

    /// <summary>
    /// Index of the chosen entry in the file list, or -1 when none is chosen; Accept treats -1 as a
    /// new file name.
    /// </summary>
    private int fileSelected = -1;
    private RectTransform fileList;
    private string[] names = new string[0];
    private InputField nameField, fileNameField, minStartingLevel, maxStartingLevel, styleField;
    private Text submenuText;
    private bool isSaving = false;

    private void Start ()
    {
        // Child indices follow the dialog's hierarchy order, so reordering its children breaks
        // these lookups.
        fileList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        nameField = transform.GetChild(3).GetComponent<InputField>();
        fileNameField = transform.GetChild(4).GetComponent<InputField>();
        minStartingLevel = transform.GetChild(6).GetComponent<InputField>();
        maxStartingLevel = transform.GetChild(7).GetComponent<InputField>();
        styleField = transform.GetChild(10).GetComponent<InputField>();
        submenuText = transform.GetChild(0).GetComponent<Text>();
    }

    public void Setup(bool isSaving)
    {
        // In load mode the fields are read-only and only Selected fills them.
        if (isSaving)
        {
            submenuText.text = "Save";
            nameField.interactable = true;
            fileNameField.interactable = true;
            minStartingLevel.interactable = true;
            maxStartingLevel.interactable = true;
            styleField.interactable = true;
        }
        else
        {
            submenuText.text = "Load";
            nameField.interactable = false;
            fileNameField.interactable = false;
            minStartingLevel.interactable = false;
            maxStartingLevel.interactable = false;
            styleField.interactable = false;
        }

        int lastPos = 0;
        // Clearing the name and selection means Accept does nothing until an entry is picked or,
        // when saving, a name is typed.
        fileNameField.text = string.Empty;
        fileSelected = -1;
        this.isSaving = isSaving;

        names = new string[ManagerScript.S.NeighborhoodNames.Count];
        ManagerScript.S.NeighborhoodNames.Keys.CopyTo(names, 0);

        List<string> fileNames = ManagerScript.S.FileNames;

        //Destroys all old children
        for (int i = 0; i < fileList.transform.childCount; i++)
        {
            Destroy(fileList.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < fileNames.Count; i++)
        {
            lastPos++;

            GameObject templateButton = (GameObject)Instantiate(Resources.Load("UI/FileButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            Template templateFile = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, fileNames[i], true);
            // Each file is loaded to label its button with its house name, style and starting
            // range, and the loop index i is the id that Selected later uses as the child index.
            templateButton.transform.GetComponent<FileButtonScript>().Setup(fileNames[i], i, false, templateFile.HouseName, templateFile.Style, templateFile.MinMaxStartingRenovations);
            templateButton.transform.SetParent(fileList.transform, false);
        }
        // One row is 30 units tall, so four files give a content height of 120.
        fileList.sizeDelta = new Vector2(1, lastPos * 30);
    }

    public void Selected(int id)
    {
        fileSelected = id;
        nameField.text = fileList.GetChild(id).GetComponent<FileButtonScript>().Name;
        styleField.text = fileList.GetChild(id).GetComponent<FileButtonScript>().Style;
        fileNameField.text = fileList.GetChild(id).GetComponent<FileButtonScript>().FileName;
        minStartingLevel.text = fileList.GetChild(id).GetComponent<FileButtonScript>().MinMaxStartingLevel.x.ToString();
        maxStartingLevel.text = fileList.GetChild(id).GetComponent<FileButtonScript>().MinMaxStartingLevel.y.ToString();
    }

    public void Accept()
    {
        // An empty file name makes Accept do nothing in every mode.
        if (fileNameField.text != string.Empty)
        {
            if (fileSelected == -1)
            {
                if (isSaving)
                {
                    Debug.Log(DebugInfo.ColorString("call Save : " + isSaving, DebugInfo.Orange));
                    GridSystemScript.S.CurrentHouseName = nameField.text;
                    // A blank style keeps the current one rather than clearing it.
                    GridSystemScript.S.CurrentHouseStyle = styleField.text != string.Empty ? styleField.text : GridSystemScript.S.CurrentHouseStyle;
                    float minLevel, maxLevel;
                    // Both bounds must parse or the current range is kept; "1" and "x" leave it
                    // unchanged, and if the minimum fails the maximum is not parsed at all.
                    GridSystemScript.S.CurrentMinMaxStartingLevel = float.TryParse(minStartingLevel.text, out minLevel) && float.TryParse(maxStartingLevel.text, out maxLevel) ? new Vector2(minLevel, maxLevel) : GridSystemScript.S.CurrentMinMaxStartingLevel;
                    GridSystemScript.S.SaveTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, fileNameField.text);
                }
                // Load mode with no selection reaches this point directly, so it only closes the
                // dialog.
                if (!ManagerScript.S.InGame)
                {
                    MainUIScript.S.Cancel();
                }
                else
                {
                    GameUIScript.S.Cancel();
                }
            }
            else
            {
                if (isSaving)
                {
                    float minLevel, maxLevel;
                    // Overwriting an existing file passes the typed values on to the confirmation
                    // dialog instead of saving here.
                    MainUIScript.S.ConfirmSaveLoad(ConfirmUIScript.SaveMode.save, fileNameField.text, nameField.text, styleField.text, float.TryParse(minStartingLevel.text, out minLevel) && float.TryParse(maxStartingLevel.text, out maxLevel) ? new Vector2(minLevel, maxLevel) : GridSystemScript.S.CurrentMinMaxStartingLevel);
                }
                else
                {
                    MainUIScript.S.ConfirmSaveLoad(ConfirmUIScript.SaveMode.load, fileNameField.text, nameField.text, styleField.text, Vector2.zero);
                }
            }
        }
        
    }

    public void Delete()
    {
        // Uses whatever file name is in the field, whether it came from Selected or was typed.
        MainUIScript.S.ConfirmSaveLoad(ConfirmUIScript.SaveMode.delete, fileNameField.text, nameField.text, styleField.text, Vector2.zero);
    }

}
