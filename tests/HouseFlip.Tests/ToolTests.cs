using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The level designer's tools (jobs 34-36), driven through the entries their buttons and the mouse call.
public class ToolTests
{
    static void OpenTool(string scene)
    {
        Game.Boot(TestGame.Fresh());
        SceneManager.LoadScene(scene);
        Assert.True(EngineHost.RunUntil(() => ManagerScript.S != null && ManagerScript.S.setupComplete));
    }

    static T Part<T>(Component owner, string path) where T : Component { return owner.transform.Find(path).GetComponent<T>(); }

    // Presses the list button labelled so (a frame first: a new button wires its click in Start).
    static void Press(string list, string label)
    {
        EngineHost.Step();
        Transform buttons = GameObject.Find(list).transform;
        for (int i = 0; i < buttons.childCount; i++)
            if (buttons.GetChild(i).GetChild(0).GetComponent<Text>().text == label) { buttons.GetChild(i).GetComponent<Button>().Press(); return; }
        Assert.Fail("no button " + label);
    }

    // Points the mouse at a spot of the world and clicks there (UserInterfaceScript hands it to the tool).
    static void ClickAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        foreach (bool held in new[] { false, true, false }) { Input.SetMouse(screen, held); EngineHost.Step(); }
    }

    static void Type(InputField field, string text) { field.ActivateInputField(); field.text = text; field.DeactivateInputField(); }

    static string TemplateFile(string name) { return Path.Combine(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, name + ".json"); }

    [Fact]
    public void BuildToolMakesSavesLoadsAndDeletesATemplate()
    {
        OpenTool("BuildTool");
        MainUIScript ui = MainUIScript.S;
        string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        ui.New();
        Part<SetSizeUIScript>(ui, "SetSize").Accept();
        ui.RoomTool();
        RoomToolUIScript roomTool = Part<RoomToolUIScript>(ui, "RoomTool");
        roomTool.transform.GetChild(1).GetComponent<InputField>().text = "3x3_KT1";
        Part<Button>(roomTool, "Accept").Press();
        ui.ShowRoomSelection();
        Press("Canvas/ToolsPlacement/Selection/List", "3x3_KT1");
        Press("Canvas/ToolsPlacement/Selection/List", "floor_tile");
        ClickAt(new Vector3(5.5f, 1f, 5.5f));
        ui.ShowWallSelection();
        Press("Canvas/ToolsPlacement/Selection/List", "wall_exterior");
        ClickAt(new Vector3(6.5f, 1f, 5.5f));

        ui.SaveAs();
        SaveLoadUIScript saveLoad = Part<SaveLoadUIScript>(ui, "SaveLoad");
        foreach ((int field, string text) in new[] { (3, "Test Cottage"), (4, name), (6, "1"), (7, "3"), (10, "Classic") })
            saveLoad.transform.GetChild(field).GetComponent<InputField>().text = text;
        saveLoad.Accept();
        Template saved = JsonUtility.FromJson<Template>(File.ReadAllText(TemplateFile(name)));
        Assert.Equal("3x3_KT1", saved.RoomTypes.Single().RoomName);
        Assert.Equal(new Vector3(5, 0, 5), saved.Rooms[1].RoomTiles.Single());
        Assert.Equal("floor_tile", saved.Rooms[1].RoomTileID.Single());
        Assert.Equal("wall_exterior", saved.WallID.Single());
        Assert.Equal(new Vector3(6, 5, 0), saved.WallLocations.Single());

        ui.New();
        Part<SetSizeUIScript>(ui, "SetSize").Accept();
        foreach (ConfirmUIScript.SaveMode mode in new[] { ConfirmUIScript.SaveMode.load, ConfirmUIScript.SaveMode.delete })
        {
            ui.Load();
            Press("Canvas/SaveLoad/1/List", name);
            if (mode == ConfirmUIScript.SaveMode.load) saveLoad.Accept(); else saveLoad.Delete();
            Part<ConfirmUIScript>(ui, "Confirm").Accept();
            EngineHost.Step();
            if (mode == ConfirmUIScript.SaveMode.load)
            {
                Assert.Equal("Test Cottage", GridSystemScript.S.CurrentHouseName);
                Assert.Equal("3x3_KT1", GridSystemScript.S.Rooms.Single().RoomName);
                Assert.Equal(new Vector3(5, 0, 5), GridSystemScript.S.RoomManagers.Single().transform.GetChild(0).position);
                Assert.Equal(new Vector3(6, 0, 5), UnityEngine.Object.FindObjectsOfType<Wall>().Single().transform.position);
            }
        }
        Assert.False(File.Exists(TemplateFile(name)));
    }

    [Fact]
    public void BuildToolSavesNothingWithoutAFileName()
    {
        OpenTool("BuildTool");
        MainUIScript ui = MainUIScript.S;
        ui.SaveAs();
        SaveLoadUIScript saveLoad = Part<SaveLoadUIScript>(ui, "SaveLoad");
        foreach ((int field, string text) in new[] { (3, "Unnamed"), (6, "1"), (7, "3") })
            saveLoad.transform.GetChild(field).GetComponent<InputField>().text = text;
        int files = ManagerScript.S.FileNames.Count;
        saveLoad.Accept();
        Assert.True(saveLoad.gameObject.activeSelf);
        Assert.Equal(files, ManagerScript.S.FileNames.Count);
    }

    [Fact]
    public void NeighborhoodToolMakesSavesLoadsAndDeletesACityAndNeighborhoods()
    {
        // a template the build tool saved earlier, to put on a lot
        string id = Guid.NewGuid().ToString("N").Substring(0, 8), template = "t" + id, city = "c" + id;
        string[] hoods = { "n" + id + "a", "n" + id + "b" };
        Directory.CreateDirectory(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH);
        File.WriteAllText(TemplateFile(template), JsonUtility.ToJson(new Template { Style = "Classic", RoomTypes = { new Room { RoomName = "3x3_KT1" } } }));
        OpenTool("NeighborhoodTool");
        NeighborhoodBuilderScript nbs = NeighborhoodBuilderScript.S;
        const string selection = "Canvas/Panel/Selection/View/List", files = "Canvas/SaveLoad/1/List";
        SaveLoadNeighborhoodUIScript saveLoad = Part<SaveLoadNeighborhoodUIScript>(nbs, "SaveLoad");
        ConfirmUIScript confirm = Part<ConfirmUIScript>(nbs, "Confirm");
        void Open(bool isNeighborhood, string file) { nbs.Load(isNeighborhood); Press(files, file); }
        void SaveAs(bool isNeighborhood, string title, string file)
        {
            nbs.SaveAs(isNeighborhood);
            saveLoad.transform.GetChild(3).GetComponent<InputField>().text = title;
            saveLoad.transform.GetChild(4).GetComponent<InputField>().text = file;
            Part<Button>(saveLoad, "Accept").Press();
        }

        nbs.ShowMaps();
        Press(selection, "dallas_map");
        nbs.CharacteristicsTool();
        CharacteristicsToolUIScript characteristics = Part<CharacteristicsToolUIScript>(nbs, "CharacteristicsTool");
        for (int i = 0; i < 5; i++) characteristics.transform.GetChild(0).GetChild(i).GetComponent<InputField>().text = (10 * (i + 1)).ToString();
        characteristics.Accept();
        foreach (string hood in hoods)
        {
            SaveAs(true, "Test Hood", hood);
            Open(true, hood);
            Part<Button>(saveLoad, "Accept").Press();
            confirm.Accept();
            nbs.AddNeighborhood();
        }
        nbs.ShowLots();
        Press(selection, "lot_small");
        ClickAt(new Vector3(-10f, 0f, 50f));    // a lot placed beside the map's own
        nbs.ShowAllocated();
        Press(selection, template);
        ClickAt(Vector3.zero);
        SaveAs(false, "Test City", city);
        // the placed lot is saved with its lot type; the two new neighborhoods of the city have two IDs
        House placed = ManagerScript.S.LoadCity(ManagerScript.SAVE_CITY_FOLDER_PATH, city).Houses.Last();
        Assert.Equal("lot_small", placed.LotTypeID);
        Assert.Equal(2, hoods.Select(h => ManagerScript.S.LoadNeighborhood(ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH, h).NeighborhoodID).Distinct().Count());

        nbs.ResetNeighborhood();
        nbs.CharFamilySize = new int[5];
        Open(false, city);
        Part<Button>(saveLoad, "Accept").Press();
        confirm.Accept();
        EngineHost.Step();
        Assert.Equal(city, Part<Text>(nbs, "Panel/Title/FileName").text);
        Assert.Equal(hoods, Part<Dropdown>(nbs, "Panel/Neighborhoods/7").options.Select(o => o.text));
        Assert.Equal(template, UnityEngine.Object.FindObjectsOfType<HouseLabelUIScript>().Single().transform.GetChild(0).GetComponent<Text>().text);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("lot_small") && t.parent == null && t.position == placed.MapPosition);
        Assert.Equal(new[] { 10, 20, 30, 40, 50 }, nbs.CharFamilySize);

        foreach ((bool isNeighborhood, string file) in hoods.Select(h => (true, h)).Prepend((false, city)))
        {
            Open(isNeighborhood, file);
            Part<Button>(saveLoad, "Delete").Press();
            confirm.Accept();
            Assert.False(File.Exists(Path.Combine(isNeighborhood ? ManagerScript.SAVE_NEIGHBORHOOD_FOLDER_PATH : ManagerScript.SAVE_CITY_FOLDER_PATH, file + ".json")));
        }
        File.Delete(TemplateFile(template));

        // its switch to the build tool, whose scene brings the tool services anew: the duplicates give way without an error
        TestGame.Thrown.Clear();
        nbs.BuildTool();
        Assert.True(EngineHost.RunUntil(() => MainUIScript.S != null));
        EngineHost.Run(3);
        Assert.Empty(TestGame.Thrown);
    }

    [Fact]
    public void OfferSimulatorOffersTheHousePriceAndWhatEachBuyerLikesOfTheRenovations()
    {
        OpenTool("OfferSimulator");
        OfferSimulatorManager simulator = UnityEngine.Object.FindObjectOfType<OfferSimulatorManager>();
        Type(Part<InputField>(simulator, "HousePrice"), "50000");
        Type(Part<InputField>(simulator, "MarketIndex"), "1.1");
        Part<Button>(simulator, "AddRenovation").Press();
        OfferSimulatorRenoUnitManager reno = simulator.renosBars.Single();
        Part<Dropdown>(reno, "Size").value = 1;
        reno.SizeDropDownChanged();
        Dropdown capability = Part<Dropdown>(reno, "RenoCapability");
        capability.value = capability.options.FindIndex(o => o.text == "Paint");
        reno.RenoDropDownChanged();
        Assert.Equal("Basic", Part<Dropdown>(reno, "material").captionText.text);
        Assert.Equal("2000", Part<Text>(reno, "CurrencyText").text);   // RCtoBC Medium Paint Basic: CC 2000

        // each buyer's offer: the house, plus the paint's price times that buyer's liking of it (family column F of the row,
        // 1 for the columns it lacks), all at the market index; the profit is what that leaves over house and paint. Buyers
        // come until two of them like the paint differently.
        float Liking(OfferSimulatorOfferUnitManager buyer) =>
            (new[] { 1.0f, 1.0f, 0.9f, 0.9f, 0.8f }[(int)Enum.Parse<Offer.FamilySizeCharacteristic>(buyer.GetFamilySizeText())] + 3f) / 4f;
        Button addOffer = Part<Button>(simulator, "AddOffer");
        Assert.True(EngineHost.RunUntil(() => { addOffer.Press(); return simulator.offerBars.Select(Liking).Distinct().Count() > 1; }, 100));
        EngineHost.Step();
        foreach (OfferSimulatorOfferUnitManager offer in simulator.offerBars)
        {
            int value = (int)((50000 + Mathf.RoundToInt(2000 * Liking(offer))) * 1.1f);
            Assert.Equal(value.ToString(), Part<Text>(offer, "Value/Text").text);
            Assert.StartsWith("$" + (value - 52000) + " | ", Part<Text>(offer, "Profit/Text").text);
        }
    }
}
