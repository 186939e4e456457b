/*
 * Downloads the asset bundles for the running platform and keeps them loaded for the rest of the
 * game as a scene-persistent singleton. Callers run Initialize with a base URL, then
 * DownloadAssetBundles, which starts a coroutine. The coroutine fetches the manifest bundle,
 * records each bundle's hash, then downloads every listed bundle in turn while updating
 * downloadProgress. On the first manifest or bundle error it switches to the fallback URL from
 * AssetBundleInfo and restarts once. A second error shows a disconnect message instead. Callers
 * poll downloadsComplete, downloadProgress and ScenesDownloaded for the result.
 */
using URLConfig;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AssetBundleLoader : MonoBehaviour {
    /// <summary>
    /// Bundle name to its manifest hash string, refreshed on every successful manifest read.
    /// </summary>
    public Dictionary<string, string> hashValues = new Dictionary<string, string>();
    private static AssetBundleLoader Instance;
    public static AssetBundleLoader S {
        get { return Instance; }
    }
    public static readonly string PREFAB_PATH = "Prefabs/AssetBundleLoader";

    public AssetBundle[] assetBundles { get; private set; }
    public bool downloadsComplete { get; private set; }
    public float downloadProgress { get; private set; }

    public bool ScenesDownloaded {
        get {
            return scenesDownloaded;
        }
    }

    private string source;
    private AssetBundleManifest manifest;
    private bool isInitialized = false;
    private bool isDownloading = false;

    private bool scenesDownloaded = false;
    private bool fallback = false;

    /// <summary>
    /// A second loader keeps the first instance and destroys its own GameObject; the survivor
    /// persists across scene loads.
    /// </summary>
    private void Awake() {
        if (Instance != null && Instance != this) {
            Destroy(this.gameObject);
            return;
        } else {
            Instance = this;
        }

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Builds source as base plus slash plus platform folder, e.g. "cdn/bundles" on Android becomes
    /// "cdn/bundles/Android/". An empty string would fail on the last-character check.
    /// </summary>
    public void Initialize(string downloadSource) {
        if (downloadSource[downloadSource.Length - 1] != '/') {
            downloadSource += "/";
        }
        source = downloadSource + GetPlatformName() + "/";
        isInitialized = true;
    }

    /// <summary>
    /// Ignored until Initialize has run, and while a download is running, so only one coroutine
    /// works at a time.
    /// </summary>
    public void DownloadAssetBundles() {
        if (!isInitialized || isDownloading) {
            return;
        }

        isDownloading = true;
        StartCoroutine(DownloadAssetBundlesAsync());
    }

    private IEnumerator DownloadAssetBundlesAsync() {
        // The manifest bundle is named after the platform, e.g. "cdn/bundles/Android/Android". In
        // fallback mode one more platform folder is appended.
        WWW manifestDownload = new WWW(source + GetPlatformName() + (fallback ? "/" + GetPlatformName() : string.Empty));
        Debug.Log(DebugInfo.ColorString("Downloading from " + manifestDownload.url, Color.red));
        yield return manifestDownload;
        Debug.Log(DebugInfo.ColorString("Manifest downloaded", Color.red));

        if (!string.IsNullOrEmpty(manifestDownload.error)) {
            if (fallback) {
                Debug.LogError("Detected error with download of manifest");
            }

            AnalyticsManager.S?.RegisterSuccessfulLaunch(false);

            Debug.LogWarning("Download asset bundles error, manifest error: " + manifestDownload.error + " at " + manifestDownload.url + " falling back " + !fallback);
            
            if(fallback) {
                if (ManagerUIScript.S != null) {
                    ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "2", ManagerUIScript.GuidePanelAdditionalAction.none);
                } else if (SplashScreenScript.Instance != null) {
                    SplashScreenScript.Instance.ShowDisconnectPopup();
                }
            } else {
                // Clearing isDownloading first lets the DownloadAssetBundles guard accept the
                // retry against the fallback source.
                fallback = true;
                isDownloading = false;
                AssetBundleInfo.Instance.SetAssetBundleURL(true);
                source = AssetBundleInfo.Instance.AssetBundleURL;
                DownloadAssetBundles();
            }
   
            yield break;
        }
        DebugInfo.LogError("Getting list of asset bundles from manifest");
        manifest = (AssetBundleManifest)manifestDownload.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
        string[] bundleNames = manifest.GetAllAssetBundles();
        DebugInfo.LogError("Got " + bundleNames.Length + " asset bundles from manifest");

        // Bundles from an earlier run are unloaded with their loaded assets before the array is
        // replaced.
        if (assetBundles != null) {
            for (int i = 0; i < assetBundles.Length; i++) {
                if (assetBundles[i] != null) {
                    assetBundles[i].Unload(true);
                }
            }
        }

        assetBundles = new AssetBundle[bundleNames.Length];

        for (int i = 0; i < bundleNames.Length; i++) {
            hashValues[bundleNames[i]] = manifest.GetAssetBundleHash(bundleNames[i]).ToString();
        }

        float addedProgress = 0;

        // Each bundle adds 1/count to downloadProgress. With 4 bundles, a base of 0.5 and a
        // request at 0.5 it reports 0.5 + 0.125 = 0.625.
        for (int i = 0; i < bundleNames.Length; i++) {
            Debug.Log("Downloading " + bundleNames[i]);
            float baseProgress = downloadProgress;
            // Passing the manifest hash lets Unity's cache reuse an unchanged bundle. A CRC of 0
            // skips the CRC check.
            UnityWebRequest currentBundle = UnityWebRequest.GetAssetBundle(source + (fallback ? GetPlatformName() + "/" : string.Empty) + bundleNames[i], manifest.GetAssetBundleHash(bundleNames[i]), 0);
            currentBundle.Send();
            float currentProgress = 0;
            while (!currentBundle.isDone) {
                if (currentBundle.downloadProgress >= 0) {
                    currentProgress = downloadProgress;
                    downloadProgress = baseProgress + currentBundle.downloadProgress / bundleNames.Length;
                    // When a frame brings no progress, the base is nudged up by stallIncrement, so
                    // the reported value keeps creeping during a stall.
                    if (currentProgress == downloadProgress) {
                        addedProgress += stallIncrement;
                        baseProgress += stallIncrement;
                        currentProgress = downloadProgress;
                    }
                }
                yield return null;
            }
            downloadProgress = baseProgress + currentBundle.downloadProgress / bundleNames.Length;
            if (!string.IsNullOrEmpty(currentBundle.error)) {
                Debug.LogError("Detected error with download of asset bundles");
                AnalyticsManager.S?.RegisterSuccessfulLaunch(false);
                Debug.LogError("Download asset bundles error, bundle error: " + currentBundle.error + " at " + currentBundle.url);
                if(fallback) {
                    if (ManagerScript.S != null) {
                        ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "3", ManagerUIScript.GuidePanelAdditionalAction.none);
                    } else if (SplashScreenScript.Instance != null) {
                        SplashScreenScript.Instance.ShowDisconnectPopup();
                    }
                } else {
                    manifestDownload.assetBundle.Unload(true);
                    fallback = true;
                    isDownloading = false;
                    AssetBundleInfo.Instance.SetAssetBundleURL(true);
                    source = AssetBundleInfo.Instance.AssetBundleURL;
                    DownloadAssetBundles();
                }
                yield break;
            }
            assetBundles[i] = DownloadHandlerAssetBundle.GetContent(currentBundle);
            // A bundle named "scenes" marks ScenesDownloaded once it has loaded.
            if(bundleNames[i] == "scenes") {
                scenesDownloaded = true;
            }
        }

        manifestDownload.assetBundle.Unload(true);

        downloadProgress = 1.0f;
        downloadsComplete = true;
        isDownloading = false;
        yield return null;
    }

    /// <summary>
    /// Unlisted platforms return null. String concatenation treats that as empty, so the URLs then
    /// lack a platform folder.
    /// </summary>
    public static string GetPlatformName() {
        switch (Application.platform) {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return "Windows";
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return null;
        }
    }

    private float stallIncrement = 35E-06f;
}
