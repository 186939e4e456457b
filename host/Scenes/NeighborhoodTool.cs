// What the NeighborhoodTool scene holds, the level designer's city and neighborhood editor: the tool services (see
// BuildTool.cs) and the canvas NeighborhoodBuilderScript reads by child index: [0] the building panel (file name text,
// the city's neighborhood dropdown, the selection list of maps, lots and templates), [1] save/load window (with its
// Accept and Delete buttons), [2] confirm, [4] characteristics tool (33 input fields: family 5, job 5, lifestyle 10,
// aesthetics 4, then the 9 neighborhood values), [5] tech tree tool (left asleep: it is the operator's), and the error text.
// Register_NeighborhoodTool registers the house label prefab; the city maps of the "neighborhoodmaps" bundle the tool
// edits are the Neighborhood scene's (Neighborhood.cs, NeighborhoodMap).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_NeighborhoodTool()
    {
        ToolServices(UserInterfaceScript.DevTool.neighborhood);

        GameObject canvas = SceneKit.Path((Transform)null, "Canvas");
        canvas.AddComponent<Canvas>();
        GameObject panel = SceneKit.Path(canvas, "Panel");                                                     // 0
        SceneKit.At<Text>(panel, "Title/FileName");
        Panel(panel, "Neighborhoods", null, null, null, null, null, null, null, typeof(Dropdown));
        SceneKit.Path(panel, "Selection/View/List");
        SceneKit.At<SelectionNeighborhoodUIScript>(panel, "Selection");
        SaveLoadNeighborhoodUIScript saveLoad = Panel(canvas, "SaveLoad", typeof(Text), null, null, typeof(InputField), typeof(InputField))  // 1
            .AddComponent<SaveLoadNeighborhoodUIScript>();
        SceneKit.At<Button>(saveLoad.gameObject, "Accept").onClick.AddListener(saveLoad.Accept);
        SceneKit.At<Button>(saveLoad.gameObject, "Delete").onClick.AddListener(saveLoad.Delete);
        SceneKit.Path(canvas, "SaveLoad/1/List");
        Panel(SceneKit.Path(canvas, "Confirm"), "Box", typeof(Text), typeof(Text));                            // 2
        SceneKit.At<ConfirmUIScript>(canvas, "Confirm").isNeighborhoodTool = true;
        SceneKit.Path(canvas, "Tools");                                                                        // 3
        GameObject fields = SceneKit.Path(canvas, "CharacteristicsTool/Fields");                               // 4
        for (int i = 0; i < 33; i++) SceneKit.At<InputField>(fields, i.ToString());
        SceneKit.At<CharacteristicsToolUIScript>(canvas, "CharacteristicsTool");
        GameObject techTree = SceneKit.Path(canvas, "TechTreeTool");                                           // 5
        TechTreeTool(techTree);
        ErrorText(canvas);
        canvas.AddComponent<NeighborhoodBuilderScript>().mask = ~(1 << 2);
    }

    static void Register_NeighborhoodTool()
    {
        Resources.Register("UI/HouseLabel", () =>
        {
            GameObject label = new GameObject("HouseLabel");
            label.AddComponent<HouseLabelUIScript>();
            SceneKit.At<Text>(label, "Text");
            return label;
        });
    }
}
