/*
 * Indexes the contents of loaded asset bundles by name, so that later requests can load one asset
 * from the right bundle when it is needed. ProcessAssetBundle runs once per bundle with that
 * bundle's index into AssetBundleLoader.S.assetBundles. It picks a branch from the bundle name and
 * either records short asset names against the index, or parses JSON text assets into cities,
 * neighborhoods, abilities and game tables, many of which are stored on ManagerScript.S. The Get*
 * methods lower-case most names, check a small recency-ordered pool list, and otherwise load from
 * the recorded bundle and append the result to that pool. While in game, a pool that grows past
 * its size drops its oldest entry, and enough drops start Resources.UnloadUnusedAssets. Lookups
 * find only what ProcessAssetBundle has already indexed, so bundles must be processed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;
using UnityEngine.SceneManagement;
using System.Collections;

public class AssetManager : MonoBehaviour {
    /// <summary>
    /// Pool caps. Each pool list is trimmed from index 0 once its Count exceeds the cap, and only
    /// while in game, so a full lot pool holds 32 entries after trimming.
    /// </summary>
    public static int LOT_POOL_SIZE = 32;
    public static int SPRITE_POOL_SIZE = 32;
    public static int MATERIAL_POOL_SIZE = 32;
    public static int GAMEOBJECT_POOL_SIZE = 64;
    /// <summary>
    /// DoRemoveUnused counts pool evictions and starts an unload once the count goes above this
    /// value.
    /// </summary>
    public static int UNUSED_OBJECT_LIMIT = 64;

    /// <summary>
    /// One parser is shared by every parse in ProcessAssetBundle. Each parse first assigns
    /// js.serialized and then converts, so parses must not interleave or they overwrite each
    /// other's input.
    /// </summary>
    public static JSON js = new JSON();

    /// <summary>
    /// Kept as a float but raised by exactly 1 per eviction and reset to 0 when an unload starts.
    /// </summary>
    float unusedObjects;
    /// <summary>
    /// Stays true while RemoveUnused is running, so at most one Resources.UnloadUnusedAssets call
    /// is in flight.
    /// </summary>
    bool garbageCollecting;

    /// <summary>
    /// Single-entry cache used by GetMaps. It is matched by the GameObject's name against the
    /// lower-cased request.
    /// </summary>
    GameObject lastMapGO;
    /// <summary>
    /// Set from the hashcheck bundle. It stays null if that bundle was never processed or its text
    /// was empty.
    /// </summary>
    HashCheck hashCheck;

    /// <summary>
    /// Filled from the techTree spreadsheet and keyed by Ability.ID. A duplicate ID makes Add
    /// throw.
    /// </summary>
    Dictionary<string, Ability> abilities = new Dictionary<string, Ability>();

    // Metadata asset structures
    Dictionary<string, MetaDataPropRow> metaDataPropTable = new Dictionary<string, MetaDataPropRow>();
    /// <summary>
    /// Keys are lower-cased ids, matching the lower-cased keys that GetMetaData builds.
    /// </summary>
    Dictionary<string, MetaData> metaDataTable = new Dictionary<string, MetaData>();
    /// <summary>
    /// Keys are stored as they appear in the sheet, not lower-cased, because GetMetaDataType builds
    /// mixed-case keys such as "Wall_M_03".
    /// </summary>
    Dictionary<string, MetaDataType> metaDataTypeTable = new Dictionary<string, MetaDataType>();
    /// <summary>
    /// Rows are kept in sheet order.
    /// </summary>
    List<NewSkillsRow> newSkillsList = new List<NewSkillsRow>();

    // City, Neighborhoods assets
    List<string> cityNames = new List<string>();
    /// <summary>
    /// Short asset names from the city bundle, in the order GetAllAssetNames returned them.
    /// </summary>
    List<string> cityPaths = new List<string>();
    /// <summary>
    /// Maps a neighborhood text asset's short name to the NeighborhoodID parsed from it.
    /// Neighborhoods holds the parsed object under that ID.
    /// </summary>
    Dictionary<string, int> neighborhoodNames = new Dictionary<string, int>();
    Dictionary<int, Neighborhood> neighborhoods = new Dictionary<int, Neighborhood>();
    /// <summary>
    /// Keyed by the CityName inside each parsed JSON, not by the asset name.
    /// </summary>
    Dictionary<string, City> cities = new Dictionary<string, City>();

    // Audio
    Dictionary<string, int> voiceOvers = new Dictionary<string, int>();

    // Assets
    Dictionary<string, int> maps = new Dictionary<string, int>();
    /// <summary>
    /// This and the other int-valued dictionaries map an asset's file name, with folder and
    /// extension removed, to its bundle's index in AssetBundleLoader.S.assetBundles. Nothing is
    /// loaded until a Get* method asks for it.
    /// </summary>
    Dictionary<string, int> cityFanfares = new Dictionary<string, int>();
    Dictionary<string, int> cityAssets = new Dictionary<string, int>();
    Dictionary<string, int> neighborhoodAssets = new Dictionary<string, int>();
    Dictionary<string, int> templates = new Dictionary<string, int>();
    Dictionary<string, int> lots = new Dictionary<string, int>();
    Dictionary<string, int> floorTiles = new Dictionary<string, int>();
    Dictionary<string, int> furniture = new Dictionary<string, int>();
    Dictionary<string, int> walls = new Dictionary<string, int>();
    Dictionary<string, int> materials = new Dictionary<string, int>();
    Dictionary<string, int> textures = new Dictionary<string, int>();
    /// <summary>
    /// Unlike the index dictionaries, emojis and avatars hold the Sprite objects themselves, which
    /// are loaded as soon as their bundle is processed.
    /// </summary>
    Dictionary<string, Sprite> emojis = new Dictionary<string, Sprite>();
    Dictionary<string, Sprite> avatars = new Dictionary<string, Sprite>();
    Dictionary<string, int> techTreeIcons = new Dictionary<string, int>();
    Dictionary<string, int> postCards = new Dictionary<string, int>();
    Dictionary<string, int> worldMaps = new Dictionary<string, int>();
    Dictionary<string, int> scenes = new Dictionary<string, int>();
    /// <summary>
    /// Floor tiles are keyed by their FloorTypeID id rather than by asset name. This map supplies
    /// the prefab name that LoadAsset needs for that id.
    /// </summary>
    Dictionary<string, string> floorTilesIDToName = new Dictionary<string, string>();
    Dictionary<string, int> houseRushImages = new Dictionary<string, int>();

	/// <summary>
	/// Dialog rows from the spreadsheets, keyed by ID.
	/// </summary>
	Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();

	// Capital Game Progression (HOUSE RUSH)
	List<ulong> capitalProgressThresholdList = new List<ulong>();

    // Pooling
    List<GameObject> lotPool = new List<GameObject>();
    /// <summary>
    /// Shared by tech tree icons, house rush images and postcards. Lookup is by sprite name, so two
    /// categories holding a same-named sprite return whichever was pooled.
    /// </summary>
    List<Sprite> spritePool = new List<Sprite>();
    /// <summary>
    /// Used only by the Material overload of GetMaterials.
    /// </summary>
    List<Material> materialPool = new List<Material>();
    /// <summary>
    /// Shared by floor tiles, furniture, walls, material prefabs and city fanfares. List order is
    /// recency, with the least recently requested entry at index 0.
    /// </summary>
    List<GameObject> gameObjectPool = new List<GameObject>();
    
    #region Asset Processing

    /// <summary>
    /// The first matching substring test decides the branch, so the order of the tests matters; for
    /// example, a bundle named "city_materials" is indexed as materials because that test comes
    /// before "city". Every branch uses Dictionary.Add, so an asset short name that already exists
    /// in a category, from this bundle or an earlier one, throws ArgumentException and stops the
    /// rest of this bundle.
    /// </summary>
    public void ProcessAssetBundle(AssetBundle bundle, int bundleIndex)
    {
        Debug.Log("Processing asset bundle... " + bundle.name);
        if (bundle.name.Contains("neighborhood"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                // Name derivation used in every branch: "assets/x/chair_01.prefab" gives
                // "chair_01". Only the part before the first dot is kept, so "a.b.prefab" gives
                // "a".
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                maps.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if(bundle.name.Contains("floor"))
        {
            // For each floor type prefab, we want to load it from the asset bundle.
            GameObject[] gameObjs = bundle.LoadAllAssets<GameObject>();
            foreach (GameObject gameObj in gameObjs)
            {
                floorTiles.Add(gameObj.GetComponent<FloorTypeID>().id, bundleIndex);
                floorTilesIDToName.Add(gameObj.GetComponent<FloorTypeID>().id, gameObj.name);
            }
        }
        else if (bundle.name.Contains("furniture"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                furniture.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("wall"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                walls.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("material"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                materials.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("texture"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                textures.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("emoji"))
        {
            // Sprites are keyed by the Sprite's own name, not its asset path.
            Sprite[] gameObjs = bundle.LoadAllAssets<Sprite>();
            foreach (Sprite gameObj in gameObjs)
            {
                emojis.Add(gameObj.name, gameObj);
            }
        }
        else if (bundle.name.Contains("avatar"))
        {
            Sprite[] gameObjs = bundle.LoadAllAssets<Sprite>();
            foreach (Sprite gameObj in gameObjs)
            {
                avatars.Add(gameObj.name, gameObj);
            }
        }
        else if (bundle.name.Contains("techtreeicons"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                techTreeIcons.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("postcard"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                postCards.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("worldmap"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                worldMaps.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("scenes"))
        {
            // Scene bundles expose scene paths rather than asset names, but the same trimming to a
            // short name applies.
            string[] bundleAssetNames = bundle.GetAllScenePaths();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                scenes.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("lottypes"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                lots.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("templates"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                templates.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("cfanfares"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                cityFanfares.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if(bundle.name.Contains("city"))
        {
            // Text assets are matched to names by position: the x-th loaded TextAsset is parsed
            // under the x-th name from GetAllAssetNames. This relies on both calls listing the
            // same assets in the same order.
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            List<string> cityNamez = new List<string>();
            foreach(string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                cityAssets.Add(assetNameSplitAgain[0], bundleIndex);
                cityPaths.Add(assetNameSplitAgain[0]);
                cityNamez.Add(assetNameSplitAgain[0]);
            }
            TextAsset[] ta = bundle.LoadAllAssets<TextAsset>();
            int x = 0;
            foreach(TextAsset te in ta)
            {
                string text = te.text;
                if (text != string.Empty)
                {
                    js.serialized = text;
                    City c = (City)js.ToJSON(cityNamez[x]);
                    cities.Add(c.CityName, c);
                }
                // x advances even for empty texts, so that later assets stay paired with their own
                // names.
                x++;
            }
        }
        else if(bundle.name.Contains("audio"))
        {
            // If in game, load audio. Otherwise, just don't touch that.
            if (ManagerScript.S.InGame)
            {
                string[] bundleAssetNames = bundle.GetAllAssetNames();
                List<AudioClip> clips = new List<AudioClip>();
                List<string> names = new List<string>();
                foreach (string bundleAssetName in bundleAssetNames)
                {
                    string[] assetNameSplit = bundleAssetName.Split('/');
                    string assetName = assetNameSplit[assetNameSplit.Length - 1];
                    string[] assetNameSplitAgain = assetName.Split('.');
                    // Clips are loaded immediately. The clips and names lists stay parallel, so
                    // the clip at index i has the name at index i.
                    clips.Add(bundle.LoadAsset<AudioClip>(assetNameSplitAgain[0]));
                    names.Add(assetNameSplitAgain[0]);
                }
                AudioManager.S.LoadAudio(clips, names);
            }
        }
        else if (bundle.name.Contains("voiceover"))
        {
            // Voice-overs are indexed only in game, so GetVoiceOver finds nothing when called
            // outside it.
            if (ManagerScript.S.InGame)
            {
                string[] bundleAssetNames = bundle.GetAllAssetNames();
                foreach (string bundleAssetName in bundleAssetNames)
                {
                    string[] assetNameSplit = bundleAssetName.Split('/');
                    string assetName = assetNameSplit[assetNameSplit.Length - 1];
                    string[] assetNameSplitAgain = assetName.Split('.');
                    voiceOvers.Add(assetNameSplitAgain[0], bundleIndex);
                }
            }
        }
        else if (bundle.name.Contains("neighbortexts"))
        {
            // Besides indexing neighborhoods, this branch appends each city name not yet in
            // cityNames at a position ordered by the Level of the first neighborhood seen for that
            // city. levelDiffGroupings and neighborIDGroupings are kept parallel to the entries
            // added here.
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            List<string> neighborNamez = new List<string>();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                neighborhoodAssets.Add(assetNameSplitAgain[0], bundleIndex);
                neighborNamez.Add(assetNameSplitAgain[0]);
            }
            TextAsset[] ta = bundle.LoadAllAssets<TextAsset>();
            List<int> levelDiffGroupings = new List<int>();
            List<List<int>> neighborIDGroupings = new List<List<int>>();
            int xx = 0;
            foreach (TextAsset te in ta)
            {
                string text = te.text;
                if (text != string.Empty)
                {
                    js.serialized = text;
                    // Uses the same positional pairing of names and text assets as the city
                    // branch, and xx advances even for empty texts.
                    Neighborhood n = (Neighborhood)js.ToJSON(neighborNamez[xx]);
                    neighborhoodNames.Add(neighborNamez[xx], n.NeighborhoodID);
                    neighborhoods.Add(n.NeighborhoodID, n);
                    // int.Parse throws FormatException if Level is not an integer.
                    int levelDiff = int.Parse(n.Level);
                    int indexOfMatchingCity = cityNames.FindIndex(x => x == n.NeighborhoodCityName);
                    if (indexOfMatchingCity == -1)
                    {
                        bool inserted = false;
                        // Example: levels 3 (city A), then 1 (city B), then 2 (city C). A is
                        // appended, giving [A]. B goes before the 3, giving [B, A]. C goes before
                        // the first value above 2, giving [B, C, A]. The test is strictly greater,
                        // so a city whose level equals an existing one is placed after it.
                        for (int j = 0; j < levelDiffGroupings.Count; j++)
                        {
                            if (levelDiffGroupings[j] > levelDiff)
                            {
                                levelDiffGroupings.Insert(j, int.Parse(n.Level));
                                cityNames.Insert(j, n.NeighborhoodCityName);
                                neighborIDGroupings.Insert(j, new List<int>());
                                neighborIDGroupings[j].Add(n.NeighborhoodID);
                                inserted = true;
                                break;
                            }
                        }
                        if (!inserted)
                        {
                            levelDiffGroupings.Add(int.Parse(n.Level));
                            cityNames.Add(n.NeighborhoodCityName);
                            neighborIDGroupings.Add(new List<int>());
                            neighborIDGroupings[neighborIDGroupings.Count - 1].Add(n.NeighborhoodID);
                        }
                    }
                    else
                    {
                        // A city that is already listed keeps its position; only this
                        // neighborhood's ID is added to its group.
                        neighborIDGroupings[indexOfMatchingCity].Add(n.NeighborhoodID);
                    }
                }
                xx++;
            }
        }
        else if (bundle.name.Contains("hashcheck"))
        {
            TextAsset[] ta = bundle.LoadAllAssets<TextAsset>();
            // Only the first text asset is read. A hashcheck bundle with no text assets throws
            // IndexOutOfRangeException here.
            TextAsset te = ta[0];    // There shouldn't be any more.
            string text = te.text;
            if (text != string.Empty)
            {
                js.serialized = text;
                hashCheck = (HashCheck)js.ToJSON("hashcheck");
            }
        }
        else if (bundle.name.Contains("house-rush"))
        {
            string[] bundleAssetNames = bundle.GetAllAssetNames();
            foreach (string bundleAssetName in bundleAssetNames)
            {
                string[] assetNameSplit = bundleAssetName.Split('/');
                string assetName = assetNameSplit[assetNameSplit.Length - 1];
                string[] assetNameSplitAgain = assetName.Split('.');
                houseRushImages.Add(assetNameSplitAgain[0], bundleIndex);
            }
        }
        else if (bundle.name.Contains("spreadsheets"))
        {
            // Each text asset's name selects both the JSON array to read and the table to fill.
            // The techTree sheet instead holds a list of JSON strings.
            TextAsset[] ta = bundle.LoadAllAssets<TextAsset>();
            foreach (TextAsset te in ta)
            {
                string text = te.text;
                if (text != string.Empty)
                {
                    js.serialized = text;
                    if (te.name == "techTree")
                    {
                        ListJson l = (ListJson)js;
                        for (int i = 0; i < l.List.Count; i++)
                        {
                            string a = l.List[i];
                            // Reusing js is possible here because the list was already extracted
                            // into l before js.serialized is overwritten.
                            js.serialized = a;

                            Ability ab = (Ability)js;
                            abilities.Add(ab.ID, ab);
                        }
                    }
                    else
                    {
                        // The array is read from the key that equals the asset name, so a sheet's
                        // name must match its top-level key.
                        JSON[] j = js.ToArray<JSON>(te.name);

                        foreach (JSON z in j)
                        {
                            switch (te.name)
                            {
                                case "RCtoBCTable":
                                    RCToBCRow rcToBCItem = (RCToBCRow)z;
                                    // The key is the three fields joined with no separator, and
                                    // lookups must rebuild it in the same order: Size,
                                    // RenoCapability, Material.
                                    string key = rcToBCItem.Size + rcToBCItem.RenoCapability + rcToBCItem.Material;
                                    ManagerScript.S.TableRCToBC.Add(key, rcToBCItem);
                                    break;
                                case "PitfallTable":
                                    PitfallRow pitfallItem = (PitfallRow)z;
                                    ManagerScript.S.TablePitfall.Add(pitfallItem.ID, pitfallItem);
                                    break;
                                case "FortuneTable":
                                    FortuneRow fortuneItem = (FortuneRow)z;
                                    ManagerScript.S.TableFortune.Add(fortuneItem.ID, fortuneItem);
                                    break;
                                case "ProgressionTable":
                                    ProgressionRow progItem = (ProgressionRow)z;
                                    // Array.IndexOf gives the row's 0-based position, so the third
                                    // row is stored under key 2. It searches the array for every
                                    // row, so each row costs a scan. A Neighborhood value that
                                    // appears twice makes the second Add throw.
                                    ManagerScript.S.TableProgression.Add(Array.IndexOf(j, z), progItem);
                                    ManagerScript.S.ReqHFforNeighborhood.Add(progItem.Neighborhood, progItem.HousesNeeded);
                                    break;
                                case "Levelexp":
                                    LevelExpRow levelexpItem = (LevelExpRow)z;
                                    ManagerScript.S.TableLevelExp.Add(Array.IndexOf(j, z), levelexpItem);
                                    break;
                                case "Sizemodifier":
                                    SizeModifierRow sizemodItem = (SizeModifierRow)z;
                                    ManagerScript.S.TableSizeModifier.Add(sizemodItem.Size, sizemodItem);
                                    break;
                                case "Renovationclasses":
                                    RenovationClassRow renoclassItem = (RenovationClassRow)z;
                                    ManagerScript.S.TableRenoClasses.Add(renoclassItem.ID, renoclassItem);
                                    break;
                                case "Renovationtimers":
                                    NeighborhoodLevelRow renotimerItem = (NeighborhoodLevelRow)z;
                                    ManagerScript.S.TableNeighborhoodLevels.Add(renotimerItem.Level, renotimerItem);
                                    break;
                                case "Problemareasscaling":
                                    ProblemAreasScalingRow problemareasscalingItem = (ProblemAreasScalingRow)z;
                                    ManagerScript.S.TableProblemAreasScaling.Add(problemareasscalingItem.NeighborhoodID, problemareasscalingItem);
                                    break;
                                case "AchievementsReward":
                                    AchievementReward achievementrewardItem = (AchievementReward)z;
                                    Achievement achievement = null;
                                    // A reward is attached only to an achievement that is already
                                    // in TableAchievement. Those entries come from the language
                                    // sheets in the default case, so a reward sheet processed
                                    // before them is skipped without any error.
                                    if (ManagerScript.S.TableAchievement.TryGetValue(achievementrewardItem.ID, out achievement))
                                        achievement.Reward = achievementrewardItem.Reward;
                                    break;
                                case "Roomsizethreshold":
                                    RoomSizeThresholdRow roomsizeItem = (RoomSizeThresholdRow)z;
                                    ManagerScript.S.TableRoomSizeThreshold.Add(roomsizeItem.Room, roomsizeItem);
                                    break;

                                case "Sponsorship":
                                    SponsorshipRow sponsorshipItem = (SponsorshipRow)z;
                                    // IDs are lower-cased, so lookups must lower-case as well.
                                    ManagerScript.S.TableSponsorship.Add(sponsorshipItem.ID.ToLower(), sponsorshipItem);
                                    break;
                                case "NewCityWelcome":
                                    NewCityWelcomeRow newCityWelcomeItem = (NewCityWelcomeRow)z;

                                    // The prefix keeps both kinds of message for one level: level
                                    // 3 is stored as "U3" when IsUnlockedMsg is set and as "E3"
                                    // when it is not.
                                    if (newCityWelcomeItem.IsUnlockedMsg)
                                        ManagerScript.S.TableNewCityWelcome.Add("U" + newCityWelcomeItem.NeighborhoodLvl, newCityWelcomeItem);
                                    else
                                        ManagerScript.S.TableNewCityWelcome.Add("E" + newCityWelcomeItem.NeighborhoodLvl, newCityWelcomeItem);
                                    break;

								case "CapitalProgression":
									// Appended in row order, with no sorting and no check for
									// duplicates.
									capitalProgressThresholdList.Add(z.ToULong("Threshold"));
									break;

                                case "DailyMissionGroupTable":
                                    if (ManagerScript.S.InGame)
                                    {
                                        DailyMissionGroupRow dailyMissionGroupItem = (DailyMissionGroupRow)z;
                                        ManagerScript.S.TableDailyMissionGroup.Add(dailyMissionGroupItem.ID, dailyMissionGroupItem);
                                    }
                                    break;
                                case "MissionCityMultiplier":
                                    if (ManagerScript.S.InGame)
                                    {
                                        MissionCityMultiplierRow missionCityMultiplierItem = (MissionCityMultiplierRow)z;
                                        ManagerScript.S.MissionCityMultipliers.Add(missionCityMultiplierItem);
                                    }
                                    break;
                                case "MetaDataPropTable":
                                    MetaDataPropRow metaDataItem = (MetaDataPropRow)z;
                                    // Lower-cased to match the key that GetMetaDataProp builds.
                                    metaDataPropTable.Add(metaDataItem.ID.ToLower(), metaDataItem);
                                    break;
                                case "MetaDataTable":
                                    MetaData metaData = (MetaData)z;
                                    metaDataTable.Add(metaData.id.ToLower(), metaData);
                                    break;
                                case "MetaDataTypeTable":
                                    MetaDataType metaDataType = (MetaDataType)z;
                                    metaDataTypeTable.Add(metaDataType.id, metaDataType);
                                    break;
                                case "NewSkills":
                                    NewSkillsRow newSkills = (NewSkillsRow)z;
                                    newSkillsList.Add(newSkills);
                                    break;
                                case "VideoURLTable":
                                    VideosRow videoItem = (VideosRow)z;
                                    // A row with a null or empty Url is skipped, and so is every
                                    // row when VideoPlayback.Instance does not exist yet at
                                    // processing time.
                                    if (videoItem.Url == null || videoItem.Url == string.Empty)
                                        break;
                                    else if (VideoPlayback.Instance != null)
                                        VideoPlayback.Instance.videoURLs.Add(videoItem.Skill, videoItem);
                                    break;
                                case "Dialog":
                                    Dialog dialog = (Dialog)z;
                                    dialogs.Add(dialog.ID, dialog);
                                    break;
                                default:
                                    // Sheets not named above are per-language tables that are read
                                    // only in game. A sheet is used when its name contains the
                                    // current language code, compared case-insensitively.
                                    if(!ManagerScript.S.inGame)
                                        break;

                                    if (te.name.ToLower().Contains(GameTextManager._instance.CurrentLanguage.ToLower()))
                                    {
                                        if(te.name.StartsWith("Achievements"))
                                        {
                                            Achievement achievementItem = (Achievement)z;

                                            // Os itens do boost precisam ser ignorados
                                            if (!achievementItem.ID.StartsWith("CONS") && !achievementItem.ID.StartsWith("DONA") && !achievementItem.ID.StartsWith("PFFX") && !achievementItem.ID.StartsWith("PFDS"))
                                                ManagerScript.S.TableAchievement.Add(achievementItem.ID, achievementItem);
                                        }

                                        if(te.name.StartsWith("DailyMissionTable") && ManagerScript.S.InGame)
                                        {
                                            DailyMissionRow dailyMissionItem = (DailyMissionRow)z;
                                            ManagerScript.S.TableDailyMission.Add(dailyMissionItem.ID, dailyMissionItem);
                                        }

                                        if (te.name.StartsWith("MissionTable") && ManagerScript.S.InGame)
                                        {
                                            MissionRow missionItem = (MissionRow)z;
                                            ManagerScript.S.TableMission.Add(missionItem.ID, missionItem);
										// Add capital progression data to CapitalProgressionTable dictionary
										if (missionItem.ID.StartsWith ("CAPI")) {
											CapitalProgressionRow capitalProgressionItem = (CapitalProgressionRow)z;
											ManagerUIScript.S.CapitalProgressionTable.Add (capitalProgressionItem.Id, capitalProgressionItem);
										}
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
		
        /// <summary>
        /// Called after each pool eviction. Example: the 65th counted eviction makes the count 65,
        /// which is above 64, so the count resets and an unload starts. If an unload is already
        /// running, the count keeps rising and the next eviction after it finishes starts another.
        /// </summary>
        private void DoRemoveUnused()
    {
        if (ManagerScript.S.InGame)
        {
            unusedObjects += 1f;
            if (unusedObjects > UNUSED_OBJECT_LIMIT && !garbageCollecting)
            {
                unusedObjects = 0;
                garbageCollecting = true;
                StartCoroutine(RemoveUnused());// Calling Unity's garbage collector
            }
        }
    }

    /// <summary>
    /// Polls once per frame until Unity's unload finishes, then clears the flag so the next unload
    /// can start. Assets dropped from a pool list are unloaded only if nothing else still
    /// references them.
    /// </summary>
    IEnumerator RemoveUnused()
    {
        AsyncOperation async = Resources.UnloadUnusedAssets();
        while (!async.isDone)
        {
            yield return null;
        }
        garbageCollecting = false;
    }

	/// <summary>
	/// Gets the meta data prop.
	/// </summary>
	/// <returns><c>true</c>, if meta data prop was gotten, <c>false</c> otherwise.</returns>
	/// <param name="rawName">Raw name.</param>
	/// <param name="go">Go.</param>
    public bool GetMetaDataProp(string rawName, out MetaDataPropRow go)
    {
        // Example: "Chair_01(Clone)" is lower-cased to "chair_01(clone)" and becomes "chair_01".
        // The last seven characters are removed whenever "(clone)" appears anywhere in the name,
        // so the suffix is expected to sit at the end.
        string pname = rawName.ToLower();

        // Remove "(Clone)" from the instance prefab
        if (pname.Contains("(clone)"))
            pname = pname.Remove(pname.Length - "(clone)".Length, "(clone)".Length);

        if (metaDataPropTable.TryGetValue(pname, out go))
            return true;

        return false;
    }

	/// <summary>
	/// Gets the meta data.
	/// </summary>
	/// <returns><c>true</c>, if meta data was gotten, <c>false</c> otherwise.</returns>
	/// <param name="rawName">Raw name.</param>
	/// <param name="go">Go.</param>
    public bool GetMetaData(string rawName, out MetaData go)
    {
        // A name that fails the format check below returns false with go left as this fresh
        // instance. A failed TryGetValue sets go to its default value, so callers should rely on
        // the return value.
        go = new MetaData();

        string[] splitID = rawName.Split(new char[] { '_' });

        // If this is true, rawname is not something to evaluate properly
        if (splitID.Length < 3 || splitID[2].Length < 3)
            return false;

        string renoCat = splitID[0].ToLower();
        string renoCap = splitID[1].ToLower();
        // The last two characters of the third segment are dropped. Example: "Kitchen_B_Sink01"
        // gives renoCat "kitchen", renoCap "b" and id "sink", so the lookups try "kitchenbsink"
        // and then "kitchensink".
        string id = splitID[2].Remove(splitID[2].Length - "02".Length).ToLower();

        // Try specified size first before default
        if (metaDataTable.TryGetValue(renoCat + renoCap + id, out go))  // add renocap if need to specify
            return true;
        else if (metaDataTable.TryGetValue(renoCat + id, out go))
            return true;

        return false;
    }

	/// <summary>
	/// Gets the meta data type.
	/// </summary>
	/// <returns><c>true</c>, if meta data type was gotten, <c>false</c> otherwise.</returns>
	/// <param name="rawName">Raw name.</param>
	/// <param name="go">Go.</param>
	/// <param name="collectionNum">Collection number.</param>
	/// <param name="size">Size.</param>
	/// <param name="skipNum">Skip number.</param>
    public bool GetMetaDataType(string rawName, out MetaDataType go, int collectionNum, RenovationType.Size size, ref int skipNum)
    {
        // Builds keys from the first '_' segment of rawName plus collectionNum as two digits.
        // Example: "Wall_x", 3, Medium tries "Wall_M_03" and then "Wall_03". On a miss it retries
        // with the next collection number while skipNum is below 2. Starting from skipNum 0, it
        // tries 3, 4 and 5, and the caller's skipNum records how many numbers were skipped.
        go = new MetaDataType();
        string var = rawName;
        string metaDataTypeIDWithSize = rawName;
        string newSize = string.Empty;

        switch (size)
        {
            case RenovationType.Size.Small:
                newSize = "S";
                break;
            case RenovationType.Size.Medium:
                newSize = "M";
                break;
            case RenovationType.Size.Large:
                newSize = "L";
                break;
            case RenovationType.Size.XLarge:
                newSize = "X";
                break;
        }

        if (var != string.Empty)
        {
            string[] id = rawName.Split(new char[] { '_' });
            // "D2" pads to at least two digits: 3 becomes "03", and 12 stays "12".
            metaDataTypeIDWithSize = id[0] + "_" + newSize + "_" + collectionNum.ToString("D2");
            var = id[0] + "_" + collectionNum.ToString("D2");
        }

        // Try specified size first before default
        if (metaDataTypeTable.TryGetValue(metaDataTypeIDWithSize, out go))  // add renocap if need to specify
            return true;
        else if (metaDataTypeTable.TryGetValue(var, out go))  // add renocap if need to specify
            return true;
        else
        {
            if (skipNum < 2)
            {
                skipNum++;
                return GetMetaDataType(rawName, out go, collectionNum + 1, size, ref skipNum);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the bundle prefab itself, not an instance. If the load yields null, diagnostics are
    /// logged, the load is retried once, and true is still returned, with the possibly null result
    /// cached in lastMapGO, so callers must check go.
    /// </summary>
    public bool GetMaps(string rawName, out GameObject go)
    {
        go = null;
        string targetName = rawName.ToLower();

        // If our most recently requested map is the one we're requesting again, just pass that back.
        if (lastMapGO != null && lastMapGO.name == targetName)
        {
            go = lastMapGO;
            return true;
        }

        int bundleIndex = -1;

        // Otherwise, we fetch it from the cached asset bundle and remember it.
        if (maps.TryGetValue(targetName, out bundleIndex))
        {
            // bundleIndex is only valid while AssetBundleLoader.S.assetBundles keeps the order it
            // had when ProcessAssetBundle ran.
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(targetName);

            // Temporary bug?
            if (go == null)
            {
                Debug.LogError("Asset " + targetName + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(targetName) + "!");
                Debug.LogError("Asset loaded: " + AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(targetName));
                go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(targetName);
                string[] assetNames = AssetBundleLoader.S.assetBundles[bundleIndex].GetAllAssetNames();
                foreach (string name in assetNames)
                {
                    Debug.LogError(name);
                }
            }

            lastMapGO = go;
            return true;
        }

        Debug.LogError("Could not find map " + targetName + " in any asset bundles!");
        return false; 
    }

    /// <summary>
    /// The pool is matched by the prefab's name against the lower-cased request, so a prefab whose
    /// name has upper-case letters is never found in the pool and is loaded again on each call.
    /// </summary>
    public bool GetLots(string rawName, out GameObject go)
    {
        go = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = lotPool.FindIndex(x => x.name == name);
        if (index > -1)
        {
            go = lotPool[index];

            // Advance it in the queue by removing it from its spot and re-adding it at the end.
            lotPool.Add(go);
            lotPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (lots.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);
            lotPool.Add(go);

            // Remove it from the pool if necessary
            if (ManagerScript.S.InGame && lotPool.Count > LOT_POOL_SIZE)
            {
                lotPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// name is a FloorTypeID id, which is not lower-cased. The pool is matched on that component,
    /// and the bundle load uses the prefab name recorded in floorTilesIDToName.
    /// </summary>
    public bool GetFloorTiles(string name, out GameObject go)
    {
        go = null;

        // First, look for the asset in our pool
        int index = gameObjectPool.FindIndex(x => x.GetComponent<FloorTypeID>() != null && x.GetComponent<FloorTypeID>().id == name);
        if (index > -1)
        {
            go = gameObjectPool[index];

            // Advance it in the queue by removing it from its spot and re-adding it at the end.
            gameObjectPool.Add(go);
            gameObjectPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (floorTiles.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(floorTilesIDToName[name]);
            gameObjectPool.Add(go);

            if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
            {
                gameObjectPool.RemoveAt(0);
                DoRemoveUnused();
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// An empty name falls back to "default". The pool is matched on RenovationType.ID against the
    /// lower-cased name, so a pooled prop is found again only if its ID is lower-case.
    /// </summary>
    public bool GetFurnitures(string rawName, out GameObject go)
    {
        go = null;

        string originalName = rawName;
        if (rawName == string.Empty)
            rawName = "Default";

        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = gameObjectPool.FindIndex(x => x.GetComponent<RenovationType>() != null && x.GetComponent<RenovationType>().ID == name);

        if (index > -1)
        {
            go = gameObjectPool[index];
            gameObjectPool.Add(go);
            gameObjectPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;

        if (furniture.TryGetValue(name, out bundleIndex))
        {
            // As in GetMaps, a null load is logged and retried once, and the result is pooled and
            // reported as found even if it is still null.
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);

            // Temporary bug?
            if (go == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.LogError("Asset loaded: " + AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name));
                go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);
                string[] assetNames = AssetBundleLoader.S.assetBundles[bundleIndex].GetAllAssetNames();
                foreach (string s in assetNames)
                {
                    Debug.LogError(s);
                }
            }

            gameObjectPool.Add(go);

            // Remove it from the pool if necessary
            if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
            {
                gameObjectPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        else if(!ManagerScript.S.InGame)
        {
            if(GridSystemScript.S != null && GridSystemScript.S.GeneratedPrefabs.TryGetValue(name, out go))
            {
                gameObjectPool.Add(go);
                // Remove it from the pool if necessary
                if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
                {
                    gameObjectPool.RemoveAt(0);
                    DoRemoveUnused();
                }
                return true;
            }
        }

        // Reached only when neither the bundles nor the generated prefabs supplied the prop. The
        // log uses the name as passed in, before "Default" substitution and lower-casing.
        if (go == null)
        {
            Debug.LogError("Failed to find prop: " + originalName);
        }

        return false;
    }

    /// <summary>
    /// Same pool-then-bundle pattern as GetFurnitures, but without the empty-name fallback and
    /// without the null-load handling.
    /// </summary>
    public bool GetWalls(string rawName, out GameObject go)
    {
        go = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = gameObjectPool.FindIndex(x => x.GetComponent<RenovationType>() != null && x.GetComponent<RenovationType>().ID == name);

        if (index > -1)
        {
            go = gameObjectPool[index];
            gameObjectPool.Add(go);
            gameObjectPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (walls.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);

            gameObjectPool.Add(go);
            if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
            {
                gameObjectPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Loads GameObject prefabs indexed from "material" bundles. Unlike the other GameObject
    /// getters, a null load returns false and nothing is added to the pool.
    /// </summary>
    public bool GetMaterials(string rawName, out GameObject go)
    {
        go = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = gameObjectPool.FindIndex(x => x.GetComponent<RenovationType>() != null && x.GetComponent<RenovationType>().ID == name);

        if (index > -1)
        {
            go = gameObjectPool[index];
            gameObjectPool.Add(go);
            gameObjectPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (materials.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);

            // Temporary bug?
            if (go == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.LogError("Asset loaded: " + AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name));
                return false;
            }

            gameObjectPool.Add(go);
            if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
            {
                gameObjectPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// This overload is chosen when the caller passes an out Material. It looks in the dictionary
    /// filled from "texture" bundles and pools by material name. A null load is logged, but it is
    /// still pooled and reported as found.
    /// </summary>
    public bool GetMaterials(string rawName, out Material mat)
    {
        mat = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = materialPool.FindIndex(x => x.name == name);

        if (index > -1)
        {
            mat = materialPool[index];
            materialPool.Add(mat);
            materialPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (textures.TryGetValue(name, out bundleIndex))
        {
            mat = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<Material>(name);

            // Temporary bug?
            if (mat == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.LogError(AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<Material>(name));
            }

            materialPool.Add(mat);

            if (ManagerScript.S.InGame && materialPool.Count > MATERIAL_POOL_SIZE)
            {
                materialPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null load returns false and is kept out of spritePool, so the next request tries the
    /// bundle again.
    /// </summary>
    public bool GetTechTreeIcons(string rawName, out Sprite sprite)
    {
        sprite = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = spritePool.FindIndex(x => x.name == name);

        if (index > -1)
        {
            sprite = spritePool[index];
            spritePool.Add(sprite);
            spritePool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (techTreeIcons.TryGetValue(name, out bundleIndex))
        {
            sprite = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<Sprite>(name);

            // Temporary bug?
            if (sprite != null)
            {
                spritePool.Add(sprite);
                if (ManagerScript.S.InGame && spritePool.Count > SPRITE_POOL_SIZE)
                {
                    spritePool.RemoveAt(0);
                    DoRemoveUnused();
                }
                return true;
            }
            else
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.Log(AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset(name));
                return false;

            }


        }
        return false;
    }


    /// <summary>
    /// Same pattern as GetTechTreeIcons, using the house-rush index and the shared spritePool.
    /// </summary>
    public bool GetHouseRushImages(string rawName, out Sprite sprite)
    {
        sprite = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = spritePool.FindIndex(x => x.name == name);

        if (index > -1)
        {
            sprite = spritePool[index];
            spritePool.Add(sprite);
            spritePool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (houseRushImages.TryGetValue(name, out bundleIndex))
        {
            sprite = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<Sprite>(name);

            // Temporary bug?
            if (sprite != null)
            {
                spritePool.Add(sprite);
                if (ManagerScript.S.InGame && spritePool.Count > SPRITE_POOL_SIZE)
                {
                    spritePool.RemoveAt(0);
                    DoRemoveUnused();
                }
                return true;
            }
            else
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.Log(AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset(name));
                return false;

            }
        }
        return false;
    }

    /// <summary>
    /// Loads every indexed house-rush sprite on each call, without pooling, and keeps those whose
    /// names start with the prefix. The match is case-sensitive and uses the prefix as passed in,
    /// while the error log shows it lower-cased. The result follows the dictionary's enumeration
    /// order and is never null. Returns false when the list is empty.
    /// </summary>
    public bool GetHouseRushIcons(string prefexName, out List<Sprite> sprites)
    {

        sprites = new List<Sprite>();

        string name = prefexName.ToLower();
        foreach (KeyValuePair<string, int> iconID in houseRushImages)
        {
            Sprite sprite = AssetBundleLoader.S.assetBundles[iconID.Value].LoadAsset<Sprite>(iconID.Key);
            if (sprite != null && sprite.name.StartsWith(prefexName))
            {
                sprites.Add(sprite);
            }
        }
        if (sprites.Count < 1)
        {
            Debug.LogError("Assets starting with " + name + " pulled  could not be loaded!");
            return false;
        }
        else
        {
            Debug.LogWarning(DebugInfo.ColorString("House rush Assets found in bundle loaded!", Color.yellow));
            return true;
        }

    }

    /// <summary>
    /// Same pattern as GetTechTreeIcons: a null load returns false and is not pooled.
    /// </summary>
    public bool GetPostcards(string rawName, out Sprite sprite)
    {
        sprite = null;
        string name = rawName.ToLower();

        // First, look for the asset in our pool
        int index = spritePool.FindIndex(x => x.name == name);

        if (index > -1)
        {
            sprite = spritePool[index];
            spritePool.Add(sprite);
            spritePool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;
        if (postCards.TryGetValue(name, out bundleIndex))
        {
            sprite = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<Sprite>(name);

            // Temporary bug?
            if (sprite == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.Log(AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset(name));
                return false;
            }

            spritePool.Add(sprite);
            if (ManagerScript.S.InGame && spritePool.Count > SPRITE_POOL_SIZE)
            {
                spritePool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }
        return false;
    }

    // No pooling for worldmaps since they're loaded at the start.
    public bool GetWorldMaps(string rawName, out GameObject go)
    {
        // Returns true whenever the name is indexed, even if the load is still null after logging,
        // so callers must check go.
        go = null;
        string name = rawName.ToLower();

        int bundleIndex = -1;
        if (worldMaps.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);

            // Temporary bug?
            if (go == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.Log(AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset(name));
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// The name is used exactly as given, not lower-cased, both for the index check and for
    /// SceneManager. A name that is not indexed does nothing and gives no feedback.
    /// </summary>
    public void LoadScene(string rawName)
    {
        int bundleIndex = -1;
        if (scenes.TryGetValue(rawName, out bundleIndex))
        {
            SceneManager.LoadScene(rawName);
        }
    }

    /// <summary>
    /// Returns null for a scene that is not indexed, so callers must check the result before
    /// waiting on it.
    /// </summary>
    public AsyncOperation LoadSceneAsync(string rawName)
    {
        int bundleIndex = -1;
        if (scenes.TryGetValue(rawName, out bundleIndex))
        {
            return SceneManager.LoadSceneAsync(rawName);
        }
        return null;
    }

    /// <summary>
    /// The pool is matched on RenovationType.ID. A fanfare prefab without that component is never
    /// found in the pool, so each call loads it again and adds another pool entry.
    /// </summary>
    public bool GetCityFanfares(string rawName, out GameObject go)
    {
        go = null;
        string name = rawName.ToLower();
        
        // First, look for the asset in our pool
        int index = gameObjectPool.FindIndex(x => x.GetComponent<RenovationType>() != null && x.GetComponent<RenovationType>().ID == name);

        if (index > -1)
        {
            go = gameObjectPool[index];
            gameObjectPool.Add(go);
            gameObjectPool.RemoveAt(index);
            return true;
        }

        int bundleIndex = -1;

        if (cityFanfares.TryGetValue(name, out bundleIndex))
        {
            go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);

            // Temporary bug?
            if (go == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.LogError("Asset loaded: " + AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name));
                go = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name);
                string[] assetNames = AssetBundleLoader.S.assetBundles[bundleIndex].GetAllAssetNames();
                foreach (string s in assetNames)
                {
                    Debug.LogError(s);
                }
            }

            gameObjectPool.Add(go);
            
            // Remove it from the pool if necessary
            if (ManagerScript.S.InGame && gameObjectPool.Count > GAMEOBJECT_POOL_SIZE)
            {
                gameObjectPool.RemoveAt(0);
                DoRemoveUnused();
            }
            return true;
        }

        if (go == null)
        {
            Debug.LogError("Failed to find prop: " + rawName);
        }

        return false;
    }

    /// <summary>
    /// Not pooled, and usable only in game because voice-overs are indexed only then. It returns
    /// true even if the clip is still null after the retry.
    /// </summary>
    public bool GetVoiceOver(string rawName, out AudioClip audio)
    {
        audio = null;
        string name = rawName.ToLower();

        int bundleIndex = -1;

        if (voiceOvers.TryGetValue(name, out bundleIndex))
        {
            audio = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<AudioClip>(name);

            // Temporary bug?
            if (audio == null)
            {
                Debug.LogError("Asset " + name + " pulled from bundle " + bundleIndex + " out of " + AssetBundleLoader.S.assetBundles.Length + " is null but Contains() says it's " + AssetBundleLoader.S.assetBundles[bundleIndex].Contains(name) + "!");
                Debug.LogError("Asset loaded: " + AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<GameObject>(name));
                audio = AssetBundleLoader.S.assetBundles[bundleIndex].LoadAsset<AudioClip>(name);
                string[] assetNames = AssetBundleLoader.S.assetBundles[bundleIndex].GetAllAssetNames();
                foreach (string s in assetNames)
                {
                    Debug.LogError(s);
                }
            }
            return true;
        }

        if (audio == null)
        {
            Debug.LogError("Failed to find audioclip: " + rawName);
        }

        return false;
    }
    #endregion
    #region Getters & Setters
    /// <summary>
    /// Returns the live list rather than a copy, so a caller's changes alter the manager's data.
    /// The same holds for every collection getter below.
    /// </summary>
    public List<NewSkillsRow> NewSkillsList
    {
        get
        {
            return newSkillsList;
        }
    }

    public Dictionary<string, int> Templates
    {
        get
        {
            return templates;
        }
    }

    /// <summary>
    /// The setter replaces the whole dictionary, and later techTree processing adds to the new one.
    /// </summary>
    public Dictionary<string, Ability> Abilities
    {
        get
        {
            return abilities;
        }

        set
        {
            abilities = value;
        }
    }

    public List<string> CityNames
    {
        get
        {
            return cityNames;
        }
    }

    public Dictionary<string, City> Cities
    {
        get
        {
            return cities;
        }
    }

    /// <summary>
    /// Replacing this list does not affect cityAssets or the city order stored in CityNames.
    /// </summary>
    public List<string> CityPaths
    {
        get
        {
            return cityPaths;
        }

        set
        {
            cityPaths = value;
        }
    }

    public Dictionary<string, int> NeighborhoodNames
    {
        get
        {
            return neighborhoodNames;
        }
    }

    public Dictionary<string, int> Lots
    {
        get
        {
            return lots;
        }
    }

    public Dictionary<int, Neighborhood> Neighborhoods
    {
        get
        {
            return neighborhoods;
        }
    }

    public Dictionary<string, int> Maps
    {
        get
        {
            return maps;
        }
    }

    public Dictionary<string, int> CityFanfares
    {
        get
        {
            return cityFanfares;
        }
    }

    public Dictionary<string, int> VoiceOvers
    {
        get
        {
            return voiceOvers;
        }
    }

    public Dictionary<string, int> FloorTiles
    {
        get
        {
            return floorTiles;
        }
    }

    public Dictionary<string, int> Furniture
    {
        get
        {
            return furniture;
        }
    }

    public Dictionary<string, int> Walls
    {
        get
        {
            return walls;
        }
    }

    public Dictionary<string, int> Materials
    {
        get
        {
            return materials;
        }
    }

    public Dictionary<string, Sprite> Emojis
    {
        get
        {
            return emojis;
        }

        set
        {
            emojis = value;
        }
    }

    public Dictionary<string, Sprite> Avatars
    {
        get
        {
            return avatars;
        }

        set
        {
            avatars = value;
        }
    }

    /// <summary>
    /// Values appear in CapitalProgression row order.
    /// </summary>
    public List<ulong> CapitalProgressThresholdList
    {
        get
        {
            return capitalProgressThresholdList;
        }

        set
        {
            capitalProgressThresholdList = value;
        }
    }

    /// <summary>
    /// Setting this to null, or to a different object, makes the next GetMaps call for the previous
    /// name load from the bundle again.
    /// </summary>
    public GameObject LastMapGO
    {
        get
        {
            return lastMapGO;
        }

        set
        {
            lastMapGO = value;
        }
    }

    /// <summary>
    /// Null until a hashcheck bundle with non-empty text has been processed.
    /// </summary>
    public HashCheck HashCheck
    {
        get
        {
            return hashCheck;
        }
    }

	/// <summary>
	/// Entries are keyed by Dialog.ID. The setter replaces the whole dictionary.
	/// </summary>
	public Dictionary<string, Dialog> Dialogs
	{
		get
		{
			return dialogs;
		}
		set
		{
			dialogs = value;
		}
	}
    #endregion
}
