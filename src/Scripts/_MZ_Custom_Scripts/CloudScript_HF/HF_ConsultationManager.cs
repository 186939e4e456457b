/*
 * Wraps the consultation endpoints of the game server. Each public static method packs its
 * arguments into a JSON object, serializes it compactly, hands it to
 * HFServerClient.Instance.MakeServerCall with a success lambda and an error lambda, and returns at
 * once, so results reach the caller only through the callbacks. Five methods use the
 * ExecuteCloudscript call type with a "consultation/..." function name. GetConsultationData_Server
 * uses the ConsultationData call type with an empty function name. On a transport error the first
 * five methods log, open the guide panel with "Disconnect" and a code string that differs for each
 * call site, and then forward the error.
 */
using UnityEngine;
using WyrmTale;
using System;
using System.Collections.Generic;

public class CloudStorageDataManagerConsultation : CloudStorageDataManager
{
	public CloudStorageDataManagerConsultation () { }

    /// <summary>
    /// Sends a donation JSON built by the caller. The success callback receives the reply's "added"
    /// field as a string, and no status field is checked first.
    /// </summary>
    public static void HF_SendDonation_Server (string JSONString, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "consultation/receiveDonation";

		string tempJSON = JSONString;

		// CRLF is removed before lone LF, so no carriage return is left behind: "a\r\nb" becomes
		// "ab". With the two calls swapped it would become "a\rb". A lone "\r" always stays in
		// place.
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);

		JSON parameters = new JSON();
		// The cleaned text is added as one string value under "donation" inside the outer
		// parameter object.
		parameters.fields.Add("donation", tempJSON);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				successCallback.Invoke (result.fields["added"].ToString());
			},
            (string error) => {
				DebugInfo.LogError ("receiveDonation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "38", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				// The error callback is optional here: a null one is skipped after the log and the
				// panel.
				if (errorCallback != null)
					{ errorCallback.Invoke(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Follows the donation flow but uses the "refund" key. Success hands back the reply's "edited"
    /// field as a string.
    /// </summary>
    public static void HF_RefundDonation_Server (string JSONString, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "consultation/refundDonation";

		string tempJSON = JSONString;
		
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("refund", tempJSON);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				successCallback.Invoke (result.fields["edited"].ToString());
			},
            (string error) => {
				DebugInfo.LogError ("refundDonation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "40", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback.Invoke(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Ignores the reply body; the parameterless success callback only signals that the call
    /// completed.
    /// </summary>
    public static void HF_EditConsultation_Server (string JSONString, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "consultation/editConsultation";
		
		string tempJSON = JSONString;
		
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("edit", tempJSON);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				successCallback.Invoke ();
			},
            (string error) => {
				DebugInfo.LogError ("editConsultation error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "42", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback.Invoke(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Uses the same "edit" key as HF_EditConsultation_Server but calls a different function, and
    /// it returns "edited" as a string.
    /// </summary>
    public static void HF_EditEscrow_Server (string JSONString, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "consultation/editEscrow";
		
		string tempJSON = JSONString;
		
		tempJSON = tempJSON.Replace ("\r\n", string.Empty);
		tempJSON = tempJSON.Replace ("\n", string.Empty);
		
		JSON parameters = new JSON();
		parameters.fields.Add("edit", tempJSON.ToString());
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
			(JSON result) => {
				successCallback.Invoke (result.fields["edited"].ToString());
			},
            (string error) => {
				DebugInfo.LogError ("editEscrow error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "44", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback.Invoke(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Sends only an identifier under "checkId", so no newline stripping is done.
    /// </summary>
    public static void HF_CheckEscrow_Server (string id, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "consultation/checkEscrow";

		JSON parameters = new JSON();
		parameters.fields.Add("checkId", id.ToString());
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
			(JSON result) => {
				successCallback.Invoke (result.fields["edited"].ToString());
			},
            (string error) => {
				DebugInfo.LogError ("checkEscrow error: " + error.ToString (), Color.magenta);
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "46", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				if (errorCallback != null)
					{ errorCallback.Invoke(error); }
			},
			parameterString,
			functionName);
		
		return;
	}

    /// <summary>
    /// Sends the friend ID list as "friendsList" and the requested key name as "key".
    /// </summary>
    public static void GetConsultationData_Server (List<string> friendIDs, string data, HF_GetConsultationDataSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		JSON parameters = new JSON();
		parameters.fields.Add ("friendsList", friendIDs);
		parameters.fields.Add ("key", data);
		
		string parameterString = parameters.serializedCompact;
		
		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ConsultationData,
            (JSON result) => {
				// A "status" of exactly "_SUCCESS" leads to successCallback. Any other status only
				// logs and shows the panel, and neither callback runs.
				if(result.ToString ("status") == "_SUCCESS")
				{
					Dictionary<string,JSON> receivedData = new Dictionary<string, JSON>();
					
					// If "data" is absent, the callback still runs with an empty dictionary.
					if(result.fields.ContainsKey("data"))
					{
						List<JSON> dataReceived = new List<JSON>();
						dataReceived = new List<JSON>(result.ToArray<JSON>("data"));
						
						foreach(JSON item in dataReceived)
						{
							JSON transformResult = new JSON();
							// Each entry is reshaped into a new object that holds only its
							// "dataObject", as a string under "data", keyed by "playerId".
							// Dictionary.Add throws ArgumentException if two entries share a
							// playerId.
							transformResult.fields.Add("data", item.fields["dataObject"].ToString());
							receivedData.Add(item.ToString("playerId"), transformResult);
						}
					}
					
					successCallback(receivedData);
				}
				else
				{
					Debug.LogError ("Received a Failure when getting consultation data from server");
					ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "121", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				}
			},
            (string error) => {
				// The panel appears only when the requested key is "consultation". errorCallback
				// is called with no null check, so it must be non-null.
				if(data == "consultation")
				{
					Debug.LogError ("Failed to get consultation data from server " + error);
					ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "122", ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				}
				errorCallback (error);
			},
			parameterString,
			string.Empty);
	}
	
	
}
