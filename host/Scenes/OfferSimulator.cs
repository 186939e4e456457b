// What the OfferSimulator scene holds, the operator's balancing tool (no scene of the game names it, so it has its own):
// the tool services without mouse input (see BuildTool.cs: the manager with inGame off loads the spreadsheets whose
// RCtoBC rows it prices and appraises) and the simulator's canvas, found by name by OfferSimulatorManager.
// Register_OfferSimulator registers its two row prefabs: a renovation (size, capability and material dropdowns, its
// price) and a buyer (its characteristics, the offer and the profit).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Build_OfferSimulator()
    {
        ToolServices(null);
        GameObject simulator = SceneKit.Path((Transform)null, "OfferSimulator");
        simulator.AddComponent<Canvas>();
        SceneKit.Path(simulator, "Renovations");
        SceneKit.Path(simulator, "Offers");
        SceneKit.At<InputField>(simulator, "HousePrice");
        SceneKit.At<InputField>(simulator, "MarketIndex");
        SceneKit.At<Button>(simulator, "AddRenovation");
        SceneKit.At<Button>(simulator, "AddOffer");
        simulator.AddComponent<OfferSimulatorManager>();
    }

    static void Register_OfferSimulator()
    {
        Resources.Register("UI/OfferSimulatorRenoUnit", () =>
        {
            GameObject row = new GameObject("OfferSimulatorRenoUnit");
            SceneKit.At<Dropdown>(row, "Size").AddOptions(new System.Collections.Generic.List<string> { "Small", "Medium", "Large", "XLarge" });
            SceneKit.At<Dropdown>(row, "RenoCapability");
            SceneKit.At<Dropdown>(row, "material");
            SceneKit.At<Text>(row, "CurrencyText");
            row.AddComponent<OfferSimulatorRenoUnitManager>();
            return row;
        });
        Resources.Register("UI/OfferSimulatorOfferUnit", () =>
        {
            GameObject row = new GameObject("OfferSimulatorOfferUnit");
            foreach (string part in new[] { "SizeofFamily", "Jobs", "LifeStyle1", "LifeStyle2", "Aesthetics", "Value", "Profit" })
                SceneKit.At<Text>(row, part + "/Text");
            row.AddComponent<OfferSimulatorOfferUnitManager>();
            return row;
        });
    }
}
