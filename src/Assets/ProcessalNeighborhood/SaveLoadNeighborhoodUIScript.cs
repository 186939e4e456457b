using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The neighborhood tool's save/load window for cities or neighborhoods, as SaveLoadUIScript is the build tool's for
// templates: the saved files ("UI/FileButton" each) to pick from, a name and a file name. Accept saves under a new
// file at once and asks ConfirmUIScript before overwriting or loading; Delete asks it too.
public class SaveLoadNeighborhoodUIScript : MonoBehaviour {

    private int fileSelected = -1;
    private RectTransform fileList;
    private InputField nameField, fileNameField;
    private Text submenuText;
    private bool isSaving = false;
    private bool isNeighborhood = false;

    private void Awake()
    {
        fileList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        nameField = transform.GetChild(3).GetComponent<InputField>();
        fileNameField = transform.GetChild(4).GetComponent<InputField>();
        submenuText = transform.GetChild(0).GetComponent<Text>();
    }

    public void Setup(bool isSaving, bool isNeighborhood)
    {
        this.isSaving = isSaving;
        this.isNeighborhood = isNeighborhood;
        submenuText.text = (isSaving ? "Save " : "Load ") + (isNeighborhood ? "Neighborhood" : "City");
        nameField.interactable = isSaving;
        fileNameField.interactable = isSaving;
        nameField.text = string.Empty;
        fileNameField.text = string.Empty;
        fileSelected = -1;

        //Destroys all old children
        for (int i = 0; i < fileList.transform.childCount; i++)
        {
            Destroy(fileList.transform.GetChild(i).gameObject);
        }

        string path = isNeighborhood ? ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH : ManagerScript.SAVE_CITY_FOLDER_PATH;
        List<string> fileNames = Directory.Exists(path) ? new FileManager().ReadSaveFileNames(path) : new List<string>();
        for (int i = 0; i < fileNames.Count; i++)
        {
            GameObject fileButton = (GameObject)Instantiate(Resources.Load("UI/FileButton"), Vector3.zero, Quaternion.identity);
            if (isNeighborhood)
            {
                Neighborhood neighborhood = ManagerScript.S.LoadNeighborhood(path, fileNames[i]);
                fileButton.transform.GetComponent<FileButtonScript>().Setup(fileNames[i], neighborhood != null ? neighborhood.NeighborhoodCityName : string.Empty, i,
                    neighborhood != null ? neighborhood.NeighborhoodID : -1, true, neighborhood != null ? neighborhood.NeighborhoodName : string.Empty);
            }
            else
            {
                City city = ManagerScript.S.LoadCity(path, fileNames[i]);
                fileButton.transform.GetComponent<FileButtonScript>().Setup(fileNames[i], city != null ? city.CityName : string.Empty, i, true);
            }
            fileButton.transform.SetParent(fileList.transform, false);
        }
        fileList.sizeDelta = new Vector2(1, fileNames.Count * 30);
    }

    public void Selected(int id)
    {
        fileSelected = id;
        FileButtonScript file = fileList.GetChild(id).GetComponent<FileButtonScript>();
        nameField.text = file.Name;
        fileNameField.text = file.FileName;
    }

    public void Accept()
    {
        if (fileNameField.text == string.Empty)
        {
            return;
        }
        if (fileSelected == -1)
        {
            if (isSaving)
            {
                if (isNeighborhood)
                {
                    NeighborhoodBuilderScript.S.SaveNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, fileNameField.text, nameField.text, NeighborhoodBuilderScript.S.CityName, true);
                }
                else
                {
                    NeighborhoodBuilderScript.S.SaveCity(ManagerScript.SAVE_CITY_FOLDER_PATH, fileNameField.text, nameField.text);
                }
            }
            NeighborhoodBuilderScript.S.Cancel();
        }
        else
        {
            NeighborhoodBuilderScript.S.ConfirmSaveLoad(isSaving ? ConfirmUIScript.SaveMode.save : ConfirmUIScript.SaveMode.load, fileNameField.text, nameField.text, NeighborhoodBuilderScript.S.CityName, isNeighborhood);
        }
    }

    public void Delete()
    {
        if (fileSelected != -1)
        {
            NeighborhoodBuilderScript.S.ConfirmSaveLoad(ConfirmUIScript.SaveMode.delete, fileNameField.text, nameField.text, NeighborhoodBuilderScript.S.CityName, isNeighborhood);
        }
    }
}
