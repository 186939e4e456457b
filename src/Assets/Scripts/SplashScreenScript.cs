/*
 * Runs the splash screen. A single persistent instance mutes its audio when the music preference
 * is off, starts sign-in and, once the game text has loaded, uses keychain data to set the
 * tutorial and server preferences. It then starts the asset bundle download and loads either the
 * tutorial or the main menu. The disconnect popup stops the waiting and restarts the splash scene
 * from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using URLConfig;

public class SplashScreenScript : MonoBehaviour
{
	public static SplashScreenScript Instance;

    //Disconnection popup for Reboot/Try Again from PlayGamesScript
    public GameObject disconectPopup;
    public Button tryAgainButton;

    public float waitForDedicatedTutorial = 5;

    private AudioSource audioSource;

    private void Awake()
    {
        // Keeps the first instance; a duplicate made when the scene reloads destroys itself.
        if (Instance != null && Instance != this)
            Destroy(gameObject);
        else
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();

    		if(PlayerPrefs.HasKey("music") && PlayerPrefs.GetInt("music") == 0)
    		{
    			audioSource.mute = true;
    		}

            DontDestroyOnLoad(this.gameObject);
            Application.runInBackground = true;
			audioSource.PlayOneShot(audioSource.clip);

            this.tryAgainButton.onClick.AddListener(CloseDisconnectPopup);

            PlayGamesScript.Initialize();
            PlayGamesScript.SignIn();
		}
	}

    private void Update()
    {
        // DontDestroyOnLoad carries the object across scene loads, but this destroys it on the
        // first frame in which another scene is active.
        if(SceneManager.GetActiveScene().name != "SplashScreen")
        {
            Destroy(gameObject);
        }
    }

    public void TransferToMainMenu()
    {
		StartCoroutine(WaitForGameText());
	}

	IEnumerator WaitForGameText()
    {
		while(!GameTextManager._instance.TextLoaded)
        {
			yield return new WaitForEndOfFrame();
        }

        int isTutorialDone = 0;
        string appKey = string.Empty;
        string keyData = string.Empty;

        KeyChainBinding.GetKeyChainData(out appKey, out keyData);

        Debug.Log("QUARELIO :: APPLICATION KEY IS :: " + appKey + " :: KEY DATA PRESENT :: " + (keyData != string.Empty));


        // Either key name, with data present for the device player ID, marks the tutorial done.
        // The unique-ID key keeps UseNewServer at 1 only when it was already 1 and otherwise sets
        // 0; the device player ID and new players get 1. A new player keeps whatever TutorialDone
        // was stored, which reads as 0 if none was stored.
        if (appKey == "HouseFlipUniqueID" || (appKey == "HouseFlipDevicePlayerId" && keyData != string.Empty))
        {
            Debug.Log("Found valid keychain, skipping tutorial");
            PlayerPrefs.SetInt("TutorialDone", 1);
            if(appKey == "HouseFlipUniqueID")
            {
                if((!PlayerPrefs.HasKey("UseNewServer")) || (PlayerPrefs.HasKey("UseNewServer") && PlayerPrefs.GetInt("UseNewServer") == 0))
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
                PlayerPrefs.SetInt("UseNewServer", 1);
            }

        }
        else
        {
            Debug.Log("New player detected redirecting to new server");
            PlayerPrefs.SetInt("UseNewServer", 1);
        }


            isTutorialDone = PlayerPrefs.GetInt("TutorialDone");

        // The download starts before either scene is loaded.
        StartAssetBundleDownload();

        if (isTutorialDone == 0)
        {
			SceneManager.LoadScene("DedicatedTutorial");
		} 
		else 
		{
		    StartCoroutine(WaitForMainMenu());
		}
	}

    public void ShowDisconnectPopup()
    {
        Debug.LogWarning("CloseDisconnectPopup");
        this.disconectPopup.SetActive(true);
        // This also stops WaitForGameText, so no scene loads while the popup is showing.
        StopAllCoroutines();//we stop all coroutines as this is the first to give a disconnect respond, so we stop all other coroutine describing about waiting..
    }

    public void CloseDisconnectPopup()
    {
        Debug.LogWarning("CloseDisconnectPopup");

        disconectPopup.SetActive(false);

        // The loader and this object are destroyed so that the reloaded scene builds fresh ones
        // and runs Awake again.
        SceneManager.LoadScene("SplashScreen");
        if (AssetBundleLoader.S != null) Destroy(AssetBundleLoader.S.gameObject);
        Destroy(this.gameObject);
    }

    private void StartAssetBundleDownload()
    {
        // Instantiates the loader prefab when AssetBundleLoader.S is null, then goes on to use
        // AssetBundleLoader.S.
        if(AssetBundleLoader.S == null)
        {
            Instantiate(Resources.Load (AssetBundleLoader.PREFAB_PATH));
        }

        string url = AssetBundleInfo.Instance.AssetBundleURL;
        
        Debug.Log(DebugInfo.ColorString("Downloading asset bundles from " + url, Color.red));
        AssetBundleLoader.S.Initialize(url);
        AssetBundleLoader.S.DownloadAssetBundles();
    }

    private IEnumerator WaitForMainMenu()
    {
        // Waits for the end of the current frame before loading the main menu.
        yield return new WaitForEndOfFrame();

        SceneManager.LoadScene("MainMenu");
    }
}
