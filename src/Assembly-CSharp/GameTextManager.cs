/*
 * Fetches the game's localized text and the asset bundle address from a cloud function once per
 * session, then serves text lookups. Awake keeps one persistent instance. Init picks the endpoint
 * from currentServerType, resolves the language and starts the FetchGameText coroutine. The
 * coroutine posts the language, fills the text tables through PopulateAllTextTables and picks
 * AssetURL from the returned bundle map before handing off to AssetBundleInfo; if the request or
 * the status check fails it shows the splash screen's disconnect popup instead. GetText reads the
 * tables, so until text arrives every lookup falls through to its fallback argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using URLConfig;
using WyrmTale;

public partial class GameTextManager : MonoBehaviour
{
    public GameTextManager()
    {
    }

    /// <summary>
    /// Written directly by FetchGameText from the server response; it stays empty until a
    /// successful fetch.
    /// </summary>
    public string AssetURL
    {
        get
        {
            return this.assetURL;
        }

        private set
        {
            this.assetURL = value;
        }
    }

    /// <summary>
    /// Can hold mixed case such as "English" from GetPreferredLanguage, or a lowercased value from
    /// SetPreferredLanguage; the request body always lowercases it.
    /// </summary>
    public string CurrentLanguage
    {
        get
        {
            return this.language;
        }

        set
        {
            this.language = value;
        }
    }

    public Dictionary<string, string> SupportedLanguagesDict
    {
        get
        {
            return this.supportedLanguagesDict;
        }

        set
        {
            this.supportedLanguagesDict = value;
        }
    }

    /// <summary>
    /// On the splash scene a new instance always replaces the current one and runs Init again, so
    /// text is fetched anew. In any other scene the first instance wins and later copies destroy
    /// themselves.
    /// </summary>
    private void Awake()
    {
        if (SceneManager.GetActiveScene().name == "SplashScreen")
        {
            if (GameTextManager._instance != null)
            {
                // Unity defers Destroy to the end of the frame, so the old object still exists for
                // a moment while this one takes over _instance.
                UnityEngine.Object.Destroy(GameTextManager._instance.gameObject);
            }
            GameTextManager._instance = this;
            this.Init();
            // Keeps the instance and its loaded tables alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        }
        else if (GameTextManager._instance == null)
        {
            GameTextManager._instance = this;
            this.Init();
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// Must run before FetchGameText, because the coroutine posts to baseUrl and sends
    /// this.language, and both are set here.
    /// </summary>
    private void Init()
    {
        // The switch has no default, so a value outside the six listed cases leaves baseUrl null.
        switch (this.currentServerType)
        {
        case GameTextManager.ServerDevProd.DEVELOPMENT:
            this.baseUrl = "https://cloudscript-dev.example/houseflipinit";
            break;
        case GameTextManager.ServerDevProd.PRODUCTION:
            this.baseUrl = "https://cloudscript-prod.example/houseflipinit";
            break;
        case GameTextManager.ServerDevProd.PRODUCTION2:
            this.baseUrl = "https://cloudscript-prod-02.example/houseflipinit";
            break;
        case GameTextManager.ServerDevProd.PRODUCTION3:
            this.baseUrl = "https://cloudscript-prod-03.example/houseflipinit";
            break;
        case GameTextManager.ServerDevProd.PRODUCTION4:
            this.baseUrl = "https://cloudscript-prod-04.example/houseflipinit";
            break;
        case GameTextManager.ServerDevProd.LOCAL:
            // The field initializer picks LOCAL only when LocalServer is non-null, so this
            // concatenation has a root to append to.
            this.baseUrl = HFServerClient.LocalServer + "/houseflipinit";
            break;
        }
        // GetPreferredLanguage also writes this.language. The value stored here is lowercased only
        // when a saved choice exists, for example "Japanese" from the system mapping but
        // "japanese" from PlayerPrefs.
        this.language = this.GetPreferredLanguage();
        Debug.Log(DebugInfo.ColorString("System language: " + Application.systemLanguage + " : language setting = " + this.language.ToLower(), DebugInfo.Orange));
        base.StartCoroutine(this.FetchGameText());
    }

    private IEnumerator FetchGameText()
    {
        string raw = string.Empty;
        Debug.Log(DebugInfo.ColorString("!! FetchGameText start !!", DebugInfo.Orange));
        JSON jsonOut = new JSON();
        // A single field, so before the cleanup below the body looks like {"language":"english"}.
        jsonOut.fields.Add("language", this.language.ToLower());
        // Removes backslashes and the quotes next to braces, which turns any quoted nested object
        // into a bare one. A plain language string passes through unchanged.
        raw = jsonOut.serializedCompact.Replace("\\", string.Empty);
        raw = raw.Replace("}\"", "}");
        raw = raw.Replace("\"{", "{");
        Debug.Log("Final server call body: " + raw);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("CloudToken", "YOUR_CLOUD_TOKEN");
        byte[] body = System.Text.Encoding.UTF8.GetBytes(raw);
        Debug.Log(DebugInfo.ColorString(string.Format("Make WWW calll: baseUrl: {0} body: {1} headers: {2}", this.baseUrl, body, headers), DebugInfo.Orange));
        WWW w = new WWW(this.baseUrl, body, headers);
        // Suspends until the POST completes; Unity resumes the coroutine on a later frame.
        yield return w;
        // A transport error ends the fetch here with the disconnect popup. The tables keep
        // whatever they held and textLoaded is not set.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("Failed call to " + this.baseUrl + " with error " + w.error);
            if (SplashScreenScript.Instance != null)
            {
                SplashScreenScript.Instance.ShowDisconnectPopup();
            }
            yield break;
        }
        else
        {
            Debug.Log(DebugInfo.ColorString("!! FetchGameText MakeApiCall upload complete !!", DebugInfo.Orange));
            // An empty body, a missing status or any status other than _SUCCESS skips this block
            // and ends at the disconnect popup below.
            if (w.text != string.Empty)
            {
                JSON json = new JSON
                {
                    serialized = w.text
                };
                string status = string.Empty;
                Debug.Log(DebugInfo.ColorString(string.Concat(new string[]
                {
                    "Returned from ",
                    this.baseUrl,
                    " ",
                    w.text,
                    "\n with call: ",
                    raw
                }), Color.cyan));
                if (Utilities.TryGetValue<string>(json.fields, "status", out status) && status == "_SUCCESS")
                {
                    // Must come before the bundle map is filled, because PopulateAllTextTables
                    // clears assetBundleUrls.
                    this.PopulateAllTextTables(json);
                    string platformAgent = string.Empty;
                    // The bundle map is always read from the android branch of gameAssetBundles.
                    platformAgent = "android";
                    if (AssetBundleInfo.Instance != null)
                    {
                        // buildNumber changes only when AssetBundleInfo reports a non-empty value;
                        // otherwise it stays null and the "default" entry is used.
                        if (AssetBundleInfo.Instance.buildNumber != string.Empty)
                        {
                            this.buildNumber = AssetBundleInfo.Instance.buildNumber;
                        }
                    }
                    // Every key under gameAssetBundles.android becomes an entry in
                    // assetBundleUrls, with the value's string form as its URL.
                    List<string> keysList = new List<string>(((JSON)((JSON)json.fields["gameAssetBundles"]).fields[platformAgent]).fields.Keys);
                    foreach (string key in keysList)
                    {
                        this.assetBundleUrls.Add(key, ((JSON)((JSON)json.fields["gameAssetBundles"]).fields[platformAgent]).fields[key].ToString());
                        Debug.Log(DebugInfo.ColorString("Available AssetBundle URL key: " + key + " value: " + this.assetBundleUrls[key], DebugInfo.Greenish));
                    }
                    if (this.assetBundleUrls.Count > 0)
                    {
                        // Example: with buildNumber "120" and keys "120" and "default", the "120"
                        // URL is chosen. With no match, the "default" key must exist or the
                        // indexer throws KeyNotFoundException.
                        if (this.buildNumber != null && this.assetBundleUrls.ContainsKey(this.buildNumber))
                        {
                            this.assetURL = this.assetBundleUrls[this.buildNumber];
                            Debug.Log(DebugInfo.ColorString("Available AssetBundle URL buildNumber: " + this.buildNumber + " value: " + this.assetURL, DebugInfo.Gold));
                        }
                        else
                        {
                            this.assetURL = this.assetBundleUrls["default"];
                            Debug.Log(DebugInfo.ColorString("AssetBundle URL default: " + this.assetURL, DebugInfo.Greenish));
                        }
                    }
                    else if (!Utilities.TryGetValue<string>(json.fields, "assetBundles", out this.assetURL))
                    {
                        // Reached only when gameAssetBundles.android had no keys and no top-level
                        // assetBundles string came back either.
                        Debug.LogError("!!! AssetURL returned null from server!");
                    }
                    // Called only after assetURL has been settled by one of the branches above.
                    AssetBundleInfo.Instance.SetAssetBundleURL(false);
                    yield break;
                }
            }
            // Reached when the body was empty or the status check failed.
            if (SplashScreenScript.Instance != null)
            {
                SplashScreenScript.Instance.ShowDisconnectPopup();
            }
            yield break;
        }
    }

    /// <summary>
    /// Rebuilds the lookup tables from response.gameText. Its children are category objects that
    /// map ids to strings, and the category name picks the target table.
    /// </summary>
    private void PopulateAllTextTables(JSON text)
    {
        if (text != null)
        {
            this.tableGameText.Clear();
            this.tableAchievementText.Clear();
            this.tableMissionText.Clear();
            this.tableDialogueText.Clear();
            this.tableRenovationText.Clear();
            // Clearing assetBundleUrls here is why FetchGameText fills that map only after this
            // call returns.
            this.assetBundleUrls.Clear();
            List<string> keysList = new List<string>();
            // If gameText is missing or not an object, the cast throws, the list stays empty and
            // nothing is loaded, yet textLoaded is still set below.
            try
            {
                keysList = new List<string>(((JSON)text.fields["gameText"]).fields.Keys);
            }
            catch
            {
                Debug.LogError("Language chosen returned null from server!");
            }
            foreach (string theTableName in keysList)
            {
                List<string> keysList2 = new List<string>(((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields.Keys);
                foreach (string key in keysList2)
                {
                    try
                    {
                        // Three tutorial categories share the dialogue table, and houseRush plus
                        // any unlisted category go to the game table. An id repeated across
                        // categories that share a table therefore collides.
                        switch (theTableName)
                        {
                        case "achievement":
                            this.tableAchievementText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "mission":
                            this.tableMissionText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "tutorial":
                            this.tableDialogueText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "inGameTutorial":
                            this.tableDialogueText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "houseRush":
                            this.tableGameText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "facebookTutorial":
                            this.tableDialogueText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "renovations":
                            this.tableRenovationText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "sponsorship":
                            this.tableSponsorshipText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        case "loadingTips":
                            // Loading tips keep only the values, appended in the order the
                            // category's keys were enumerated.
                            this.loadingTips.Add(((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        default:
                            this.tableGameText.Add(key, ((JSON)((JSON)text.fields["gameText"]).fields[theTableName]).fields[key].ToString());
                            break;
                        }
                    }
                    catch
                    {
                        // Dictionary.Add throws on a repeated id, so the first value stays and the
                        // later one is only logged. Any other exception in the switch is reported
                        // with the same message.
                        Debug.LogWarning(DebugInfo.ColorString("Duplicate id " + key + " found in category " + theTableName, DebugInfo.Gold));
                    }
                }
            }
        }
        // Set even when text is null or gameText is absent, so it marks that a response was
        // processed, not that the tables hold anything.
        this.textLoaded = true;
    }

    /// <summary>
    /// Looks up id in the table chosen by type, and on a miss searches every table through
    /// TryFindKey before returning fallback. Example: GetText("intro", GameTextType.missions),
    /// where "intro" exists only under tutorial, returns the dialogue string.
    /// </summary>
    public string GetText(string id, GameTextManager.GameTextType type = GameTextManager.GameTextType.game, string fallback = "")
    {
        string result = string.Empty;
        switch (type)
        {
        case GameTextManager.GameTextType.achievement:
            if (!this.tableAchievementText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.achievement, fallback);
            }
            break;
        case GameTextManager.GameTextType.missions:
            if (!this.tableMissionText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.missions, fallback);
            }
            break;
        case GameTextManager.GameTextType.dialogue:
            if (!this.tableDialogueText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.dialogue, fallback);
            }
            break;
        case GameTextManager.GameTextType.renovation:
            if (!this.tableRenovationText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.renovation, fallback);
            }
            break;
        case GameTextManager.GameTextType.sponsorship:
            if (!this.tableSponsorshipText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.sponsorship, fallback);
            }
            break;
        case GameTextManager.GameTextType.game:
            if (!this.tableGameText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.game, fallback);
            }
            break;
        // An out-of-range enum value cast to GameTextType is treated like game.
        default:
            if (!this.tableGameText.TryGetValue(id, out result))
            {
                return this.TryFindKey(id, GameTextManager.GameTextType.game, fallback);
            }
            break;
        }
        return result;
    }

    /// <summary>
    /// The search order is fixed: game, achievement, mission, dialogue, renovation, sponsorship. An
    /// id present in several tables resolves to the first of these, whatever type was requested.
    /// </summary>
    private string TryFindKey(string key, GameTextManager.GameTextType current, string fallback)
    {
        string result = string.Empty;
        if (this.tableGameText.TryGetValue(key, out result))
        {
            return result;
        }
        if (this.tableAchievementText.TryGetValue(key, out result))
        {
            return result;
        }
        if (this.tableMissionText.TryGetValue(key, out result))
        {
            return result;
        }
        if (this.tableDialogueText.TryGetValue(key, out result))
        {
            return result;
        }
        if (this.tableRenovationText.TryGetValue(key, out result))
        {
            return result;
        }
        if (this.tableSponsorshipText.TryGetValue(key, out result))
        {
            return result;
        }
        // Logs each miss, so a missing id logs once per GetText call.
        Debug.Log("Failed to find text id " + key + " using fallback.");
        return fallback;
    }

    /// <summary>
    /// Persists the choice under SelectedLanguage, which GetPreferredLanguage prefers over the
    /// system language the next time it runs. Only the field and the saved value change here; the
    /// loaded tables are left as they are.
    /// </summary>
    public void SetPreferredLanguage(string newLanguage)
    {
        this.language = newLanguage.ToLower();
        PlayerPrefs.SetString("SelectedLanguage", this.language);
    }

    /// <summary>
    /// Maps the device language to a server language name, with English for anything unlisted, then
    /// lets a saved choice override it.
    /// </summary>
    public string GetPreferredLanguage()
    {
        switch (Application.systemLanguage)
        {
        case SystemLanguage.Arabic:
            this.language = "Arabic";
            break;
        case SystemLanguage.Belarusian:
        case SystemLanguage.Bulgarian:
        case SystemLanguage.Catalan:
            this.language = "English";
            break;
        case SystemLanguage.Chinese:
        case SystemLanguage.ChineseSimplified:
            this.language = "Chinese_Mandarin_Simplified";
            break;
        case SystemLanguage.ChineseTraditional:
            this.language = "Chinese_Mandarin_Traditional";
            break;
        case SystemLanguage.Czech:
        case SystemLanguage.Danish:
        case SystemLanguage.Dutch:
        case SystemLanguage.English:
        case SystemLanguage.Estonian:
        case SystemLanguage.Faroese:
        case SystemLanguage.Finnish:
            this.language = "English";
            break;
        case SystemLanguage.French:
            this.language = "French";
            break;
        case SystemLanguage.German:
            this.language = "German";
            break;
        case SystemLanguage.Greek:
        case SystemLanguage.Hebrew:
        case SystemLanguage.Hungarian:
        case SystemLanguage.Icelandic:
            this.language = "English";
            break;
        case SystemLanguage.Indonesian:
            this.language = "Indonesian";
            break;
        case SystemLanguage.Italian:
            this.language = "Italian";
            break;
        case SystemLanguage.Japanese:
            this.language = "Japanese";
            break;
        case SystemLanguage.Korean:
            this.language = "Korean";
            break;
        case SystemLanguage.Latvian:
        case SystemLanguage.Lithuanian:
            this.language = "English";
            break;
        case SystemLanguage.Norwegian:
            this.language = "Norwegian";
            break;
        case SystemLanguage.Polish:
            this.language = "English";
            break;
        case SystemLanguage.Portuguese:
            this.language = "Portuguese_Brazil";
            break;
        case SystemLanguage.Russian:
            this.language = "Russian";
            break;
        case SystemLanguage.SerboCroatian:
        case SystemLanguage.Slovak:
        case SystemLanguage.Slovenian:
            this.language = "English";
            break;
        case SystemLanguage.Spanish:
            this.language = "Spanish_castilian";
            break;
        case SystemLanguage.Swedish:
            this.language = "Swedish";
            break;
        case SystemLanguage.Thai:
            this.language = "English";
            break;
        case SystemLanguage.Turkish:
            this.language = "Turkish";
            break;
        case SystemLanguage.Ukrainian:
        case SystemLanguage.Vietnamese:
        case SystemLanguage.Unknown:
            this.language = "English";
            break;
        default:
            this.language = "English";
            break;
        }
        // PlayerPrefs returns an empty string when the key was never set, which keeps the system
        // mapping.
        string str = PlayerPrefs.GetString("SelectedLanguage");
        if (str != null && str != string.Empty && str != string.Empty)
        {
            // The saved value goes into the field as stored but is returned lowercased. The system
            // mapping is returned in mixed case, for example "Portuguese_Brazil".
            this.language = str;
            return str.ToLower();
        }
        return this.language;
    }

    public Dictionary<string, string> TableGameText
    {
        get
        {
            return this.tableGameText;
        }
    }

    /// <summary>
    /// Returns the live list, which PopulateAllTextTables appends to.
    /// </summary>
    public List<string> LoadingTips
    {
        get
        {
            return this.loadingTips;
        }
    }

    /// <summary>
    /// Goes true once a successful response has been processed; transport or status failures leave
    /// it false.
    /// </summary>
    public bool TextLoaded
    {
        get
        {
            return this.textLoaded;
        }
    }

    public List<string> SupportedLanguages
    {
        get
        {
            return this.supportedLanguages;
        }
        set
        {
            this.supportedLanguages = value;
        }
    }
    /// <summary>
    /// Selects which table GetText checks first.
    /// </summary>
    public enum GameTextType
    {
        game,
        achievement,
        missions,
        dialogue,
        renovation,
        sponsorship
    }
    public enum ServerDevProd { DEVELOPMENT, PRODUCTION, PRODUCTION2, PRODUCTION3, PRODUCTION4, LOCAL }
    /// <summary>
    /// Static handle to the surviving instance, assigned in Awake.
    /// </summary>
    public static GameTextManager _instance;
    /// <summary>
    /// Endpoint chosen in Init from currentServerType.
    /// </summary>
    private string baseUrl;
    /// <summary>
    /// Holds houseRush entries and every category without its own case.
    /// </summary>
    private Dictionary<string, string> tableGameText = new Dictionary<string, string>();
    private Dictionary<string, string> tableAchievementText = new Dictionary<string, string>();
    private Dictionary<string, string> tableMissionText = new Dictionary<string, string>();
    /// <summary>
    /// Shared by the tutorial, inGameTutorial and facebookTutorial categories.
    /// </summary>
    private Dictionary<string, string> tableDialogueText = new Dictionary<string, string>();
    private Dictionary<string, string> tableSponsorshipText = new Dictionary<string, string>();
    private Dictionary<string, string> tableRenovationText = new Dictionary<string, string>();
    private List<string> loadingTips = new List<string>();
    private List<string> supportedLanguages = new List<string>();
    private Dictionary<string, string> supportedLanguagesDict = new Dictionary<string, string>();
    /// <summary>
    /// Maps a build number or "default" to a bundle URL, taken from the android branch of the
    /// response.
    /// </summary>
    private Dictionary<string, string> assetBundleUrls = new Dictionary<string, string>();
    /// <summary>
    /// Resolved when the object is created: LOCAL whenever HFServerClient.LocalServer is non-null,
    /// PRODUCTION4 otherwise.
    /// </summary>
    private GameTextManager.ServerDevProd currentServerType = HFServerClient.LocalServer != null ? GameTextManager.ServerDevProd.LOCAL : GameTextManager.ServerDevProd.PRODUCTION4;
    /// <summary>
    /// Replaced in Init before any request is made.
    /// </summary>
    private string language = "english";
    private string assetURL = string.Empty;
    private bool textLoaded;
    /// <summary>
    /// Null unless AssetBundleInfo reports a non-empty build number during the fetch.
    /// </summary>
    private string buildNumber;
}
