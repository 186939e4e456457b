/*
 * Wraps the server's reward and heart-gift cloudscript functions as static calls. Each method
 * packs its arguments into a WyrmTale.JSON object, serializes it compactly and hands it with a
 * function name to HFServerClient.Instance.MakeServerCall, together with two lambdas: one for a
 * server reply and one for a transport error. The reply lambda checks a status field (or a key)
 * and turns the reply into typed values for the success callback; otherwise it passes the server
 * message to the error callback. The transport lambda logs, shows the "Disconnect" guide panel
 * with a per-call code and forwards the error if an error callback was given. The methods return
 * void, so callers learn the outcome only through these callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudStorageDataManagerReward : CloudStorageDataManager {

	#region MAIN
	/// <summary>
	/// Sends the achievement id and, when the reply status equals "success" exactly (lowercase,
	/// unlike the "_SUCCESS" checked further down), parses the "reward" field as an int for the
	/// success callback.
	/// </summary>
	public static void HF_GrantAchievementReward_Server(string id, CloudStorageDataManager.HF_CollectCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
		string serverCallFunctionName = "reward/grantAchievementReward";

		WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

		// Calling ToString on a null id throws a NullReferenceException before any server call is
		// made.
		serverCallParameter.fields.Add("id", id.ToString());


		string serializedData = serverCallParameter.serializedCompact;

		HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

			if (result.fields["status"].ToString() == "success") {

				// int.Parse throws on a non-integer field: a reward of "12" gives 12, but "12.0"
				// or a missing key throws inside the reply lambda.
				successCallback(int.Parse(result.fields["reward"].ToString()));

			} else {

				//Error
				errorCallback(result.fields["message"].ToString());
			}

		}), (error => {

            DebugInfo.LogError("grantAchievementReward error: " + error.ToString(), Color.magenta);
            // The transport-error path shows the panel before the caller's error callback runs,
            // and it skips that callback when it is null.
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "69");

            if (errorCallback != null) {
				errorCallback(error);
			}

		}), serializedData, serverCallFunctionName);

	}


    /// <summary>
    /// Like the achievement call, but it also sends addLevels as a string under "add", and the
    /// reply carries three balances instead of one amount.
    /// </summary>
    public static void HF_GrantMissionReward_Server(string id, CloudStorageDataManager.HF_GrantMissionRewardSuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback, int addLevels)
    {
        string serverCallFunctionName = "reward/grantMissionReward";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        serverCallParameter.fields.Add("id", id.ToString());
        serverCallParameter.fields.Add("add", addLevels.ToString());


        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "success") {

                // The array order is fixed for the success callback: index 0 holds hearts, 1
                // capital and 2 sweat.
                int [] amounts = new int[3];

                int bloodAmount = int.Parse(result.fields["hearts"].ToString());
                int capitalAmount = int.Parse(result.fields["capital"].ToString());
                int sweatAmount = int.Parse(result.fields["sweat"].ToString());

                // A value of -1 is replaced with the locally held balance. For example, hearts of
                // -1 with ManagerScript.S.Blood at 250 gives amounts[0] = 250, while any other
                // value is passed on unchanged.
                if (bloodAmount == -1) {
                    bloodAmount = ManagerScript.S.Blood;
                }

                if (capitalAmount == -1) {
                    capitalAmount = ManagerScript.S.CapitalCurrency;
                }

                if (sweatAmount == -1) {
                    sweatAmount = ManagerScript.S.Sweat;
                }

                amounts[0] = bloodAmount;
                amounts[1] = capitalAmount;
                amounts[2] = sweatAmount;

                successCallback(amounts);

            } else {

                //Error
                errorCallback(result.fields["message"].ToString());
            }

        }), (error => {

            DebugInfo.LogError("grantMissionReward error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "71");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);

    }


    /// <summary>
    /// Uses the same callback type as the mission reward, but the reply has no sweat field, and the
    /// request sends no "add".
    /// </summary>
    public static void HF_GrantDailyMissionReward_Server(string id, CloudStorageDataManager.HF_GrantMissionRewardSuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
		string serverCallFunctionName = "reward/grantDailyMissionReward";

		WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

		serverCallParameter.fields.Add("id", id.ToString());


		string serializedData = serverCallParameter.serializedCompact;

		HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

			if (result.fields["status"].ToString() == "success") {

				int [] amounts = new int[3];

				int bloodAmount = int.Parse(result.fields["hearts"].ToString());
				int capitalAmount = int.Parse(result.fields["capital"].ToString());

				if (bloodAmount == -1) {
					bloodAmount = ManagerScript.S.Blood;
				}

				if (capitalAmount == -1) {
					capitalAmount = ManagerScript.S.CapitalCurrency;
				}

				// Only two slots are filled, so amounts[2] keeps the default 0 from new int[3].
				// Callers reading index 2 get 0, not the current sweat.
				amounts[0] = bloodAmount;
				amounts[1] = capitalAmount;

				successCallback(amounts);

			} else {

				//Error
				errorCallback(result.fields["message"].ToString());
			}

		}), (error => {

            DebugInfo.LogError("grantDailyMissionReward error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "73");

            if (errorCallback != null) {
				errorCallback(error);
			}

		}), serializedData, serverCallFunctionName);

	}


	/// <summary>
	/// Sends every visited seed and, on success, reports the new heart and sweat balances as a list
	/// of currency entries.
	/// </summary>
	public static void HF_CollectRandomDrop_Server(List<Vector4> visitedSeeds, CloudStorageDataManager.CloudStorageGetUserVirtualCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
		string serverCallFunctionName = "reward/collectRandomDrop";

		WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();


		// Each Vector4 is stored straight into a WyrmTale.JSON slot, which relies on a conversion
		// from Vector4 to WyrmTale.JSON. An empty list sends an empty array.
		WyrmTale.JSON[] visitedSeedParams = new WyrmTale.JSON[visitedSeeds.Count];

		for (int i = 0; i < visitedSeeds.Count; i++) {
			visitedSeedParams[i] = visitedSeeds[i];
		}

		serverCallParameter.fields.Add("visitedSeeds", visitedSeedParams);


		string serializedData = serverCallParameter.serializedCompact;

		HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

			// This endpoint signals success with "_SUCCESS". Any other status takes the failure
			// branch below.
			if (result.fields["status"].ToString() == "_SUCCESS") {

				// The list order sets the order of the entries given to the success callback: "HT"
				// first, then "SW".
				List<string> currencyNameList = new List<string>();
				currencyNameList.Add("HT");
				currencyNameList.Add("SW");

				List<CloudStorageCurrencyInformation> cloudStorageCurrencyInformationList = new List<CloudStorageCurrencyInformation>();

				for (int i = 0; i < currencyNameList.Count; i++) {

					CloudStorageCurrencyInformation cloudStorageCurrencyInformation = new CloudStorageCurrencyInformation();
					cloudStorageCurrencyInformation.currencyName = currencyNameList[i];

                    // The balance is read from the nested "userVirtualCurrency" object under the
                    // lowercased name. For example, "HT" is looked up as "ht", and its string
                    // value is parsed as an int.
                    cloudStorageCurrencyInformation.currentBalance = int.Parse(((WyrmTale.JSON)result.fields["userVirtualCurrency"]).fields[currencyNameList[i].ToLower()].ToString());

                    cloudStorageCurrencyInformationList.Add(cloudStorageCurrencyInformation);
				}

				successCallback(cloudStorageCurrencyInformationList);

			} else {
				// A non-success reply here also shows the panel, and it passes a fixed message
				// rather than the server's "message" field.
				DebugInfo.LogError("collectRandomDrop error: failed");
				ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "76");

				errorCallback("collectRandomDrop error: failed");
			}

		}), (error => {

            DebugInfo.LogError("collectRandomDrop error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "75");

            if (errorCallback != null) {
				errorCallback(error);
			}

		}), serializedData, serverCallFunctionName);
    }

    /// <summary>
    /// Sends an empty parameter object. Success is judged by whether the reply has a
    /// "currencyChange" key, not by a status field.
    /// </summary>
    public static void HF_CollectCurrency_Server(CloudStorageDataManager.HF_CollectCurrencySuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "reward/collectCurrency";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {
            if (result.fields.ContainsKey("currencyChange")) {
                successCallback(int.Parse(result.fields["currencyChange"].ToString()));
            } else if (errorCallback != null) {
                // Falls back to a fixed text when the reply has no "message", and nothing is
                // called when errorCallback is null.
                errorCallback(result.fields.ContainsKey("message") ? result.fields["message"].ToString() : "collectCurrency error: failed");
            }
        }), (error => {

            DebugInfo.LogError("collectCurrency error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "77");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }

    /// <summary>
    /// Hands the whole reply JSON to the success callback unparsed, so callers read the gift fields
    /// themselves.
    /// </summary>
    public static void HF_GetHeartGifts_Server(CloudStorageDataManager.HF_SuccessCallbackJSON successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "heartsLandmark/getHeartGifts";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "_SUCCESS") {
                successCallback(result);
            } else {
                // On a non-success status, the error callback runs before the panel is shown.
                errorCallback(result.fields["message"].ToString());
                ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "80");
            }

        }), (error => {

            DebugInfo.LogError("getHeartGifts error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "79");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }

    /// <summary>
    /// Collects one heart gift. Nothing is sent, and success carries no data.
    /// </summary>
    public static void HF_CollectHeartGift_Server(CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "heartsLandmark/collectHeartGift";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "_SUCCESS") {
                successCallback();
            } else {
                errorCallback(result.fields["message"].ToString());
            }

        }), (error => {

            DebugInfo.LogError("collectHeartGift error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "78");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }

    /// <summary>
    /// Has the same shape as the single-gift call, including the panel code on transport error;
    /// only the function name differs.
    /// </summary>
    public static void HF_CollectFinalHeartsGift_Server(CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "heartsLandmark/collectFinalHeartsGift";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "_SUCCESS") {
                successCallback();
            } else {
                errorCallback(result.fields["message"].ToString());
            }

        }), (error => {

            DebugInfo.LogError("collectFinalHeartsGift error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "78");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }

    /// <summary>
    /// Nothing is sent, and success carries no data. On a failed status, the server message is
    /// logged and forwarded before the panel appears.
    /// </summary>
    public static void HF_UnlockedCityReward_Server(CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "reward/unlockedCityReward";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "_SUCCESS") {
                successCallback();
            } else {
                DebugInfo.LogError("unlockedCityReward error: " + result.fields["message"].ToString(), Color.magenta);
                errorCallback(result.fields["message"].ToString());
                ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "81");
            }

        }), (error => {

            DebugInfo.LogError("unlockedCityReward error: " + error.ToString(), Color.magenta);
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "74");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }


    /// <summary>
    /// Sends both status and play count as the strings given, plus a JSON snapshot of the current
    /// profile taken at the moment of the call.
    /// </summary>
    public static void HF_houseRushMiniGameComplete_Server(string houseRushStatus, string playCount, CloudStorageDataManager.HF_SuccessCallback successCallback, CloudStorageDataManager.HF_ErrorCallback errorCallback) {
        string serverCallFunctionName = "reward/houseRushMiniGameComplete";

        WyrmTale.JSON serverCallParameter = new WyrmTale.JSON();

        serverCallParameter.fields.Add("houseRushStatus", houseRushStatus);
        serverCallParameter.fields.Add("playCount", playCount);

        // The profile is cast to Profile and then to WyrmTale.JSON, so the request carries the
        // profile's JSON form rather than a reference.
        Profile profile = (Profile)ManagerScript.S.Profile;

        serverCallParameter.fields.Add("profile", (WyrmTale.JSON)profile);

        string serializedData = serverCallParameter.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript, (result => {

            if (result.fields["status"].ToString() == "_SUCCESS") {
                successCallback();
            } else {
                errorCallback(result.fields["message"].ToString());
            }

        }), (error => {

            // Logs through Unity's Debug.LogError instead of DebugInfo, so this message has no
            // color argument.
            Debug.LogError("houseRushMiniGameComplete error: " + error.ToString());
            ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "124");

            if (errorCallback != null) {
                errorCallback(error);
            }

        }), serializedData, serverCallFunctionName);
    }
    #endregion
}
