/*
 * Sends offer decisions to the server as Cloud Script calls. HF_AcceptOffer_Server builds its
 * parameters first, then runs HF_CheckCurrentUDID and makes the server call only inside that
 * check's success lambda, so no accept request is sent unless the device check passes.
 * HF_RejectOffer_Server calls the server directly. Both treat a reply as successful only when its
 * "isSuccess" field reads "true". Otherwise, and on a transport error, they log, show the
 * "Disconnect" guide panel and call the error callback.
 */
using UnityEngine;
using WyrmTale;
using System.Collections.Generic;

public class CloudStorageDataManagerOffer : CloudStorageDataManager
{
	public CloudStorageDataManagerOffer () { }

	/// <summary>
	/// Sells the house online and updated currency to cloud via cloudstorage
	/// </summary>
	public static void HF_AcceptOffer_Server ( string neighborhoodId, string houseId, string level, string offerStartTime,
        string offerValue, bool targetReached, int numStars, HF_AcceptOfferSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
        string functionName = "offer/acceptOffer";
        
        JSON parameters = new JSON();
        parameters.fields.Add("neighborhoodId", neighborhoodId);
        parameters.fields.Add("houseId", houseId);
        parameters.fields.Add("level", level);
        parameters.fields.Add("offerTimeStamp", offerStartTime);
        parameters.fields.Add("offerValue", offerValue);
        // bool.ToString gives "True" or "False" with a capital letter, so the server receives that
        // spelling. The reply, by contrast, is compared against lowercase "true".
        parameters.fields.Add("targetPriceReached", targetReached.ToString());
        parameters.fields.Add("stars", numStars.ToString());
        
        // The payload is serialized once here and captured by the nested lambda, so it is fixed
        // before the asynchronous device check starts.
        string parameterString = parameters.serializedCompact;

        //verify the device id locking
        HF_CheckCurrentUDID(
            () => {
                //do function after the device is verified to be the same
                HFServerClient.Instance.MakeServerCall (
                    HFServerCallType.ExecuteCloudscript,
                    (JSON result) => {
                        // Success needs a non-null result whose "isSuccess" is exactly "true". The
                        // callback then gets that value and the "capitalRestored" field, both as
                        // strings.
                        if (result != null && result.fields["isSuccess"].ToString () == "true") {
                            Debug.Log ("Offer Accepted");
                            successCallback.Invoke(result.fields["isSuccess"].ToString(),result.fields["capitalRestored"].ToString ());
                        } else {
                            Dictionary<string,object> errorData = new Dictionary<string, object>();
                            string error = "Failed to process offer accept";
                            errorData.Add("AcceptOfferError", error);

                            //set the global floater to a red warning
                            Debug.LogError ("Failed to accept offer");
                            //set the global floater to a red warning
                            ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "49",
                                ManagerUIScript.GuidePanelAdditionalAction.none, 0);
                            // A negative reply reaches the caller as the fixed text "API request
                            // error", not as any message from the server.
                            errorCallback ("API request error");
                        }
                        return;
                    },
                    (string error) => {
                        Dictionary<string,object> errorData = new Dictionary<string, object>();
                        errorData.Add("AcceptOfferError", error);

                        Debug.LogError ("Failed to accept offer " + error);
                        //set the global floater to a red warning
                        ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "50",
                            ManagerUIScript.GuidePanelAdditionalAction.none, 0);
                        errorCallback (error);
                    },
                    parameterString,
                    functionName);
            },
            (string udidError) => {
                Debug.LogError ("Failed to accept offer due to UDID check failure");
            }
        );
        
        return;
	}

	/// <summary>
	/// Rejects the offer identified by its start time and value, calling the server without the
	/// device check that accepting uses.
	/// </summary>
	public static void HF_RejectOffer_Server (string offerStartTime, string offerValue, HF_SuccessCallbackIsSuccess successCallback, HF_ErrorCallback errorCallback)
	{
		string functionName = "offer/rejectOffer";

		JSON parameters = new JSON();
		parameters.fields.Add("offerTimeStamp", offerStartTime);
		parameters.fields.Add("offerValue", offerValue);

		string parameterString = parameters.serializedCompact;

		HFServerClient.Instance.MakeServerCall (
			HFServerCallType.ExecuteCloudscript,
            (JSON result) => {
				if (result.fields["isSuccess"].ToString () == "true") {
					Debug.Log ("Offer Accepted");
					successCallback.Invoke(result.fields["isSuccess"].ToString());
				} else {
					Dictionary<string,object> errorData = new Dictionary<string, object>();
					string error = "Failed to process offer accept";
					errorData.Add("AcceptOfferError", error);

					//set the global floater to a red warning
					Debug.LogError ("Failed to reject offer");
					//set the global floater to a red warning
					ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "52", 
						ManagerUIScript.GuidePanelAdditionalAction.none, 0);
					// As with accepting, the caller gets the fixed text rather than the server's
					// reply.
					errorCallback ("API request error");
				}
				return;
			},
            (string error) => {
				Dictionary<string,object> errorData = new Dictionary<string, object>();
				errorData.Add("AcceptOfferError", error);

				Debug.LogError ("Failed to reject offer " + error);
				//set the global floater to a red warning
				ManagerUIScript.S.ShowGuidePurchasePanel ("Disconnect", "53", 
					ManagerUIScript.GuidePanelAdditionalAction.none, 0);
				errorCallback (error);
			},
			parameterString,
			functionName);

		return;
	}


}
