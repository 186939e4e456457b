/*
 * Wraps user-data requests to the game server as static methods, each building a WyrmTale JSON
 * payload and handing it with two lambdas to HFServerClient.Instance.MakeServerCall. Most calls
 * name a cloud-script function under userData/ and run as ExecuteCloudscript, while the user-data
 * write uses ModifyUserWithCheck with a base64 blob. Results arrive only through the callbacks, so
 * callers continue inside successCallback rather than after the method returns. Every transport
 * error handler logs, shows a Disconnect panel with its own numeric code and passes a message to
 * errorCallback. No state is kept between calls.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using WyrmTale;
using UnityEngine.UI;
using UnityEngine.Purchasing;



/// <summary>
/// Declares no fields and only static methods, so these helpers are called through the class name
/// and share nothing but the singletons they touch.
/// </summary>
public class CloudStorageDataManagerUserData : CloudStorageDataManager
{

    #region UpdateUserProfile

    /// <summary>
    /// Sends a whole profile as one string under the field profileString. The success handler
    /// ignores the server reply and calls successCallback without a null check, so callers must
    /// pass one.
    /// </summary>
    public static void HF_UpdateUserProfileWithServerTimeStamp_Server(string JSONString
                                                                       ,CloudStorageDataManager.HF_SuccessCallback successCallback
                                                                       ,CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        string _cloudScriptFunctionName="userData/updateUserProfileWithTimeStamp";

        string data=JSONString;

        // Real line breaks are removed from the raw profile text before it is wrapped. CRLF is
        // removed first so that no lone CR is left behind when LF is stripped next.
        data=data.Replace("\r\n",string.Empty);
        data=data.Replace("\n",string.Empty);
        
        
        JSON js = new JSON();
        js.fields.Add("profileString",data);
        

        string dataJson=js.serializedCompact;
        

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript
                                                 ,(JSON result)=>
                                                 {
                                                        successCallback();
                                                 }
                                                 ,(string error)=>
                                                 {
                                                        DebugInfo.LogError("updateUserProfileWithTimeStamp error: "+error.ToString(),Color.magenta);
                                                        // Code 100 identifies this call on the Disconnect
                                                        // panel. The panel is shown before errorCallback
                                                        // runs, and a null errorCallback is skipped.
                                                        ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "100");
                                                        if(errorCallback!=null)
                                                        {
                                                            errorCallback(error);
                                                        }
                                                 }
                                                 ,dataJson,_cloudScriptFunctionName);
    }
    #endregion

    #region Modify user data

    /// <summary>
    /// Writes a set of user fields in one ModifyUserWithCheck request. The payload carries the
    /// cleaned key list plus a base64 blob whose field names keep the full original keys. On a
    /// false or UDID-mismatch status, neither callback is called.
    /// </summary>
    public static void UpdateUserData_Server(Dictionary<string, string> KVPs,
                                            CloudStorageDataManager.HF_SuccessCallback successCallback,
                                            CloudStorageDataManager.HF_ErrorCallback errorCallback,
                                            bool UDIDCheck)
    {
        string[] keys = new string[KVPs.Count];
        string[] types = new string[KVPs.Count];
        string[] values = new string[KVPs.Count];

		// Both keys and types start as copies of the dictionary keys, enumerated in the same order
		// as values, so index i lines up across all three arrays.
		KVPs.Keys.CopyTo(keys, 0);
		KVPs.Keys.CopyTo (types, 0);
		KVPs.Values.CopyTo(values, 0);

        JSON blob = new JSON();

		for (int i = 0; i < keys.Length; i++) 
		{
            //If the key has an index digit appended on the end of the string, remove it for the Cloudscript call
			int index=-1;
			// A single trailing digit is stripped from the copy in keys only, and the result is
			// lowercased, so Workers2 becomes workers. Only one character is checked, so Slot12
			// becomes slot1, and entries such as Workers1 and Workers2 both produce workers in the
			// keys list.
			if(int.TryParse(keys[i].Substring(keys[i].Length-1,1),out index))
			{
				keys[i]=keys[i].Remove(keys[i].Length-1,1);
			}
            //Keys are sent all lowercase
            keys[i] = keys[i].ToLower();

            // The blob field name lowercases only its first letter and keeps any digit. Workers2
            // becomes workers2 here, while its entry in keys is workers.
            types[i] = char.ToLower(types[i][0]) + types[i].Substring(1);
            blob.fields.Add(types[i], values[i]);
        }

        string jsonString = blob.serializedCompact;

        Debug.Log("Non-parsed blob data for user update with check "+jsonString);
        
        // These replacements turn values that hold JSON object text back into nested objects. For
        // example, a value {"a":1} serialized as "workers2":"{\"a\":1}" ends up as
        // "workers2":{"a":1}. Escaped line-break sequences go first, then the quotes around
        // braces, then every remaining backslash.
        jsonString=jsonString.Replace("\\r\\n",string.Empty);
        jsonString=jsonString.Replace("\\n",string.Empty);
        jsonString=jsonString.Replace("}\"","}");
        jsonString=jsonString.Replace("\"{","{");
        jsonString=jsonString.Replace("\\",string.Empty);

        // The cleaned text is sent as UTF-8 bytes in base64, so its quotes need no further
        // escaping inside the outer payload. keys is sent as the stripped, lowercased list, and
        // type is fixed to user.
        byte[] data= Encoding.UTF8.GetBytes (jsonString);

        JSON js = new JSON();
        js.fields.Add("keys", keys);
        js.fields.Add("type", "user");
        js.fields.Add("blob", Convert.ToBase64String (data));

        string dataJson = js.serializedCompact;

        // This call type takes no cloud-script name, hence the empty final argument.
        HFServerClient.Instance.MakeServerCall(HFServerCallType.ModifyUserWithCheck,
                                               (JSON result) =>
                                               {
                                                    // A status of false or _UDID_NOT_EQUAL is treated as
                                                    // a rejected write. The CheckUserData preference is
                                                    // set to 0, all coroutines on ManagerScript.S are
                                                    // stopped and panel 104 is shown. The handler then
                                                    // returns without calling successCallback or
                                                    // errorCallback, so callers waiting on either get no
                                                    // signal.
                                                    if (result.fields["status"].ToString() == "false" ||
                                                        result.fields["status"].ToString() == "_UDID_NOT_EQUAL")
                                                    {
                                                        PlayerPrefs.SetInt("CheckUserData", 0);
                                                        ManagerScript.S.StopAllCoroutines();
                                                        Debug.LogError("Failed to update user data with UDID check with UDID " + UDIDCheck);
                                                        ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "104");
                                                        Debug.Log("Update Player Data Failed: UDID mismatch");
                                                        return;
                                                    }
                                                    successCallback();
                                                },
                                               (string error) =>
                                               {
                                                    // Transport failures use panel 105, distinct from
                                                    // the 104 shown for a rejected status.
                                                    DebugInfo.LogError("updateUserDataWithCheck error: "+error.ToString(),Color.magenta);
                                                    ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "105");
                                                    if(errorCallback!=null)
                                                    {
                                                        errorCallback(error);
                                                    }
                                                },
                                               dataJson, string.Empty);
    }
    #endregion

    #region Get current server time

    /// <summary>
    /// Asks the server for its clock by calling userData/getCurrentServerTime with an empty JSON
    /// object, then hands the parsed value to successCallback.
    /// </summary>
    public static void GetCurrentServerTime_Server(CloudStorageDataManager.CloudStorageGetServerCurrentTimeSuccessCallback successCallback,
                                                 CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        string _cloudScriptFunctionName="userData/getCurrentServerTime";


        JSON js = new JSON();

        string dataJson=js.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript
                                               ,(JSON result) =>
                                               {
                                                   // timeSince1970 is read as text and parsed as an
                                                   // unsigned 64-bit number. A missing field or
                                                   // non-numeric text throws here inside the success
                                                   // handler instead of reaching errorCallback.
                                                   successCallback(UInt64.Parse(result.fields["timeSince1970"].ToString()));
                                               }, 
                                               (string error) =>
                                               {
                                                   DebugInfo.LogError("getCurrentServerTime error: "+error.ToString(),Color.magenta);
                                                   ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "107");
                                                   if(errorCallback!=null)
                                                   {
                                                       errorCallback(error);
                                                   }
                                               },
                                               dataJson,_cloudScriptFunctionName);
    }
    #endregion

    #region Get and update UDID

    /// <summary>
    /// Compares the UDID held by the server with the local one from
    /// CloudStorageDataManager.GetPlayerUDID. Only an exact match calls successCallback. A mismatch
    /// (panel 111), the No UDID reply (panel 112) and a transport error (panel 113) all pass the
    /// same text, API error, to errorCallback.
    /// </summary>
    public static void HF_CheckCurrentUDID_Server(CloudStorageDataManager.HF_SuccessCallback successCallback,
                                                 CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        string _cloudScriptFunctionName="userData/checkUDID";


        JSON js = new JSON();

        string dataJson=js.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript
                                               ,(JSON result) =>
                                               {
                                                   // The literal No UDID is handled as its own case
                                                   // before comparing, so it never reaches the mismatch
                                                   // branch.
                                                   if (result.fields["udid"].ToString() != "No UDID")
                                                   {
                                                       if (result.fields["udid"].ToString() == CloudStorageDataManager.GetPlayerUDID())
                                                       {
                                                           successCallback();
                                                       }
                                                       else
                                                       {
                                                           Dictionary<string, object> errors = new Dictionary<string, object>();
                                                           errors.Add("UDIDCheckError", "UDID mismatch");
                                                           Debug.LogError("UDID on server doesn't match server UDID");
                                                           ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "111");
                                                           errorCallback("API error");

                                                       }
                                                   }
                                                   else
                                                   {
                                                       Dictionary<string, object> errors = new Dictionary<string, object>();
                                                       errors.Add("UDIDCheckError", "No UDID exists");
                                                       Debug.LogError("Server UDID is not present");
                                                       ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "112");
                                                       errorCallback("API error");
                                                   }
                                               }, 
                                               (string error) =>
                                               {
                                                   Dictionary<string, object> errors = new Dictionary<string, object>();
                                                   errors.Add("UDIDCheckError",error);

                                                   Debug.LogError("Failed to get server UDID");
                                                   ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "113");
                                                   errorCallback("API error");
                                               },
                                               dataJson,_cloudScriptFunctionName);
    }

    /// <summary>
    /// Calls userData/setUDID with an empty JSON object, so the request carries no UDID value
    /// itself; the log line only prints the local value. Unlike the check above, a failure passes
    /// the real error text to errorCallback after panel 114 is shown.
    /// </summary>
    public static void HF_UpdateCurrentUDID_Server(CloudStorageDataManager.HF_SuccessCallback successCallback,
                                                  CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        string _cloudScriptFunctionName="userData/setUDID";


        JSON js = new JSON();

        string dataJson=js.serializedCompact;

        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript
                                               ,(JSON result) =>
                                               {
                                                   #region DEBUG
                                                   Debug.Log("Server UDID updated to " + CloudStorageDataManager.GetPlayerUDID());
                                                   #endregion

                                                   successCallback();
                                               }, 
                                               (string error) =>
                                               {
                                                   Dictionary<string, object> errors = new Dictionary<string, object>();
                                                   errors.Add("UDIDError",error);

                                                   Debug.LogError("Failed to update server UDID");
                                                   ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "114");
                                                   errorCallback(error);
                                               },
                                               dataJson,_cloudScriptFunctionName);
    }
    #endregion

    #region Get title user data


	/// <summary>
	/// Gets the title wide user data from the server.
	/// 
	/// This method takes in a list of key values for what data should be returned, in the form of a
	/// slash concatenated string; for example "Weapons/Json" or "Workers/List"
	/// </summary>
	/// <param name="keys">Keys.</param>
	/// <param name="successCallback">Success callback.</param>
	/// <param name="errorCallback">Error callback.</param>
    public static void GetTitleWideUserData_Server(List<string> keys,
                                                   CloudStorageGetUserTitleWildDataSuccessCallback successCallback,
                                            CloudStorageDataManager.HF_ErrorCallback errorCallback)
    {
        string _cloudScriptFunctionName="userData/getTitleData";

        bool allKeys = false;

        List<string> keyTypes=new List<string>();
        List<string> keyData=new List<string>();
        // Each key must contain a slash. The part before it goes to keyTypes and the part after it
        // is what the server receives, so Weapons/Json sends Json. A key without a slash throws
        // IndexOutOfRangeException at splitTerms[1], and any third part is ignored.
        foreach(string key in keys)
        {
            //Split the SearchKeys into their two slash separated parts
            string[] splitTerms=key.Split('/');
            keyTypes.Add(splitTerms[0]);
            keyData.Add(splitTerms[1]);
        }
        JSON js = new JSON();
        js.fields.Add("keys",keyData);

        string dataJson=js.serializedCompact;

		// An empty key list still sends an empty keys array. allKeys is captured by the success
		// lambda, so the reply is then read by every field name in its data object instead of by
		// its key array.
		if (keys.Count == 0) 
		{
			allKeys = true;
		}
        HFServerClient.Instance.MakeServerCall(HFServerCallType.ExecuteCloudscript
                                               ,(JSON result) =>
                                               {
                                                   Debug.Log("Get title wide data success");

                                                   List<string> getKeys = new List<string>();
                                                    // Values are always looked up in the reply's data
                                                    // object, whichever source supplied the key names.
                                                    JSON resultList = result.ToJSON("data");
													if (allKeys) 
													{
														getKeys = new List<string> (resultList.fields.Keys);
													} 
													else 
													{
														//Grab the array of keys from the return call
														getKeys = new List<string> (result.ToArray<string> ("key"));
													}
                                                   // Add is used, so a key name repeated in the reply
                                                   // throws ArgumentException.
                                                   Dictionary<string,string> returnData = new Dictionary<string,string>();
                                                   for (int i = 0; i < getKeys.Count; i++)
                                                   {
                                                       // The switch dispatches on each value's text form. A
                                                       // List<object> prints its generic type name, the
                                                       // second case matches the text WyrmTale.JSON, and
                                                       // anything else, such as a string or number, is
                                                       // stored as its own text.
                                                       string valueType = resultList.fields[getKeys[i]].ToString();

                                                        JSON JsonData = new JSON();
                                                        switch (valueType)
                                                        {
                                                            //Converting the list to an ienumerable, specifically json objects so they can be parsed properly
                                                            case "System.Collections.Generic.List`1[System.Object]":
                                                            //The Languages list holds plain strings
                                                            if (getKeys[i] != "Languages")
                                                            {
                                                                // Lists are stored wrapped in an object named after
                                                                // the key, so a list under Weapons becomes
                                                                // {"Weapons":[...]} in returnData. Languages is read
                                                                // as strings and every other list as JSON objects.
                                                                List<JSON> jsonValues = new List<JSON>(resultList.ToArray<JSON>(getKeys[i]));
                                                                JsonData[getKeys[i]] = jsonValues;
                                                                returnData.Add(getKeys[i], JsonData.serializedCompact);
                                                            }
                                                            else
                                                            {
                                                                List<string> stringValues = new List<string>(resultList.ToArray<string>(getKeys[i]));
                                                                JsonData[getKeys[i]] = stringValues;
                                                                returnData.Add(getKeys[i], JsonData.serializedCompact);
                                                            }
                                                            break;
                                                            case "WyrmTale.JSON":
                                                            JsonData[getKeys[i]] = resultList.ToJSON(getKeys[i]);
                                                            // Objects are stored unwrapped, unlike lists. The
                                                            // value just placed under the key is read back out
                                                            // and serialized alone, so an object under Workers
                                                            // is stored as {...} without a Workers wrapper.
                                                            returnData.Add(getKeys[i], JsonData.ToJSON(getKeys[i]).serializedCompact);
                                                            break;
                                                            default:
                                                            returnData.Add(getKeys[i], resultList.fields[getKeys[i]].ToString());
                                                            break;
                                                        }
                                                   }
                                                   // Every entry holds text, either JSON or the plain
                                                   // value, so callers parse it themselves.
                                                   successCallback(returnData);
                                               }, 
                                               (string error) =>
                                               {
                                                   // Panel 116 is shown, and errorCallback receives the
                                                   // original error text.
                                                   Debug.LogError("Failed to get title wide user data "+error);
                                                   ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "116");
                                                   errorCallback(error);
                                               }, dataJson, _cloudScriptFunctionName);
    }
    #endregion
}
