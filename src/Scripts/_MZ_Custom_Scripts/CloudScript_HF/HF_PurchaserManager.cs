/*
 * Sends purchase requests to the game server through HFServerClient Cloud Script calls:
 * renovations, instant offers, soft currency, workers, houses and the house rush game. Each method
 * serializes its arguments into a compact JSON parameter string, posts it, and decides success by
 * comparing the reply's "status" field. The exception is HF_AdRushRenovation_Server, which passes
 * "isSuccess" through unchecked. The expected token differs by endpoint: "_SUCCESS" for
 * renovations, houses and house rush, and "success" for instant offers, soft currency and workers.
 * Two success paths write the hearts balance into ManagerScript.S before calling back, so callers
 * already see the new value.
 */
using UnityEngine;
using WyrmTale;
using System;
using System.Collections.Generic;


public class CloudStorageDataManagerPurchaser : CloudStorageDataManager
{
	public CloudStorageDataManagerPurchaser () { }
	
	/// <summary>
	/// Starts a renovation by sending the newline-stripped profile and save state, plus skill
	/// level, skill id and both costs as strings. The sweat cost travels as "elbowGreaseCost" and
	/// the save state as "saveState0".
	/// </summary>
	public static void HF_InitiateRenovation_Server (string profile, string saveState, int skillLvl, string skillId, int capitalCost, int sweatCost, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/initiateRenovation";
		
		string tempJSON = profile;
		// CRLF is removed before LF in both documents, so Windows line endings leave no "\r"
		// behind.
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		string tempJSON2 = saveState;
		tempJSON2 = tempJSON2.Replace ("\r\n", string.Empty);
		tempJSON2 = tempJSON2.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("profile", tempJSON);
		parameters.fields.Add("saveState0", tempJSON2);
		parameters.fields.Add("levelOfSkill", skillLvl.ToString());
		parameters.fields.Add("capitalCost", capitalCost.ToString());
		parameters.fields.Add("elbowGreaseCost", sweatCost.ToString());
		parameters.fields.Add("skillId", skillId);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				// Any status other than "_SUCCESS" counts as failure: the reply's "message" is
				// logged, the panel opens, and the message goes to errorCallback. On this path
				// errorCallback is called without a null check, so it must be non-null.
				if (result.fields["status"].ToString () == "_SUCCESS") {
					successCallback ();
				} else {
					DebugInfo.LogError ("initiateRenovation failed with message: " + result.fields["message"].ToString (), Color.magenta);
					ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "61", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

					errorCallback(result.fields["message"].ToString ());
				}
				return;
			},
            (string error) => {
				DebugInfo.LogError ("initiateRenovation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "58", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Buys an instant offer at the given price. The neighborhood id and house level are read from
    /// ManagerScript.S when the call is made, so they must already describe the current house.
    /// </summary>
    public static void HF_BuyInstantOffer_Server (int price, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/buyInstantOffer";

		JSON parameters = new JSON();
		parameters.fields.Add("price", price.ToString());
		parameters.fields.Add("neighborhoodId", ManagerScript.S.CurrentNeighborhoodID.ToString());
		parameters.fields.Add("houseLvl", ManagerScript.S.HouseLvl.ToString());

		string parameterString = parameters.serializedCompact;

		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				// This endpoint reports success as lowercase "success". On failure, "message" goes
				// to errorCallback and no panel is shown.
				if (result.fields["status"].ToString() == "success") {
					successCallback ();
				} else {
					errorCallback(result.fields["message"].ToString());
				}

				return;
			},
            (string error) => {
				DebugInfo.LogError ("buyInstantOffer error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "55", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback(error); }
			},
			parameterString,
			functionName);

		return;
	}
	/// <summary>
	/// This begins the process on the server of trying to rush a renovation
	/// </summary>
	public static void HF_RushRenovation_Server (string profile, string saveState, int skillLvl, string skillId, int heartCost, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/rushRenovation";
		
		string tempJSON = profile;
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		string tempJSON2 = saveState;
		tempJSON2 = tempJSON2.Replace ("\r\n", string.Empty);
		tempJSON2 = tempJSON2.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("profile", tempJSON);
		parameters.fields.Add("saveState0", tempJSON2);
		parameters.fields.Add("levelOfSkill", skillLvl.ToString());
		parameters.fields.Add("skillId", skillId);
		parameters.fields.Add("heartsCost", heartCost.ToString());
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				if (result.fields["status"].ToString () == "_SUCCESS") {
					successCallback ();
				} else {
					DebugInfo.LogError ("rushRenovation failed with message: " + result.fields["message"].ToString (), Color.magenta);
					ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "56", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

					errorCallback(result.fields["message"].ToString ());
				}
				return;
			},
            (string error) => {
				DebugInfo.LogError ("rushRenovation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "57", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback(error); }
			},
			parameterString,
			functionName);
		
		return;
	}
	/// <summary>
	/// This begins the process on the server of trying to rush a renovation
	/// </summary>
	public static void HF_AdRushRenovation_Server (int index, int id, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/adRushRenovation";
		
		JSON parameters = new JSON();
		parameters.fields.Add("renovationId", index.ToString());
		parameters.fields.Add("cityId", id.ToString ());
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
			(JSON result) => {
				successCallback (result.fields["isSuccess"].ToString());
				Debug.Log ("Ad rush renovation " + result.fields["isSuccess"].ToString());
			},
            (string error) => {
				DebugInfo.LogError ("adRushRenovation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "59", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback(error); }
			},
			parameterString,
			functionName);
		
		return;
	}


