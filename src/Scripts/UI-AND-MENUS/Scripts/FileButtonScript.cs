/*
 * Acts as one entry in a save or load file list: it shows the file name and keeps the metadata for
 * that entry. A Setup overload stores the values for a city, a neighborhood or a house template.
 * On click, the button reports its id to SaveLoadUIScript or SaveLoadNeighborhoodUIScript, found
 * three parents up. The list can then read the entry's name, style, city, level range and
 * neighborhood id back through the properties.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FileButtonScript : MonoBehaviour {
    private bool inNeighborhoodTool;
    private Button button;
    private Text text;

    private int id = -1;
    private int neighborhoodID = -1;
    private string objName = string.Empty;
    private string style = string.Empty;
    private string cityName = string.Empty;
    private Vector2 minMaxStartingLevel = new Vector2(0, 0);

    private void Awake() {
        text = transform.GetChild(0).GetComponent<Text>();
        button = gameObject.GetComponent<Button>();
    }

    private void Start() {
        // The listener is added in Start, after Awake has cached the button, and reads
        // inNeighborhoodTool when clicked, so a Setup call made later still picks the right menu.
        button.onClick.AddListener(delegate {

            if (!inNeighborhoodTool) {
                // Assumes the list menu sits exactly three levels above this button.
                transform.parent.parent.parent.GetComponent<SaveLoadUIScript>().Selected(id);
            } else {
                transform.parent.parent.parent.GetComponent<SaveLoadNeighborhoodUIScript>().Selected(id);
            }

        });
    }

    public void Setup(string path, string cityName, int id, bool inNeighborhoodTool) {
        this.id = id;
        this.cityName = cityName;
        // For city entries the object name is the city name, read back through the property just
        // assigned.
        this.objName = CityName;
        text.text = path;
        this.inNeighborhoodTool = inNeighborhoodTool;
    }

    public void Setup(string path, string cityName, int id, int neighorhoodID, bool inNeighborhoodTool, string objName) {
        this.id = id;
        this.objName = objName;
        this.cityName = cityName;
        text.text = path;
        this.neighborhoodID = neighorhoodID;
        this.inNeighborhoodTool = inNeighborhoodTool;
    }

    public void Setup(string path, int id, bool inNeighborhoodTool, string objName, string style, Vector2 minMaxStartingLevel) {
        this.id = id;
        this.objName = objName;
        this.style = style;
        this.minMaxStartingLevel = minMaxStartingLevel;
        text.text = path;
        this.inNeighborhoodTool = inNeighborhoodTool;
    }

    /// <summary>
    /// The file name is the label text set by Setup, not a separate field.
    /// </summary>
    public string FileName {
        get { return text.text; }
    }

    public string Name {
        get { return objName; }
    }

    public string Style {
        get { return style; }
    }

    public string CityName {
        get { return cityName; }
    }

    public Vector2 MinMaxStartingLevel {
        get { return minMaxStartingLevel; }
    }

    public int NeighborhoodID {
        get { return neighborhoodID; }
    }
}
