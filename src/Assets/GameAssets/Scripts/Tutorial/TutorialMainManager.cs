/*
 * Starts the tutorial scene: on Start it decides from stored keychain data whether the player has
 * already finished the tutorial, records which server preference to use, and begins downloading
 * asset bundles. For a first-time player it initialises the first milestone, and CheckProgress,
 * called by the milestones, advances through the array until all are finished. A returning or
 * finished player waits until the bundles report the scenes downloaded, then the MainMenu scene is
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using URLConfig;

public class TutorialMainManager : MonoBehaviour {

    int currentMilestoneNum = 0;
    public TutorialMilestone[] mileStones;

    public static TutorialMainManager S
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TutorialMainManager)) as TutorialMainManager;
                return instance;
            }

            return instance;
        }
    }
    private static TutorialMainManager instance;
    public CanvasScaler c;

    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {
        int passTutorial = 0;
		
        Application.runInBackground = false;
        string keychainProvider;
        string keychainId;
        KeyChainBinding.GetKeyChainData(out keychainProvider, out keychainId);
        // A keychain entry with the first provider string, or with the second provider string and
        // a non-empty id, counts as a returning player and marks the tutorial done.
        if (keychainProvider == "HouseFlipUniqueID" || (keychainProvider == "HouseFlipDevicePlayerId" && keychainId != string.Empty))
        {
            Debug.Log("Found valid keychain, skipping tutorial");
            PlayerPrefs.SetInt("TutorialDone", 1);
            // UseNewServer is 0 only for the first provider string when that preference is absent
            // or already 0; every other case, new players included, sets it to 1.
            if (keychainProvider == "HouseFlipUniqueID" && (PlayerPrefs.HasKey("UseNewServer") == false || PlayerPrefs.GetInt("UseNewServer") == 0))
            {
                PlayerPrefs.SetInt("UseNewServer", 0);
            }
            else
            {
                PlayerPrefs.SetInt("UseNewServer", 1);
            }
        }
        else
        {
            Debug.Log("New player detected redirecting to new server");
			PlayerPrefs.SetInt("UseNewServer", 1);
        }
		
        passTutorial = PlayerPrefs.GetInt("TutorialDone");

        StartAssetBundleDownload();
        // Polls alongside the milestones, so scenesLoaded may already be set when the tutorial
        // ends.
        StartCoroutine("CheckScenesLoaded");

        if (passTutorial == 0)
        {
            // start the first tutorial milestone
            if (mileStones.Length > currentMilestoneNum)
            {
                mileStones[currentMilestoneNum].Init();
            }
            else
            {
                Debug.LogError("no milestone attached");
            }
        }
        else
        {
            // load main menu once the scenes are downloaded
            Application.runInBackground = true;
            StartCoroutine("WaitForMainMenu");
        }
    }

    bool scenesLoaded = false;
    /// <summary>
    /// Checks at the end of each frame until the asset bundle loader reports the scenes downloaded,
    /// then sets the flag WaitForMainMenu waits on.
    /// </summary>
    System.Collections.IEnumerator CheckScenesLoaded()
    {
        while (!AssetBundleLoader.S.ScenesDownloaded)
        {
            yield return new WaitForEndOfFrame();
        }

        scenesLoaded = true;
    }

    System.Collections.IEnumerator WaitForMainMenu()
    {
        while (!scenesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Called after every milestone step; it advances only when the current milestone reports
    /// finished, then initialises the next one or, after the last, records completion, saves
    /// TutorialDone so later launches skip the tutorial, and loads the main menu once the scenes
    /// are ready. Once the index passes the last milestone, further calls do nothing.
    /// </summary>
    public void CheckProgress()
    {
        if (currentMilestoneNum < mileStones.Length && mileStones[currentMilestoneNum].IsFinished())
        {
            // current milestone has finished
			AnalyticsManager.S.RegisterTutorialMilestoneComplete(mileStones[currentMilestoneNum].name);
            currentMilestoneNum++;

            if (currentMilestoneNum < mileStones.Length)
            {
                // go to next milestone
                mileStones[currentMilestoneNum].Init();
            }
            else
            {
				AnalyticsManager.S.RegisterTutorial1Complete();
                PlayerPrefs.SetInt("TutorialDone", 1);
                StartCoroutine("WaitForMainMenu");
                // tutorial all done
            }
        }
    }

    /// <summary>
    /// Creates the loader from its Resources prefab only when none exists yet, then initialises it
    /// with the configured bundle URL and starts the download.
    /// </summary>
    private void StartAssetBundleDownload()
    {
        if (AssetBundleLoader.S == null)
        {
            GameObject.Instantiate(Resources.Load(AssetBundleLoader.PREFAB_PATH));
            string bundleURL = AssetBundleInfo.Instance.AssetBundleURL;
            Debug.LogError("Downloading asset bundles from " + bundleURL);
            AssetBundleLoader.S.Initialize(bundleURL);
            AssetBundleLoader.S.DownloadAssetBundles();
        }
    }

}