	public static void HF_PurchaseSoftCurrency_Server (string amount, CloudStorageGetUserVirtualCurrencySuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/buySoftCurrency";
		
		JSON parameters = new JSON();
		parameters.fields.Add("amount", amount.ToString());
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				// On "success", the reply's "sweat" value becomes the only list entry, named "SW",
				// and "hearts" is written straight into ManagerScript.S.Blood before the callback.
				// int.Parse throws FormatException if either value is not an integer string.
				if(result.fields["status"].ToString () == "success")
				{
					List<CloudStorageCurrencyInformation> currencies = new List<CloudStorageCurrencyInformation>();
					
					CloudStorageCurrencyInformation swInfo;
					swInfo = new CloudStorageCurrencyInformation();
					swInfo.currencyName = "SW";
					swInfo.currentBalance = int.Parse(result.fields["sweat"].ToString ());
					//one off just update the whole balance now
					ManagerScript.S.Blood = int.Parse(result.fields["hearts"].ToString ());
					currencies.Add(swInfo);

					successCallback (currencies);
				}
				else{ 
					errorCallback(result.fields["message"].ToString());
				}
				return;
			},
            (string error) => {
				Debug.LogError ("Failed to buy tenth soft currency " + error);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "65", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

				return;
			},
			parameterString,
			functionName);
		
		return;
	}

	/// <summary>
	/// Sends an empty parameter object. On "success" the callback receives the worker number and
	/// the hearts balance, both parsed with int.Parse.
	/// </summary>
	public static void HF_BuyWorker_Server (HF_PurchaseWorkerSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/buyWorker";
		
		JSON parameters = new JSON();
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				if(result.fields["status"].ToString () == "success")
				{
					successCallback (int.Parse(result.fields["workerNum"].ToString ()), int.Parse(result.fields["heartsBalance"].ToString ()));
				}
				else{ 
					errorCallback(result.fields["message"].ToString());
				}
				return;
			},
            (string error) => {
				Debug.LogError ("Failed to buy worker " + error);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "67", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

				return;
			},
			parameterString,
			functionName);
		
		return;
	}

	/// <summary>
	/// Sends the cost unchanged, plus both documents newline-stripped, as "profileJSON" and
	/// "saveStateJSON".
	/// </summary>
	public static void HF_BuyHouse_Server (string cost, string profile, string saveState, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/buyHouse";
		
		string tempJSON = profile;
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		string tempJSON2 = saveState;
		tempJSON2 = tempJSON2.Replace ("\r\n", string.Empty);
		tempJSON2 = tempJSON2.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("cost", cost);
		parameters.fields.Add("profileJSON", tempJSON);
		parameters.fields.Add("saveStateJSON", tempJSON2);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				if(result.fields["status"].ToString () == "_SUCCESS")
				{
					successCallback ();
				}
				else{ 
					// Failure here passes the reply's "operation" field, not "message", to
					// errorCallback.
					errorCallback(result.fields["operation"].ToString());
				}
				return;
			},
            (string error) => {
				Debug.LogError ("Failed to buy house " + error);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "24", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

				return;
			},
			parameterString,
			functionName);
		
		return;
	}

	/// <summary>
	/// Buys and starts the house rush game.
	/// </summary>
	public static void HF_BuyStartHouseRush (int index, int bloodCost, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "purchaser/playHouseRush";

		JSON parameters = new JSON();
		// bloodCost is added as an int rather than converted to a string, unlike the numeric
		// arguments in the other methods.
		parameters.fields.Add("heartsCost", bloodCost);

		//send more info for fraud
		parameters.fields.Add ("renovationIndex", index.ToString ());
		parameters.fields.Add ("renovation", (JSON)ManagerScript.S.Renovations [index]);
		//also send how many plays this one currently has for validation
		parameters.fields.Add ("playCount", ManagerScript.S.Renovations [index].GamesPlayed);

		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				if(result.fields["status"].ToString () == "_SUCCESS")
				{
					// The new hearts balance comes from the "ht" entry of the nested
					// "userVirtualCurrency" object. Blood and its display are updated before
					// successCallback, so the caller already sees the new balance.
					ManagerScript.S.Blood = int.Parse(((JSON)result.fields["userVirtualCurrency"]).fields["ht"].ToString ());
					ManagerUIScript.S.SetDisplayBlood (ManagerScript.S.Blood, true);

					successCallback ();
				}
				else{ 
					errorCallback(result.fields["operation"].ToString());
				}
				return;
			},
            (string error) => {
				Debug.LogError ("Failed to play House Rush " + error);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "125", ManagerUIScript.GuidePanelAdditionalAction.none, 0);

				return;
			},
			parameterString,
			functionName);

		return;
	}

}
