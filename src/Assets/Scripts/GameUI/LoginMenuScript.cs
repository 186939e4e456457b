/*
 * Drives the loading screen. Start picks an iPad or phone splash image and a random loading tip,
 * Update swaps the tip every 7 seconds, and DownloadProgress fills the progress bar. Update polls
 * the manager singletons each frame until setup, profile, market index, friends and worker prices
 * are all ready. It then runs the start sequence once and sets starting, which freezes the tip and
 * the progress bar. The remaining public methods are standalone actions for offers, server time, a
 * purchase, and Facebook posts, permissions and tokens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Facebook.Unity;
public class LoginMenuScript : MonoBehaviour
{
    private HFTextUIHelper statusLabel;
    private HFTextUIHelper loadingText;
    private HFTextUIHelper percentageText;
    public Sprite splashScreenPhone;
    public Sprite splashScreenPad;
    
    private string ProgressBarPath = "ProgressBar/Fill"; // yikes hardcoded
    private string ProgressBarText = "ProgressBar/Percent"; // yikes hardcoded
    private string statusLabelPath = "StatusLabel"; // yikes hardcoded

    private TwoWayFunction FacebookButtonFunction;
    private TwoWayFunction GameCenterButtonFunction;
    private Image progressBar;
    private bool starting = false;

    private float loadingTextTime = 7.0f;
    private float loadingTextTimer = 0;
    private List<string> loadMessages = new List<string>();
    private int currentTextIndex = 0;

    private void Start()
    {
        // Any device model containing "iPad" gets the tablet splash; every other device gets the
        // phone splash.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            transform.Find("Background").GetComponent<Image>().sprite = splashScreenPad;
        }
        else
        {
            transform.Find("Background").GetComponent<Image>().sprite = splashScreenPhone;
        }

        // Keeps the app running while unfocused during loading; Update turns this off once the
        // game starts.
        Application.runInBackground = true;
        statusLabel = transform.Find(statusLabelPath).GetComponent<HFTextUIHelper>();
        loadingText = transform.Find("Loading/Text").GetComponent<HFTextUIHelper>();
        progressBar = transform.Find(ProgressBarPath).GetComponent<Image>();
        percentageText = transform.Find(ProgressBarText).GetComponent<HFTextUIHelper>();
        loadMessages = new List<string>(GameTextManager._instance.LoadingTips);
        // With integer arguments, Random.Range excludes the maximum, so the index runs from 0 to
        // Count-1. With no tips it returns 0, and the guard below leaves the text unchanged.
        currentTextIndex = UnityEngine.Random.Range(0, loadMessages.Count);
        if (loadMessages.Count > currentTextIndex) loadingText.text = loadMessages[currentTextIndex];

        percentageText.text = "0%";
    }

    private void Update()
    {
        // attempt to synchronize the loading process
        if (progressBar != null && starting == false)
        {
            // The timer runs only until starting is set. Once it passes 7 seconds the tip is
            // redrawn at random, so the same tip can repeat, and the timer resets to 0.
            loadingTextTimer += Time.deltaTime;

            if(loadingTextTimer > loadingTextTime && loadMessages.Count > 0)
            {
                currentTextIndex = UnityEngine.Random.Range(0, loadMessages.Count);
                loadingText.text = loadMessages[currentTextIndex];
                loadingTextTimer = 0;
            }

            // All five readiness flags must be true in the same frame. The level and missions are
            // then set up before the UI is shown and Starting is set.
            if (ManagerScript.S.setupComplete && ManagerUIScript.S.IsProfileLoaded && ManagerUIScript.S.IsMarketIndexLoaded && ManagerUIScript.S.IsFriendsLoaded && ManagerScript.S.workerPriceComplete)
            {
                ManagerScript.S.SetLevel();
                ManagerScript.S.MissionManagerSetup();
                
                ManagerUIScript.S.HideUI(false);
                ManagerUIScript.S.HideInGameLoadingScreen(true, false);
                                
                GameStartButtonPressed();
                ManagerScript.S.Starting = true;
                if (InGameTutorialMainManager.S != null) InGameTutorialMainManager.S.CheckProgress();

                // Ads are initialized only if the manager reports it has not been initialized yet.
                if (!AdvertisementManager.S.IsInit) AdvertisementManager.S.Init();

                Application.runInBackground = false;
                // Setting starting stops both this block and DownloadProgress from running again.
                starting = true;
            }
        }
    }

    public void DownloadProgress(float progress)
    {
        if (progressBar != null && starting == false)
        {
            progressBar.fillAmount = progress;
            // The percentage comes from the bar's fill, which Image clamps to 0–1: a progress of
            // 0.456 shows 46%, and anything above 1 shows 100%.
            percentageText.text = Mathf.RoundToInt(progressBar.fillAmount * 100) + "%";
        }
    }

    public void AddDebugMessage(string msg)
    {
    }

    public void GameStartButtonPressed()
    {
        Debug.Log("Moving to overworld");
    }

    public void AddOfferPressed()
    {
        ManagerScript.S.HouseManagerListHouse(0, 0);
    }

    public void GetServerTimeStamp()
    {
        // On success the timestamp is only logged; on failure the error code is shown in the
        // status label.
        CloudStorageDataManager.GetCurrentServerTime((ulong result) =>
        {
            Debug.Log(result.ToString());
        }, 
        (string errorCode) => {
            statusLabel.text = errorCode.ToString();
        });
    }

    public void purchaseItem()
    {
        // Purchase Item; If the purchase is valid, and success, TransctionManager will call ManagerScript.S.ShopManagerFinishPurchase(purchaseOrder);
        TransactionManager.PurchaseProduct("Blood_Package_Test_1",1);
    }

    public void FBPost()
    {
        var param = new Dictionary<string, string>{
                         {"message", "FBPost"}                      
                };
        // Posts the fixed message to the current user's feed through the Graph API and logs only
        // the result's error.
        FB.API("/me/feed", HttpMethod.POST, delegate (IGraphResult result)
        {
            Debug.Log(result.Error);
        }, param);
    }

    public void GetPermission()
    {
        // Logs each permission granted to the current Facebook access token.
        foreach(string perission in AccessToken.CurrentAccessToken.Permissions)
        {
            Debug.Log(perission);
        }
    }
    
    public void CheckToken()
    {
        bool isExpired = CloudStorageDataManager.IsFacebookTokenExpired();
        if(isExpired)
        {
            Debug.Log("token is expired");
        }
        else
        {
            Debug.Log("token is not expired. current:"+DateTime.Now + " deadline:" + CloudStorageDataManager.TokenExpireTime());
        }
    }

    public void ExtendToken()
    {
        // Logs the refreshed token's expiry next to the time CloudStorageDataManager reports, so
        // the two can be compared.
        FB.Mobile.RefreshCurrentAccessToken(delegate (IAccessTokenRefreshResult result)
        {
            Debug.Log("result:" + result.AccessToken.ExpirationTime);
            Debug.Log("system:" + CloudStorageDataManager.TokenExpireTime());
        });
    }

    private delegate void TwoWayFunction();
    
}
