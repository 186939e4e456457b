/*
 * Routes cloud storage, purchase, reward, offer, analytics and Facebook requests from the game to
 * a backend chosen by the static usingCouldStorageType. Most public methods switch on that value,
 * and in the Server case they hand their arguments and callbacks unchanged to one of the
 * server-call classes: CloudStorageDataManagerServerCallsServer, CloudStorageDataManagerUserData,
 * CloudStorageDataManagerPurchaser, CloudStorageDataManagerOffer, CloudStorageDataManagerReward or
 * CloudStorageDataManagerConsultation. Results come back asynchronously through the delegate types
 * declared here. Facebook and Game Center methods first check the SDK's session state, and when
 * there is no session they usually show a guide panel through ManagerUIScript. Init should run
 * before the Facebook and Game Center methods, because it sets the backend to Server, initializes
 * the Facebook SDK and starts local-user authentication.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;
using Facebook.Unity;

// CloudStorage Mediator Class
public class CloudStorageDataManager
{
    // Identifies what cloud storage service is being used
    public static CloudStorageType usingCouldStorageType = CloudStorageType.Server;

    /// <summary>
    /// Read only through IsLogin_Server, so its value decides what IsLogin returns and whether
    /// HF_GetConsultationData sends anything at all.
    /// </summary>
    public static bool serverLoggedIn;
    /// <summary>
    /// Set to true by GetCloudScriptUrl_PlayFab; no other method in this class assigns it or reads
    /// it.
    /// </summary>
    public static bool isURLSet;

    #region CloudStorageServer Delegates

    // CloudStorageManager Init delegates
    private static Action<bool> initializedAction;
    private static InitDelegate facebookActionDelegate;
    private static HideUnityDelegate facebookHideUnityDelegate;
    private static Action<bool> IOSInitAction;

    // Facebook Link Server delegates
    private static HF_SuccessCallback linkFacebookSuccessCallback;
    private static HF_ErrorCallback linkFacebookErrorCallback;

    // Facebook Login_Server delegates
    private static HF_SuccessCallback loginFacebookSuccessCallback;
    private static HF_ErrorCallback loginFacebookErrorCallback;

    // IOS Device Login_Server delegates
    private static HF_SuccessCallback loginIOSDeviceSuccessCallback;
    private static HF_ErrorCallback loginIOSDeviceErrorCallback;

    // Player Acount Info_Server delegates
    private static HF_SuccessCallback getPlayerAccountInfoSuccessCallback;
    private static HF_ErrorCallback getPlayerAccountInfoErrorCallback;

    // Refresh Token delegates
    private static CloudStorageDataManager.RefreshTokenOnlyErrorCallback refreshTokenErrorCallback;
    private static CloudStorageDataManager.RefreshTokenOnlyErrorCallback refreshTokenSuccessCallback;

    #endregion


    #region CloudStorage Callbacks
    // CloudStorageDataManager Callbacks
    public delegate void CloudStorageChangeUserVirtualCurrencySuccessCallback(CloudStorageCurrencyInformation result);
    /// <summary>
    /// Error delegates that take a CloudStorageRequestResult receive the enum value, while
    /// HF_ErrorCallback receives a string; LoginWithFacebook bridges the two by passing
    /// CloudStorageRequestResult.FacebookNotLoggedIn.ToString() to an HF_ErrorCallback.
    /// </summary>
    public delegate void CloudStorageEmailLoginErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageEmailLoginSuccessCallback();
    public delegate void CloudStorageFacebookLoginErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageFacebookLoginSuccessCallback();
    public delegate void CloudStorageGameCenterLoginErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageGameCenterLoginSuccessCallback();
    public delegate void CloudStorageGetAccountInfoSuccessCallback(CloudStorageUserAccountInfo result);
    public delegate void CloudStorageGetCatalogItemsSuccessCallback(Dictionary<string, string> catalogItems);
    public delegate void CloudStorageGetCombinedUserDataInfoSuccessCallback(CloudStorageCombinedUserData result);
    public delegate void CloudStorageGetLeaderboardErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageGetLeaderboardSuccessCallback(List<LeaderboardEntry> leaderboard);
    /// <summary>
    /// The server time arrives as an unsigned 64-bit number; this class only passes it through and
    /// never converts it to a DateTime.
    /// </summary>
    public delegate void CloudStorageGetServerCurrentTimeSuccessCallback(ulong result);
    public delegate void CloudStorageGetUserDataSuccessCallback(Dictionary<string, CloudStorageUserData> result);
    public delegate void CloudStorageGetUserTitleWildDataSuccessCallback(Dictionary<string, string> KVPs);
    public delegate void CloudStorageGetUserVirtualCurrencySuccessCallback(List<CloudStorageCurrencyInformation> result);
    public delegate void CloudStorageIOSDeviceLoginSuccessCallback();
    public delegate void CloudStorageLinkGameCenterErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageLinkGameCenterSuccessCallback();
    public delegate void CloudStoragePurchaseErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageReceiptValidationIOSSuccessCallback(int balance);
    public delegate void CloudStorageRegisterForiOSPushNotificationErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageRegisterForiOSPushNotificationSuccessCallback();
    public delegate void CloudStorageRestoreIOSPurchasesErrorCallback(CloudStorageRequestResult coudStorageResultCode);
    public delegate void CloudStorageRestoreIOSPurchasesSuccessCallback();
    public delegate void CloudStorageUnlinkFacebookErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageUnlinkFacebookSuccessCallback();
    public delegate void CloudStorageUnlinkGameCenterErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageUnlinkGameCenterSuccessCallback();
    public delegate void CloudStorageUpdateUserStatisticsErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    public delegate void CloudStorageUpdateUserStatisticsSuccessCallback();
    public delegate void GetFriendsSuccessCallback(List<string> friendIds);
    public delegate void GetFriendsListSuccessCallback(List<FriendData> result);
    public delegate void LoginFacebookOnlySuccessCallback(IEnumerable<string> permissions);
    public delegate void LoginFacebookOnlyErrorCallback(CloudStorageRequestResult cloudStorageResultCode);
    /// <summary>
    /// HF_ErrorCallback is the error shape shared by nearly every HF_ and server-backed method
    /// here, so one handler can serve many kinds of request.
    /// </summary>
    public delegate void HF_ErrorCallback(string errorMessage);
    public delegate void HF_SuccessCallback();
    public delegate void HF_SuccessCallbackJSON(JSON json);
    public delegate void RefreshTokenOnlyErrorCallback();
    /// <summary>
    /// The refresh result passed here is what PostMessageToFacebook and PostPNGToFacebook inspect
    /// to find out whether publish_actions is already granted.
    /// </summary>
    public delegate void RefreshTokenSuccessCallback(IAccessTokenRefreshResult result);
    public delegate void HF_SuccessCallbackIsSuccess(string isSuccess);
    public delegate void HF_GrantMissionRewardSuccessCallback(int[] currencies);
    /// <summary>
    /// Both values are passed back from the purchaser call, so the caller can update the worker
    /// count and the heart balance from a single response.
    /// </summary>
    public delegate void HF_PurchaseWorkerSuccessCallback(int newWorkerNumber, int heartsBalance);
    /// <summary>
    /// Both arguments are strings, not parsed values, so any conversion to bool or number is left
    /// to the caller.
    /// </summary>
    public delegate void HF_AcceptOfferSuccessCallback(string isSuccess, string capitalRestored);
    public delegate void HF_CollectCurrencySuccessCallback(int change);
    public delegate void HF_GetConsultationDataSuccessCallback(Dictionary<string, JSON> dictionary);

    #endregion

    ////////////////////////////////////////////////////////////////////////////////////////
    // CloudStorageDataManager //
    ////////////////////////////////////////////////////////////////////////////////////////
    #region CloudStorageDataManager
    // Get Player's Client_Server UDID
    public static string GetPlayerUDID()
    {
        // The value comes from Unity's SystemInfo on every call and is not cached, so repeated
        // calls on one device return the same identifier.
        return (SystemInfo.deviceUniqueIdentifier);
    }

    // CloudStorageDataManager IsLogin_Server
    static private bool IsLogin_Server()
    {
        // Kept private so that callers go through IsLogin, which also takes the selected backend
        // into account.
        return serverLoggedIn;
    }

    // CloudStorageDataManager GetAccountInfomation
    public static void GetAccountInfomation(bool checkUDID, CloudStorageDataManager.CloudStorageGetAccountInfoSuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, string id = "")
    {
        // checkUDID is forwarded unchanged to the server call; when the type is None or an unknown
        // value, no request is made and neither callback runs.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.GetPlayerAccountInfo_Server(checkUDID, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // CloudStorageDataManager LinkGameCenter
    public static void LinkGameCenter(CloudStorageDataManager.CloudStorageLinkGameCenterSuccessCallback successCallback, CloudStorageDataManager.CloudStorageLinkGameCenterErrorCallback errorCallback)
    {
        // Game Center authentication is asynchronous, so when the local user is not yet
        // authenticated, the result is handled inside the Authenticate callback rather than after
        // this call returns.
        if (Social.localUser.authenticated == false)
        {
            Social.localUser.Authenticate((success) =>
            {
                if (success == true)
                {
                    switch (usingCouldStorageType)
                    {
                        case CloudStorageType.None:
                            break;
                        case CloudStorageType.Server:
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // On failed authentication errorCallback fires first, with
                    // GameCenterNotLoggedIn, and only then is the error panel opened with the
                    // loginGameCenter additional action attached.
                    errorCallback(CloudStorageRequestResult.GameCenterNotLoggedIn);
                    ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("ui_guide_error_gamecenter_text"
                                                             , GameTextManager.GameTextType.game, "Game Center is not logged in")
                                                             , ManagerUIScript.GuidePanelAdditionalAction.loginGameCenter);
                }
            });
        }
        else
        {
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;

                case CloudStorageType.Server:
                    break;

                default:
                    break;
            }
        }
    }

    // CloudStorageDataManager UnlinkGameCenter
    public static void UnlinkGameCenter(CloudStorageDataManager.CloudStorageUnlinkGameCenterSuccessCallback successCallback, CloudStorageDataManager.CloudStorageUnlinkGameCenterErrorCallback errorCallback)
    {
    }

    // CloudStorageDataManager LoginWithEmailAddress
    public static void LoginWithEmailAddress(string EmailAddress, string password, CloudStorageDataManager.CloudStorageEmailLoginSuccessCallback successCallback
                                                , CloudStorageDataManager.CloudStorageEmailLoginErrorCallback errorCallback)
    {
    }

    // CloudStorageDataManager LoginWithGameCenter
    public static void LoginWithGameCenter(CloudStorageDataManager.CloudStorageGameCenterLoginSuccessCallback successCallback
                                        , CloudStorageDataManager.CloudStorageGameCenterLoginErrorCallback errorCallback)
    {
        // This method acts only when Social.localUser already reports an authenticated user;
        // otherwise it takes the failure branch below.
        if (Social.localUser.authenticated == true)
        {
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;
                case CloudStorageType.Server:
                    break;

                default:
                    break;
            }
        }
        else
        {
            // The caller hears about the failure at once, before authentication is even attempted,
            // and the Authenticate call below has an empty handler, so its outcome is never
            // reported through this method's callbacks.
            errorCallback(CloudStorageRequestResult.GameCenterNotLoggedIn);
            Social.localUser.Authenticate((success) =>
            {

            });
            // Returning here ends the call right after authentication has been started, without
            // waiting for it to finish.
            return;
        }
    }

    // CloudStorageDataManager UnlinkFacebook
    public static void UnlinkFacebook(CloudStorageDataManager.CloudStorageUnlinkFacebookSuccessCallback successCallback, CloudStorageDataManager.CloudStorageUnlinkFacebookErrorCallback errorCallback)
    {
        // With the Server type the request goes straight to HFServerClient.Instance.ServerCalls,
        // not through CloudStorageDataManagerServerCallsServer as the other methods do.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                HFServerClient.Instance.ServerCalls.UnlinkFacebookAccount(null, null);
                break;

            default:
                break;
        }
    }

    // CloudStorageDataManager LinkFacebook
    public static void LinkFacebook(List<string> permissions, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // Linking needs an existing Facebook session, because the server call is given
        // AccessToken.CurrentAccessToken taken at the moment of the call.
        if (FB.IsLoggedIn == true)
        {
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;

                case CloudStorageType.Server:
                    // The token is read here rather than passed in, so it has to be current when
                    // this runs; refreshing it first through RefreshToken is the caller's job.
                    CloudStorageDataManagerServerCallsServer.LinkFacebook_Server(AccessToken.CurrentAccessToken, successCallback, errorCallback);
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Without a session only the Facebook guide panel is shown, and neither
            // successCallback nor errorCallback is invoked on this path.
            ManagerUIScript.S.ShowGuidePurchasePanel("Facebook", String.Empty, ManagerUIScript.GuidePanelAdditionalAction.none);
        }
    }

    // CloudStorageDataManager LoginWithFacebook
    public static void LoginWithFacebook(CloudStorageDataManager.CloudStorageFacebookLoginSuccessCallback successCallback
                                        , CloudStorageDataManager.HF_ErrorCallback errorCallback, Boolean inGameLogin = false)
    {
        // Server login is tried only when the SDK already has a session; getting that session is
        // the job of LoginFacebookOnly.
        if (FB.IsLoggedIn == true)
        {
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;

                case CloudStorageType.Server:
                    CloudStorageDataManagerServerCallsServer.LoginWithFacebook_Server(AccessToken.CurrentAccessToken, successCallback, errorCallback);
                    break;

                default:
                    break;
            }
        }
        else
        {
            // The panel is shown only during startup (ManagerScript.S.Starting) or when the caller
            // sets inGameLogin; at other times the failure is reported to the caller silently.
            if (ManagerScript.S.Starting || inGameLogin)
            {
                ManagerUIScript.S.ShowGuidePurchasePanel("Facebook", String.Empty, ManagerUIScript.GuidePanelAdditionalAction.none);
            }
            // errorCallback runs on every not-logged-in path, whether or not the panel was shown,
            // and it receives the enum name as text rather than the enum value.
            errorCallback(CloudStorageRequestResult.FacebookNotLoggedIn.ToString());
        }
    }

    // CloudStorageDataManager LoginWithIOSDevice
    public static void LoginWithIOSDevice(CloudStorageDataManager.CloudStorageIOSDeviceLoginSuccessCallback successCallback
                                        , CloudStorageDataManager.HF_ErrorCallback errorCallback, Boolean expiredToken = false)
    {
        // expiredToken defaults to false and is forwarded as given, so the server-call class
        // decides what an expired token means for the device login.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.IOSDeviceLogin_Server(successCallback, errorCallback, expiredToken);
                break;

            default:
                break;
        }
    }

    // CloudStorageDataManager RegisterForIOSPushNotification
    public static void RegisterForIOSPushNotification(string token, CloudStorageDataManager.CloudStorageRegisterForiOSPushNotificationSuccessCallback successCallback
                                                        , CloudStorageDataManager.CloudStorageRegisterForiOSPushNotificationErrorCallback errorCallback)
    {
    }

    // CloudStorageDataManager IsLogin
    public static bool IsLogin()
    {
        // result starts false, so a None or unknown backend always reports that the user is not
        // logged in.
        bool result = false;

        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                result = IsLogin_Server();
                break;

            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Call once at startup: it fixes the backend, brings up the Facebook SDK and starts Game
    /// Center authentication, and the other methods here depend on all three.
    /// </summary>
    public static void Init()
    {
        UnityEngine.Debug.Log("CloudStorageDataManager set to use Section Server");
        // Whatever value usingCouldStorageType had before, Init resets it to Server, so every
        // later switch takes the Server branch.
        usingCouldStorageType = CloudStorageType.Server;
        // FB.Init must not be repeated once the SDK is up, so the already-initialized case skips
        // straight to ActivateApp.
        if (FB.IsInitialized == false)
        {
            FB.Init(() =>
            {
                // FB.IsInitialized is checked again inside the callback because the init callback
                // can run even when initialization did not succeed; ActivateApp is only called on
                // success.
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                    UnityEngine.Debug.Log("FB Initialized");
                }
                else
                {
                    UnityEngine.Debug.LogWarning("FB failed to initialize");
                }
            },
            (isGameShown) =>
            {
                UnityEngine.Debug.Log("hided");
            }
            );
        }
        else
        {
            UnityEngine.Debug.Log("FB is already initialized");
            // ActivateApp is called on this branch too, so every Init call reports an app
            // activation even when the SDK was already running.
            FB.ActivateApp();
        }
        // Authentication is started with an empty handler; later code learns the outcome only by
        // reading Social.localUser.authenticated, as LinkGameCenter and LoginWithGameCenter do.
        Social.localUser.Authenticate((success) =>
        {

        });
    }

    // get user data for the given keys
    public static void GetUserData(List<string> keys,
      CloudStorageGetUserDataSuccessCallback successCallback,
      HF_ErrorCallback errorCallback,
        string playFabId = null)
    {
        // playFabId defaults to null and is forwarded as is, so the choice between the current
        // player and another account is made by the server-call class.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.GetUserData_Server(keys, successCallback, errorCallback, playFabId);
                break;

            default:
                break;
        }
    }

    // get combined user data in one call
    public static void GetCombinedUserDataInfo(CloudStorageDataManager.CloudStorageGetCombinedUserDataInfoSuccessCallback successCallback
                                             , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // Fetches several pieces of user data in one request, as a single
        // CloudStorageCombinedUserData result rather than a separate call for each key.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.GetCombinedPlayerUserInfo_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Receipt validation goes through the server call, and on success the callback receives an int
    /// balance rather than a receipt object.
    /// </summary>
    public static void RecieptValidation(string receiptData, string currencyCode, int price, string productId, CloudStorageDataManager.CloudStorageReceiptValidationIOSSuccessCallback successCallback
                                                                                            , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.RecieptValidation_Server(receiptData, productId, successCallback, errorCallback);
                break;
            default:
                break;
        }
    }

    // add currency to the user
    public static void AddUserVirtualCurrency(string currencyName, Int32 amount, CloudStorageDataManager.CloudStorageChangeUserVirtualCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // The direction is chosen by the operation string and not by the sign of amount:
        // AddUserVirtualCurrency("X", 5) sends amount 5 with "add".
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;
            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.ChangeUserVirtualCurrency_Server(currencyName, amount, "add", successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // subtract currency from the user
    public static void SubtractUserVirtualCurrency(string currencyName, Int32 amount, CloudStorageDataManager.CloudStorageChangeUserVirtualCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // Uses the same server call as AddUserVirtualCurrency with "sub" instead:
        // SubtractUserVirtualCurrency("X", 5) still sends a positive 5, so passing a negative
        // amount would flip the meaning.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.ChangeUserVirtualCurrency_Server(currencyName, amount, "sub", successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // get Captial/Heart of users
    public static void GetUserVirtualCurrency(List<string> currencyNameList, CloudStorageDataManager.CloudStorageGetUserVirtualCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // currencyNameList is forwarded unchanged, and the callback receives one
        // CloudStorageCurrencyInformation per entry the server returns.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.GetUserVirtualCurrency_Server(currencyNameList, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The friends list is tied to the Facebook session, so this checks FB.IsLoggedIn before
    /// contacting the server.
    /// </summary>
    public static void GetFriendsList(bool includeFacebook, bool includeSteam, CloudStorageDataManager.GetFriendsListSuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // With no Facebook session errorCallback receives the literal text "Not logged in!",
        // whatever backend is selected.
        if (FB.IsLoggedIn == true)
        {
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;

                case CloudStorageType.Server:
                    CloudStorageDataManagerServerCallsServer.GetFriendsList_Server(successCallback, errorCallback);
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Not logged in
            errorCallback("Not logged in!");
        }
    }

    #region HouseFlip
    /// <summary>
    /// Nothing is fetched here; the method only sets isURLSet to true.
    /// </summary>
    public static void GetCloudScriptUrl_PlayFab()
    {
        isURLSet = true;
    }

    // Skill tree
    public static void HF_UpdateUserSkillTree(string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // The whole skill tree is written as one JSON string under the single key "SkillTree"
        // through UpdateUserData, so each call replaces the stored value rather than merging into
        // it.
        UpdateUserData(new Dictionary<string, string>() { { "SkillTree", JSONString } }, () =>
        {
            Debug.Log("Success Skill tree update");
            successCallback();
        }, (error) =>
        {
            Debug.LogError("Failed to update skill tree");
            // On failure the Disconnect panel is shown first and then the caller's errorCallback
            // runs; each HF_UpdateUser* method passes its own second argument to the panel.
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "31", ManagerUIScript.GuidePanelAdditionalAction.none);

            errorCallback(error);
        }, checkUDID);
    }

    // Mission
    public static void HF_UpdateUserMissionProgress(string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // Mission progress is stored under the key "MissionProgress" as one JSON string; the
        // result is reported through Debug logging and, on failure, the Disconnect panel.
        Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
        dataToUpdate.Add("MissionProgress", JSONString);
        UpdateUserData(dataToUpdate, () =>
        {
            Debug.Log("Success Mission progress update");
        }, (error) =>
        {
            Debug.LogError("Failed to update mission progress");
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "32", ManagerUIScript.GuidePanelAdditionalAction.none);
        }, checkUDID);
    }

    // Consult
    public static void HF_UpdateUserConsultation(string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // Consultation data uses the key "Consultation" and follows the same pattern: a one-entry
        // dictionary written through UpdateUserData with checkUDID passed on.
        Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
        dataToUpdate.Add("Consultation", JSONString);
        UpdateUserData(dataToUpdate, () =>
        {
            Debug.Log("Success Consult list update");
        }, (error) =>
        {
            Debug.LogError("Failed to update consultation list");
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "33", ManagerUIScript.GuidePanelAdditionalAction.none);
        }, checkUDID);
    }

    // Escrow
    public static void HF_UpdateUserEscrow(string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // Escrow data is written under "Escrow", one JSON string per call, replacing whatever
        // value the key held before.
        Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
        dataToUpdate.Add("Escrow", JSONString);
        UpdateUserData(dataToUpdate, () =>
        {
            Debug.Log("Success escrow list update");
        }, (error) =>
        {
            Debug.LogError("Failed to update escrow list");
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "34", ManagerUIScript.GuidePanelAdditionalAction.none);
        }, checkUDID);
    }

    // Sold list
    public static void HF_UpdateUserSoldList(string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // The sold list is written under "SoldList" through UpdateUserData, and failures surface
        // through the Disconnect panel.
        Dictionary<string, string> dataToUpdate = new Dictionary<string, string>();
        dataToUpdate.Add("SoldList", JSONString);
        UpdateUserData(dataToUpdate, () =>
        {
            Debug.Log("Success sold list update");
        }, (error) =>
        {
            Debug.LogError("Failed to update sold list");
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "35", ManagerUIScript.GuidePanelAdditionalAction.none);
        }, checkUDID);
    }

    // Save state
    public static void HF_UpdateUserSaveState(int saveSlot, string JSONString, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool checkUDID)
    {
        // The key is "SaveState" followed by the slot number: slot 2 gives "SaveState2" and slot
        // -1 gives "SaveState-1", so each slot is stored separately and overwriting one does not
        // touch the others.
        UpdateUserData(new Dictionary<string, string>() { { "SaveState" + saveSlot, JSONString } }, () =>
        {
            Debug.Log("Success save state slot " + saveSlot + " update");
            // On success the caller's callback runs after the log line, so callers can chain the
            // next save step from here.
            successCallback();
        }, (error) =>
        {
            Debug.LogError("Failed to update save state slot " + saveSlot);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "36", ManagerUIScript.GuidePanelAdditionalAction.none);

            errorCallback(error);
        }, checkUDID);
    }

    /// <summary>
    /// Unlike the HF_UpdateUser* wrappers, this goes through CloudStorageDataManagerUserData's
    /// timestamp call, not through UpdateUserData, and no panel is shown on failure.
    /// </summary>
    public static void HF_UpdateUserProfileServerTimeStamp(string JSONString
    , CloudStorageDataManager.HF_SuccessCallback successCallback
    , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.HF_UpdateUserProfileWithServerTimeStamp_Server(JSONString, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// This is the common write path for the HF_UpdateUser* wrappers; every key in KVPs is sent in
    /// one request, and UDIDCheck defaults to true when the caller leaves it out.
    /// </summary>
    public static void UpdateUserData(Dictionary<string, string> KVPs, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, bool UDIDCheck = true)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.UpdateUserData_Server(KVPs, successCallback, errorCallback, UDIDCheck);
                break;

            default:
                break;
        }
    }

    // Get server current time
    public static void GetCurrentServerTime(CloudStorageGetServerCurrentTimeSuccessCallback successCallback
                                            , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // The server's clock is asked for rather than the device clock; the callback gets the raw
        // ulong value.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.GetCurrentServerTime_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // Check if current udid is the newest
    public static void HF_CheckCurrentUDID(HF_SuccessCallback successCallback
                                           , HF_ErrorCallback errorCallback)
    {
        // Routed to CloudStorageDataManagerUserData; the callbacks are passed through, and the
        // check itself is done by that class.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.HF_CheckCurrentUDID_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // Update current udid
    public static void HF_UpdateCurrentUDID(HF_SuccessCallback successCallback
                                            , HF_ErrorCallback errorCallback)
    {
        // The counterpart of HF_CheckCurrentUDID, sent to the same class, with the success and
        // error callbacks passed on unchanged.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.HF_UpdateCurrentUDID_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reads data shared by the whole title for the given keys; the result is a plain
    /// string-to-string dictionary, and any JSON in the values is left for the caller to parse.
    /// </summary>
    public static void GetTitleWideUserData(List<string> keys, CloudStorageDataManager.CloudStorageGetUserTitleWildDataSuccessCallback successCallback,
    CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerUserData.GetTitleWideUserData_Server(keys, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// All renovation inputs, including both costs and the serialized profile and save state
    /// strings, are sent together in one purchaser request, so the server sees the costs and the
    /// state to store at the same time.
    /// </summary>
    public static void HF_InitiateRenovation(string profile, string saveState, int skillLvl, string skillId
                                            , int capitalCost, int sweatCost, CloudStorageDataManager.HF_SuccessCallback successCallback
                                            , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_InitiateRenovation_Server(profile, saveState, skillLvl, skillId
                                                                              , capitalCost, sweatCost, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only the price is sent; success is reported by a parameterless callback, so the caller gets
    /// no new balance back from this call.
    /// </summary>
    public static void HF_BuyInstantOffer(int price, CloudStorageDataManager.HF_SuccessCallback successCallback
        , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_BuyInstantOffer_Server(price, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Like HF_InitiateRenovation but with a single heartCost in place of the capital and sweat
    /// costs.
    /// </summary>
    public static void HF_RushRenovation(string profile, string saveState, int skillLvl, string skillId
                                            , int heartCost, CloudStorageDataManager.HF_SuccessCallback successCallback
                                            , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_RushRenovation_Server(profile, saveState, skillLvl, skillId
                , heartCost, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // ad rush for renovate house
    public static void HF_AdRushRenovation(int index, int id
                                    , HF_SuccessCallbackIsSuccess successCallback
                                    , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // The success callback receives the server's response as a string named isSuccess, not as
        // a bool, so the caller has to interpret it.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_AdRushRenovation_Server(index, id, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // buy new worker
    public static void HF_BuyWorker(HF_PurchaseWorkerSuccessCallback successCallback
                                    , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // No arguments are sent; the server picks the new worker, and the callback gets both the
        // new worker number and the heart balance.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_BuyWorker_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // buy house
    public static void HF_BuyHouse(string cost
        , string profile
        , string saveState
        , CloudStorageDataManager.HF_SuccessCallback successCallback
        , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        // cost is passed as a string together with the profile and save state strings, all
        // forwarded to the purchaser call without conversion.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_BuyHouse_Server(cost, profile, saveState
                                    , successCallback, errorCallback);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// The three soft-currency purchase methods differ only in the tier string sent to
    /// HF_PurchaseSoftCurrency_Server: "tenth" here, "half" and "full" in the next two.
    /// </summary>
    public static void HF_PurchaseTenthSoftCurrency(CloudStorageGetUserVirtualCurrencySuccessCallback successCallback
                                               , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_PurchaseSoftCurrency_Server("tenth", successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sends the "half" tier to the same purchaser call; the callback receives the currency list
    /// the server returns.
    /// </summary>
    public static void HF_PurchaseHalfSoftCurrency(CloudStorageGetUserVirtualCurrencySuccessCallback successCallback
                                               , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_PurchaseSoftCurrency_Server("half", successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sends the "full" tier; otherwise identical to the other two soft-currency purchase methods.
    /// </summary>
    public static void HF_PurchaseFullSoftCurrency(CloudStorageGetUserVirtualCurrencySuccessCallback successCallback
                                               , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_PurchaseSoftCurrency_Server("full", successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sent to HF_BuyStartHouseRush on the purchaser class, with index and cost as given.
    /// </summary>
    public static void HF_PurchasePlayHouseRush(int index, int cost
                                               , CloudStorageDataManager.HF_SuccessCallback successCallback
                                               , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerPurchaser.HF_BuyStartHouseRush(index, cost, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Offer details travel as strings, apart from targetReached and numStars, and are all
    /// forwarded to CloudStorageDataManagerOffer in the order shown.
    /// </summary>
    public static void HF_AcceptOffer(string neighborhoodId
                                       , string houseId
                                       , string level
                                       , string offerStartTime
                                       , string offerValue
                                       , bool targetReached
                                       , int numStars
                                       , CloudStorageDataManager.HF_AcceptOfferSuccessCallback successCallback
                                       , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerOffer.HF_AcceptOffer_Server(neighborhoodId, houseId
                                                          , level, offerStartTime, offerValue
                                                          , targetReached, numStars, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Sent to CloudStorageDataManagerOffer.HF_RejectOffer_Server with offerStartTime and
    /// offerValue and the two callbacks.
    /// </summary>
    public static void HF_RejectOffer(string neighborhoodId
                                       , string houseId
                                       , string offerStartTime
                                       , string offerValue
                                       , HF_SuccessCallbackIsSuccess successCallback
                                       , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerOffer.HF_RejectOffer_Server(offerStartTime, offerValue, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The success callback receives an int change, the same delegate shape that HF_CollectCurrency
    /// uses.
    /// </summary>
    public static void HF_GrantAchievementReward(string id
                                             , HF_CollectCurrencySuccessCallback successCallback
                                             , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_GrantAchievementReward_Server(id, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// addLevels defaults to 0 and is forwarded unchanged; the callback receives an int array of
    /// currencies from the reward call.
    /// </summary>
    public static void HF_GrantMissionReward(string id
                                             , HF_GrantMissionRewardSuccessCallback successCallback
                                             , CloudStorageDataManager.HF_ErrorCallback errorCallback
                                             , int addLevels = 0)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_GrantMissionReward_Server(id, successCallback, errorCallback, addLevels);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same int-array success callback as HF_GrantMissionReward but a separate server
    /// call, and it has no addLevels parameter.
    /// </summary>
    public static void HF_GrantDailyMissionReward(string id
                                             , HF_GrantMissionRewardSuccessCallback successCallback
                                             , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_GrantDailyMissionReward_Server(id, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The caller's list of Vector4 seeds is sent as given; the callback receives the resulting
    /// currency list.
    /// </summary>
    public static void HF_CollectRandomDrop(List<Vector4> visitedSeeds
                                           , CloudStorageDataManager.CloudStorageGetUserVirtualCurrencySuccessCallback successCallback
                                           , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_CollectRandomDrop_Server(visitedSeeds, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// No input is sent; the server returns an int change through the callback.
    /// </summary>
    public static void HF_CollectCurrency(CloudStorageDataManager.HF_CollectCurrencySuccessCallback successCallback
                                          , CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_CollectCurrency_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The gift data comes back as a parsed JSON object and not as a typed result, so reading its
    /// fields is left to the callback.
    /// </summary>
    public static void HF_GetHeartGifts(HF_SuccessCallbackJSON successCallback
                                    , HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_GetHeartGifts_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Collects a heart gift through the reward class; success carries no payload.
    /// </summary>
    public static void HF_CollectHeartGift(HF_SuccessCallback successCallback
                                         , HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_CollectHeartGift_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// A separate reward call from HF_CollectHeartGift, with the same parameterless success shape.
    /// </summary>
    public static void HF_CollectFinalHeartsGift(HF_SuccessCallback successCallback
                                         , HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_CollectFinalHeartsGift_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Routed to CloudStorageDataManagerReward with no parameters beyond the two callbacks.
    /// </summary>
    public static void HF_UnlockedCityReward(HF_SuccessCallback successCallback
                                           , HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_UnlockedCityReward_Server(successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Both house-rush values are strings, forwarded to HF_houseRushMiniGameComplete_Server in the
    /// same order.
    /// </summary>
    public static void HF_FinishHouseRushReward(string houseRushStatus, string playCount
                                         , HF_SuccessCallback successCallback
                                         , HF_ErrorCallback errorCallback)
    {
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerReward.HF_houseRushMiniGameComplete_Server(houseRushStatus, playCount, successCallback, errorCallback);
                break;

            default:
                break;
        }
    }

    // Consultation
    public static void HF_GetConsultationData(List<string> friendIDs, string data
                                             , HF_GetConsultationDataSuccessCallback successCallback
                                             , HF_ErrorCallback errorCallback)
    {
        // The request is made only when IsLogin reports a server login; otherwise the method
        // returns without calling either callback.
        if (IsLogin())
        {
            // This switch has no default branch, so any type other than Server does nothing, the
            // same as None.
            switch (usingCouldStorageType)
            {
                case CloudStorageType.None:
                    break;

                case CloudStorageType.Server:
                    CloudStorageDataManagerConsultation.GetConsultationData_Server(friendIDs, data, successCallback, errorCallback);
                    break;
            }
        }

    }

    // Analytics Event
    public static void HF_SendAnalyticsEvent(string endPoint, Dictionary<string, string> body)
    {
        // No callbacks are taken, so the analytics call cannot report success or failure back to
        // the caller.
        switch (usingCouldStorageType)
        {
            case CloudStorageType.None:
                break;

            case CloudStorageType.Server:
                CloudStorageDataManagerServerCallsServer.SendAnalyticsEvent_Server(endPoint, body);
                break;

            default:
                break;
        }
    }

    #endregion HouseFlip
    // login with facebook without playfab
    public static void LoginFacebookOnly(List<string> permissions, bool isReadPermission, LoginFacebookOnlySuccessCallback successCallback
                                    , LoginFacebookOnlyErrorCallback errorCallback)
    {
        // Read and publish permissions are requested through different SDK calls, picked by
        // isReadPermission; PostMessageToFacebook and PostPNGToFacebook use the publish path.
        if (isReadPermission)
        {
            FB.LogInWithReadPermissions(permissions, (result) =>
            {
                // Success is judged from FB.IsLoggedIn after the dialog closes rather than from
                // the result object, and the callback is given the permissions actually granted on
                // the new token.
                if (FB.IsLoggedIn)
                {
                    Debug.Log("facebook is logged in");
                    successCallback(result.AccessToken.Permissions);
                }
                else
                {
                    // On the read path errorCallback runs first, then the error panel, and then
                    // ManagerScript.S.Starting is set to true, which makes LoginWithFacebook show
                    // its guide panel on the next not-logged-in failure.
                    errorCallback(CloudStorageRequestResult.FacebookNotLoggedIn);
                    ManagerUIScript.S.ShowGuidePurchasePanel("Error", "Facebook login Failed!", ManagerUIScript.GuidePanelAdditionalAction.none);
                    ManagerScript.S.Starting = true;
                }
            });
        }
        else
        {
            FB.LogInWithPublishPermissions(permissions, result =>
            {
                if (FB.IsLoggedIn)
                {
                    Debug.Log("facebook is logged in");
                    successCallback(result.AccessToken.Permissions);
                }
                else
                {
                    // On the publish path the failure is reported through the panel text: the
                    // localized prefix with result.Error appended.
                    ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("facebookLoginFailed", GameTextManager.GameTextType.game, "Facebook login Failed:") + result.Error, ManagerUIScript.GuidePanelAdditionalAction.none);
                }
            });
        }
    }

    /* this function is for checking if access token is expired
     because of the delay of login server.
     we must check token manually before allowing facebook login*/
    public static bool IsFacebookTokenExpired()
    {
        // A missing token counts as expired, so a caller that has never logged in gets true and
        // does not need a separate null check.
        if (AccessToken.CurrentAccessToken == null)
        {
            return true;
        }
        // The comparison uses local time (DateTime.Now) against the token's ExpirationTime.
        DateTime loginTokenExpiredTime = AccessToken.CurrentAccessToken.ExpirationTime;
        DateTime currTime = DateTime.Now;
        // The check is strict: a token expiring at 10:00 checked at 10:01 is expired, but checked
        // at exactly 10:00 it is not.
        return currTime > loginTokenExpiredTime ? true : false;
    }

    public static DateTime TokenExpireTime()
    {
        // Precondition: CurrentAccessToken must exist, because this reads ExpirationTime without a
        // null check; calling IsFacebookTokenExpired first covers that case.
        return AccessToken.CurrentAccessToken.ExpirationTime;
    }

    /*sometimes we need user to refresh token in order to do specific task
     */
    public static void RefreshToken(CloudStorageDataManager.RefreshTokenSuccessCallback successCallback = null
                                  , CloudStorageDataManager.RefreshTokenOnlyErrorCallback errorCallback = null)
    {
        // Both callbacks are optional and checked for null before use; without a Facebook session
        // the error callback runs at once and no refresh is attempted.
        if (FB.IsLoggedIn)
        {
            FB.Mobile.RefreshCurrentAccessToken(result =>
            {

                // Success needs three things together: a non-null result, no cancellation, and a
                // non-null AccessToken; each missing condition ends in errorCallback instead.
                if (result != null && !result.Cancelled)
                {
                    if (result.AccessToken != null)
                    {
                        // The granted permissions and the new expiry are only logged here; callers
                        // read them again from the result they are given.
                        foreach (var s in result.AccessToken.Permissions)
                        {
                            Debug.Log("permission:" + s);
                        }
                        Debug.Log("Token expire time:" + result.AccessToken.ExpirationTime);
                        if (successCallback != null)
                        {
                            successCallback(result);
                        }
                    }
                    else
                    {
                        Debug.Log("no token");
                        if (errorCallback != null)
                        {
                            errorCallback();
                        }
                    }
                }
                else
                {
                    Debug.Log("token refresh failed");
                    if (errorCallback != null)
                    {
                        errorCallback();
                    }
                }
            });
        }
        else
        {
            Debug.Log("Token refresh failed");
            if (errorCallback != null)
            {
                errorCallback();
            }
        }

    }

    public static void PostMessageToFacebook(string message)
    {
        if (FB.IsLoggedIn == true)
        {
            // The token is refreshed first so that the permission check below uses the permissions
            // currently granted rather than a cached token.
            RefreshToken((result) =>
            {
                // first check if user has publish_actions permission
                bool hasPermission = false;
                // The scan stops at the first "publish_actions" entry; the result only decides
                // whether extra publish permission must be asked for before posting.
                foreach (var s in result.AccessToken.Permissions)
                {
                    if (s == "publish_actions")
                    {
                        hasPermission = true;
                        break;
                    }
                }

                if (hasPermission)
                {
                    // post to user's feed directly if they do have permission
                    Dictionary<string, string> feedParams = new Dictionary<string, string>
                    {
                        { "message", message }
                    };
                    // With the permission already present the message goes straight to the user's
                    // feed as a single "message" parameter.
                    FB.API("/me/feed", HttpMethod.POST, feedResult =>
                    {
                        Debug.Log(result.Error);
                    }, feedParams);
                }
                else
                {
                    // get user's pubish permission first
                    List<string> permissions = new List<string>();
                    permissions.Add("publish_actions");
                    // Without the permission, publish permission is requested through
                    // LoginFacebookOnly with isReadPermission false, and the same feed post is
                    // sent only once that login succeeds.
                    LoginFacebookOnly(permissions, false, loginResult =>
                    {
                        Dictionary<string, string> feedParams = new Dictionary<string, string>
                        {
                            { "message", message }
                        };
                        FB.API("/me/feed", HttpMethod.POST, feedResult =>
                       {
                           Debug.Log(result.Error);
                       }, feedParams);

                    }, loginError => {
                        ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("publishPermissionFailed", GameTextManager.GameTextType.game, "Get Publish Permission Failed"), ManagerUIScript.GuidePanelAdditionalAction.none);
                    });
                }

            }, () =>
            {
                // This runs when RefreshToken fails on any of its paths, including when FB is no
                // longer logged in by the time the refresh runs.
                ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("publishPermissionFailed", GameTextManager.GameTextType.game, "Get Publish Permission Failed"), ManagerUIScript.GuidePanelAdditionalAction.none);
            });
        }
        else
        {
            ManagerUIScript.S.ShowGuidePurchasePanel("Facebook", String.Empty, ManagerUIScript.GuidePanelAdditionalAction.none);
        }
    }

    public static void PostPNGToFacebook(Texture2D tex)
    {
        if (FB.IsLoggedIn == true)
        {
            // The texture is captured by this closure and encoded only after the refresh
            // completes, so the caller must keep tex alive until then.
            RefreshToken((result) =>
            {
                // first check if user has publish_actions permission
                bool hasPermission = false;
                foreach (var s in result.AccessToken.Permissions)
                {
                    if (s == "publish_actions")
                    {
                        hasPermission = true;
                        break;
                    }
                }

                if (hasPermission)
                {
                    // post to user's feed directly if they do have permission
                    byte[] img = tex.EncodeToPNG();
                    WWWForm formData = new WWWForm();
                    formData.AddBinaryData("image", img, "HouseFlipScreenshot.png");
                  // The photo upload sends the form with HttpMethod.POST to "me/photos"; its
                  // result is received by an empty callback, so nothing is reported back.
                  FB.API("me/photos", HttpMethod.POST, photoResult =>
                        {

                        }, formData);
                }
                else
                {
                    // get user's pubish permission first
                    List<string> permissions = new List<string>();
                    permissions.Add("publish_actions");
                    // As in PostMessageToFacebook, publish permission is requested first and the
                    // same upload is repeated inside the success callback.
                    LoginFacebookOnly(permissions, false, loginResult =>
                    {
                        byte[] img = tex.EncodeToPNG();
                        WWWForm formData = new WWWForm();
                        formData.AddBinaryData("image", img, "HouseFlipScreenshot.png");
                        FB.API("me/photos", HttpMethod.POST, photoResult =>
                            {

                            }, formData);

                    }, loginError =>
                    {

                    });
                }

            }, () =>
            {
                // A failed token refresh shows the same publish-permission error panel that
                // PostMessageToFacebook uses.
                ManagerUIScript.S.ShowGuidePurchasePanel("Error", GameTextManager._instance.GetText("publishPermissionFailed", GameTextManager.GameTextType.game, "Get Publish Permission Failed"), ManagerUIScript.GuidePanelAdditionalAction.none);
            });
        }
        else
        {
            ManagerUIScript.S.ShowGuidePurchasePanel("Facebook", String.Empty, ManagerUIScript.GuidePanelAdditionalAction.none);
        }
    }

    public static void GetFacebookProfile(string userID, FacebookDelegate<IGraphResult> callback)
    {
        // The Graph path is built by concatenation: userID "123" gives
        // "/123?fields=id,picture.type(square).height(64).width(64)", which asks for the id and a
        // 64 by 64 square picture.
        FB.API("/" + userID + "?fields=id,picture.type(square).height(64).width(64)", HttpMethod.GET, callback);
    }

    public static void GetFacebookName(string userID, FacebookDelegate<IGraphResult> callback)
    {
        // Asks only for id and name; the raw IGraphResult goes to the caller, who has to read the
        // fields from it.
        FB.API("/" + userID + "?fields=id,name", HttpMethod.GET, callback);
    }

    public static bool IsFacebookLoggedIn()
    {
        // Reports only the Facebook SDK session, unlike IsLogin, which reports the server login
        // held in serverLoggedIn.
        return FB.IsLoggedIn;
    }

    #endregion CloudStorageDataManager
}
