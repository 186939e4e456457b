// The prefabs of the asset bundles the server serves (src/Data/Bundles: the .prefab entries are empty there), as
// AssetManager.ProcessAssetBundle and the scenes that load them read them: floor tiles, walls, furniture, the
// materials and the world map.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Register_BundleAssets()
    {
        // Floor tiles (tagged Marker, as walls are Wall and furniture Furniture): FloorTypeID (ProcessAssetBundle keys the tiles by it), a collider on the root, the tile's top (child 0, the renderer
        // a renovation paints) with its foundation under it (child(0).child(0)), and the ghost an upper floor shows of it.
        foreach (string name in new[] { "floor_tile", "floor_wood" })
            AssetBundle.RegisterAsset(name, () =>
            {
                GameObject tile = new GameObject(name) { tag = "Marker" };
                tile.AddComponent<FloorTypeID>().id = name;
                tile.AddComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
                foreach (string part in new[] { "Floor_Top", "Floor_Top/Floor_Foundation", "ghost", "ghost/Floor_Foundation" }) Mesh(tile, part);
                tile.transform.Find("ghost").gameObject.SetActive(false);
                return tile;
            });

        // Walls: Wall with its front and back wallpaper renderers (children 0 and 1), and the "extension" and "ghost" parts; the
        // RenovationType a breakable wall's price is sized by.
        foreach (string name in new[] { "wall_exterior", "wall_interior", "wall_open" })
            AssetBundle.RegisterAsset(name, () =>
            {
                GameObject wall = new GameObject(name) { tag = "Wall" };
                Wall w = wall.AddComponent<Wall>();
                wall.AddComponent<RenovationType>();
                w.Wallpaper = new[] { Mesh(wall, "Front"), Mesh(wall, "Back") };
                SceneKit.Path(wall, "extension");
                Mesh(wall, "ghost/Mesh").transform.parent.gameObject.SetActive(false);
                wall.AddComponent<BoxCollider>().size = new Vector3(1f, 3f, 0.1f);
                return wall;
            });

        // Furniture: RenovationType (ID = the lower-case name, which GetMetaData reads as category + type, e.g. prop+cabinet),
        // RenovationMaterialRoot, the "Anchor" the selection highlights, and the part whose material a renovation swaps (named
        // as its MetaDataPropTable row).
        BundleFurniture("Prop_Kitchen_Cabinet01", "CAR01001", RenovationType.Size.Medium, "Cabinet_Doors");
        BundleFurniture("Prop_Kitchen_Cabinet02", "CAR01002", RenovationType.Size.Medium, "Cabinet_Doors");
        BundleFurniture("Stage_Bedroom_Bed01", "SCL01001", RenovationType.Size.Medium, "Bed_Linen");
        // (the furniture bundle's "Default" and the materials bundle's "default" share a name, so one prefab serves both)
        BundleFurniture("Default", string.Empty, RenovationType.Size.Small, null);

        // Materials: a RenovationType each (the skill it needs, per MetaDataTable) and the renderer whose material is applied.
        foreach (string name in new[] { "Wall_Exterior_Paint01", "Wall_Kitchen_Paint01", "Wall_Bedroom_Paint01" }) BundleMaterial(name, "PAM01001");
        foreach (string name in new[] { "Floor_Kitchen_Tile01", "Floor_Bedroom_Wood01" }) BundleMaterial(name, "TIL01001");

        // The world map: a collider bounding it, and one child per city (named by its index) with the parts OverworldManagerScript reads.
        AssetBundle.RegisterAsset("WorldMap", () =>
        {
            GameObject map = new GameObject("WorldMap");
            map.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
            string[] cities = { "waco", "dallas" };
            for (int i = 0; i < cities.Length; i++)
            {
                GameObject city = SceneKit.Path(map, i.ToString());
                city.transform.localPosition = new Vector3(-40f + 80f * i, 0f, 0f);
                city.tag = "Landmark";
                BoxCollider button = city.AddComponent<BoxCollider>();
                button.size = new Vector3(30f, 30f, 1f);
                button.center = new Vector3(0f, 0f, -1f);  // above the map's own collider (local -z faces the camera)
                WorldMapTree(city);
                SceneKit.At<Image>(city, "Progress/ProgressBarBackground/ProgressBar");
                SceneKit.At<HFTextUIHelper>(city, "Progress/ProgressBarBackground/ProgressBar/Text");
                SceneKit.At<Image>(city, "Locked");
                SceneKit.Path(city, "Locked/Sign");
                SceneKit.At<Image>(city, "Name").sprite = Resources.Load<Sprite>("UI/Sprites/Cities/" + cities[i]);
                SceneKit.Path(city, "Name/Mission");
                if (i > 0) SceneKit.Path(city, "Truck").SetActive(false);   // the moving truck the city's unlock shows
            }
            return map;
        });
    }

    // A part with a renderer and its own material.
    static MeshRenderer Mesh(GameObject parent, string path)
    {
        MeshRenderer renderer = SceneKit.At<MeshRenderer>(parent, path);
        renderer.sharedMaterial = new Material(Shader.Find("Standard")) { name = path };
        return renderer;
    }

    static void BundleFurniture(string name, string requiredSkill, RenovationType.Size size, string part)
    {
        AssetBundle.RegisterAsset(name, () =>
        {
            GameObject prop = new GameObject(name) { tag = "Furniture" };
            RenovationType type = prop.AddComponent<RenovationType>();
            type.ID = name.ToLower();
            type.requiredUnlockedID = requiredSkill;
            type.size = size;
            prop.AddComponent<RenovationMaterialRoot>();
            prop.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name.ToLower() };
            prop.AddComponent<BoxCollider>();
            SceneKit.Path(prop, "Anchor");
            if (part != null) Mesh(prop, part);
            return prop;
        });
    }

    static void BundleMaterial(string name, string requiredSkill)
    {
        AssetBundle.RegisterAsset(name, () =>
        {
            GameObject material = new GameObject(name);
            RenovationType type = material.AddComponent<RenovationType>();
            type.ID = name.ToLower();
            type.requiredUnlockedID = requiredSkill;
            material.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name.ToLower() };
            return material;
        });
    }
}
