/*
 * Static wrappers that turn game requests into HFServerClient.Instance.MakeServerCall requests,
 * each with one delegate for a reply and one for an error. These requests cover receipt checks,
 * currency, login, Facebook linking, friends, user data and analytics. Where a body is needed, the
 * method builds a JSON object, serializes it compactly and passes it as the data argument; the
 * reply delegate then reads nested response fields into typed results for the caller. Most failure
 * paths log, show the "Disconnect" guide panel with a numeric code and then call errorCallback.
 * Login flows chain calls: IOSDeviceLogin_Server requests OAuth and then Token,
 * LoginWithFacebook_Server runs it before LinkFacebook, and several successes wait on
 * HF_UpdateCurrentUDID. The Facebook friends flow passes its caller's callback through a static
 * field.
 */
using Facebook.Unity;
using Fabric.Crashlytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;
public class CloudStorageDataManagerServerCallsServer : CloudStorageDataManager
{
	private static FacebookDelegate<IGraphResult> friendsListGraphResult;

	private static HF_ErrorCallback friendsListErrorCallback;

	private static Action<JSON> friendQueryResult;

	private static Action<string> friendQueryError;

	/// <summary>
	/// Holds the callback from the latest GetFriendsList_Server call until the Graph reply reaches
	/// GetFriendsList; a second request made before the first finishes overwrites it, so both
	/// replies go to the newer callback.
	/// </summary>
	private static GetFriendsListSuccessCallback friendsListSuccessCallback = null;

	/// <summary>
	/// Sends the receipt, the lowercased platform name and the product id as a ValidatePurchase
	/// call; success requires a "heartsRewarded" field, which is parsed with int.Parse and passed
	/// on as the heart count.
	/// </summary>
	public static void RecieptValidation_Server(string receiptData, string productId, CloudStorageReceiptValidationIOSSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		JSON jSON = new JSON();
		jSON.fields.Add("receipt", receiptData);
		jSON.fields.Add("platform", ManagerScript.GetPlatformName().ToLower());
		jSON.fields.Add("productId", productId);
		string data = jSON.serializedCompact;
		HFServerClient.Instance.MakeServerCall(HFServerCallType.ValidatePurchase, delegate (JSON result)
		{
			string value2 = string.Empty;
			// A reply without this field counts as a failure even though the server call itself
			// succeeded, so the caller gets errorCallback with a fixed message.
			if (Utilities.TryGetValue<string>(result.fields, "heartsRewarded", out value2))
			{
				Debug.Log("receipt validating success!");
				successCallback(int.Parse(value2));
			}
			else
			{
				Debug.Log("Failed to get Receipt validation: Missing hearts rewarded field in response");
				errorCallback("Missing hearts rewarded field in response");
			}
		}, delegate (string error)
		{
			Debug.Log("Failed to get Receipt validation " + error);
			errorCallback(error);
		}, data);
	}

	/// <summary>
	/// The body carries the action, the lowercased currency name and the amount as text. On
	/// "_SUCCESS", the new balance is read from userVirtualCurrency under the same lowercased name,
	/// while currencyChanging repeats the requested amount rather than a server value. Example:
	/// "HT" with amount 5 sends type "ht" and reads userVirtualCurrency["ht"].
	/// </summary>
	public static void ChangeUserVirtualCurrency_Server(string currencyName, int amount, string action, CloudStorageChangeUserVirtualCurrencySuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		JSON jSON = new JSON();
		jSON.fields.Add("action", action);
		jSON.fields.Add("type", currencyName.ToLower());
		jSON.fields.Add("amount", amount.ToString());
		string data = jSON.serializedCompact;
		HFServerClient.Instance.MakeServerCall(HFServerCallType.VirtualCurrency, delegate (JSON result)
		{
			// Only the exact status "_SUCCESS" counts as success; any other status goes to
			// errorCallback as its own text, after the panel with code "28".
			if (result.fields["status"].ToString() == "_SUCCESS")
			{
				CloudStorageCurrencyInformation cloudStorageCurrencyInformation = new CloudStorageCurrencyInformation();
				cloudStorageCurrencyInformation.currencyName = currencyName;
				cloudStorageCurrencyInformation.currentBalance = int.Parse(((JSON)result.fields["userVirtualCurrency"]).fields[currencyName.ToLower()].ToString());
				cloudStorageCurrencyInformation.currencyChanging = amount;
				successCallback(cloudStorageCurrencyInformation);
			}
			else
			{
				Debug.LogError("Failed to add user virtual currency " + result.fields["status"].ToString());
				ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "28");
				errorCallback(result.fields["status"].ToString());
			}
		}, delegate (string error)
		{
			Debug.LogError("Failed to add user virtual currency " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "89");
			errorCallback(error);
		}, data);
	}

	/// <summary>
	/// The request body always carries type "ht" whatever the list holds. The reply's
	/// userVirtualCurrency object is then read once for each requested name, lowercased, so the
	/// results keep the order of currencyNameList, and an empty list gives an empty result.
	/// </summary>
	public static void GetUserVirtualCurrency_Server(List<string> currencyNameList, CloudStorageGetUserVirtualCurrencySuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		JSON jSON = new JSON();
		jSON.fields.Add("type", "ht");
		string data = jSON.serializedCompact;
		HFServerClient.Instance.MakeServerCall(HFServerCallType.VirtualCurrency, delegate (JSON result)
		{
			List<CloudStorageCurrencyInformation> list = new List<CloudStorageCurrencyInformation>();
			for (int i = 0; i < currencyNameList.Count; i++)
			{
				CloudStorageCurrencyInformation cloudStorageCurrencyInformation = new CloudStorageCurrencyInformation();
				cloudStorageCurrencyInformation.currencyName = currencyNameList[i];
				cloudStorageCurrencyInformation.currentBalance = int.Parse(((JSON)result.fields["userVirtualCurrency"]).fields[currencyNameList[i].ToLower()].ToString());
				list.Add(cloudStorageCurrencyInformation);
			}
			successCallback(list);
		}, delegate (string error)
		{
			Debug.LogError("Failed to get user virtual currency " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "90");
			errorCallback(error);
		}, data);
	}

	/// <summary>
	/// Sends a Login call and, on "_SUCCESS", builds the account info from the reply's "player"
	/// object. It also stores the player id in ManagerScript.S.PlayerPlayfabID. Both success paths
	/// set serverLoggedIn before successCallback runs.
	/// </summary>
	public static void GetPlayerAccountInfo_Server(bool checkUDID, CloudStorageGetAccountInfoSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		HFServerClient.Instance.MakeServerCall(HFServerCallType.Login, delegate (JSON result)
		{
			if (result.fields["status"].ToString() == "_SUCCESS")
			{
				Debug.Log("Starting login...");
				CloudStorageUserAccountInfo newAccountInfo = default(CloudStorageUserAccountInfo);
				newAccountInfo.userName = string.Empty;
				newAccountInfo.PlayfabId = ((JSON)result.fields["player"]).fields["playerId"].ToString();
				string text = string.Empty;
				Debug.Log("Got playerId: " + newAccountInfo.PlayfabId);
				Debug.Log("Player: " + result.fields["player"].ToString());
				Debug.Log("AccountInfoObject: " + ((JSON)result.fields["player"]).fields["accountInfo"].ToString());
				Debug.Log("Location: " + ((JSON)((JSON)((JSON)result.fields["player"]).fields["accountInfo"]).fields["location"]).ToString());
				// An empty facebookInfo object means no linked account, so text stays empty.
				if (((JSON)((JSON)((JSON)result.fields["player"]).fields["accountInfo"]).fields["facebookInfo"]).fields.Count > 0)
				{
					text = ((JSON)((JSON)((JSON)result.fields["player"]).fields["accountInfo"]).fields["facebookInfo"]).fields["facebookId"].ToString();
				}
				Debug.Log("Got facebookID");
				// The id "0" is also treated as no Facebook account: "0" becomes "", and an empty
				// text stays "".
				if (text != "0")
				{
					newAccountInfo.FacebookId = text;
				}
				else
				{
					newAccountInfo.FacebookId = string.Empty;
				}
				newAccountInfo.GameCenterId = string.Empty;
				ManagerScript.S.PlayerPlayfabID = newAccountInfo.PlayfabId;
				// Only the presence of "token" in the reply is checked; its value is not read
				// here.
				if (result.fields.ContainsKey("token"))
				{
					AnalyticsManager.S.NewPlayerCreated();
				}
				newAccountInfo.userData = (JSON)((JSON)result.fields["player"]).fields["userData"];
				newAccountInfo.virtualCurrency = (JSON)((JSON)result.fields["player"]).fields["userVirtualCurrency"];
				newAccountInfo.userInventory = new List<string>(((JSON)result.fields["player"]).ToArray<string>("userInventory"));
				Debug.Log("Finishing login...");
				// With checkUDID, success waits for the UDID push to finish, and the return stops
				// the direct success path below from also calling successCallback.
				if (checkUDID)
				{
					HF_UpdateCurrentUDID(delegate
					{
						Debug.Log("UDID " + GetPlayerUDID() + " pushed to server");
						serverLoggedIn = true;
						successCallback(newAccountInfo);
					}, delegate (string error2)
					{
						Debug.LogError("Failed to login using UDID");
						Crashlytics.RecordCustomException("Failed to login using UDID", "HF Update Current UDID failed", Environment.StackTrace);
						ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "120");
						errorCallback(error2);
					});
					return;
				}
				Debug.Log("UDID " + GetPlayerUDID() + " pushed to server");
				serverLoggedIn = true;
				successCallback(newAccountInfo);
			}
			else
			{
				Debug.LogError("GetUserAccountInfo error: " + result.fields["status"].ToString());
				ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "88");
				errorCallback(result.fields["status"].ToString());
			}
		}, delegate (string error)
		{
			DebugInfo.LogError("GetUserAccountInfo error: " + error.ToString(), Color.magenta);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "91");
			errorCallback(error);
		});
	}

	/// <summary>
	/// Requests an OAuth token first; only when response.result.status is "_OK" does it make the
	/// Token call. The Token reply's status picks the path. "EXISTING_USER" pushes the UDID before
	/// success. "_FAIL_NO_EXISTING_USER" clears the stored player id and requests a fresh Token.
	/// Any other status is treated as a new user and succeeds at once.
	/// </summary>
	public static void IOSDeviceLogin_Server(CloudStorageIOSDeviceLoginSuccessCallback successCallback, HF_ErrorCallback errorCallback, bool expiredToken)
	{
		HFServerClient.Instance.MakeServerCall(HFServerCallType.OAuth, delegate (JSON resultToken)
		{
			if (((JSON)((JSON)resultToken.fields["response"]).fields["result"]).fields["status"].ToString() == "_OK")
			{
				HFServerClient.Instance.MakeServerCall(HFServerCallType.Token, delegate (JSON result)
				{
					// Set on every Token reply, before its status is examined.
					isURLSet = true;
					if (((JSON)result.fields["response"]).fields["status"].ToString() != "EXISTING_USER")
					{
						if (((JSON)result.fields["response"]).fields["status"].ToString() == "_FAIL_NO_EXISTING_USER")
						{
							Debug.Log("User does not exist!");
							// Both the PlayerPrefs copy and the in-memory copy of the player id
							// are cleared before the second Token request, whose reply body is not
							// read.
							PlayerPrefs.SetString("PlayerID", string.Empty);
							ManagerScript.S.PlayerPlayfabID = string.Empty;
							HFServerClient.Instance.MakeServerCall(HFServerCallType.Token, delegate
							{
								Debug.Log("Retrieved new user session key due to user not exisiting on server");
								successCallback();
							}, delegate (string error)
							{
								Debug.LogError("Failed to login using UDID " + error);
								Crashlytics.RecordCustomException("Failed to login using UDID", error, Environment.StackTrace);
								ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "123");
								errorCallback(error);
							});
						}
						else
						{
							Debug.Log("New user detected!");
							successCallback();
						}
					}
					else
					{
						Debug.Log("logged in. Id: " + ManagerScript.S.PlayerPlayfabID);
						HF_UpdateCurrentUDID(delegate
						{
							Debug.Log("UDID " + GetPlayerUDID() + " pushed to server");
							// Restores the Facebook UI state from PlayerPrefs, where 1 means
							// connected; if the key was never written, the UI is left untouched.
							if (PlayerPrefs.HasKey("IsConnectedToFacebook"))
							{
								ManagerUIScript.S.ConnectedToFacebook(PlayerPrefs.GetInt("IsConnectedToFacebook") == 1);
							}
							successCallback();
						}, delegate (string error2)
						{
							Debug.LogError("Failed to login using UDID");
							Crashlytics.RecordCustomException("Failed to login using UDID", "HF Update Current UDID failed", Environment.StackTrace);
							ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "92");
							errorCallback(error2);
						});
					}
				}, delegate (string error)
				{
					Debug.LogError("Failed to login using UDID " + error);
					Crashlytics.RecordCustomException("Failed to login using UDID", error, Environment.StackTrace);
					ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "93");
					errorCallback(error);
				}, string.Empty, expiredToken.ToString().ToLower());
			}
			else
			{
				// Only logs here; neither successCallback nor errorCallback is invoked for a
				// status other than "_OK".
				Debug.LogError("Player id does not exist, requesting server for a new account.");
			}
		}, delegate (string errorToken)
		{
			Debug.LogError("Failed to get OAuth token " + errorToken);
			Crashlytics.RecordCustomException("Failed to get OAuth token", errorToken, Environment.StackTrace);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "29");
			errorCallback(errorToken);
		});
	}

	/// <summary>
	/// Runs the device login with expiredToken false and sends LinkFacebook only after that login
	/// succeeds. On "_SUCCESS" it adopts the returned playerId, pushes the UDID, and then stores
	/// IsConnectedToFacebook as 1. Each failure path stores 0 and marks the UI disconnected.
	/// </summary>
	public static void LoginWithFacebook_Server(AccessToken token, CloudStorageFacebookLoginSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		Debug.Log("Calling facebook link server call!");
		IOSDeviceLogin_Server(delegate
		{
			HFServerClient.Instance.MakeServerCall(HFServerCallType.LinkFacebook, delegate (JSON resultFacebook)
			{
				if (resultFacebook.fields["status"].ToString() == "_SUCCESS")
				{
					Debug.Log("successful login:" + resultFacebook.fields["playerId"].ToString());
					ManagerScript.S.PlayerPlayfabID = resultFacebook.fields["playerId"].ToString();
					HF_UpdateCurrentUDID(delegate
					{
						Debug.Log("UDID " + GetPlayerUDID() + " pushed to server");
						serverLoggedIn = true;
						// successCallback runs before the UI flag, the PlayerPrefs value and the
						// options menu are updated, so the caller still sees the old values while
						// it runs.
						successCallback();
						DebugInfo.LogError(resultFacebook.fields["playerId"].ToString());
						ManagerUIScript.S.ConnectedToFacebook(true);
						PlayerPrefs.SetInt("IsConnectedToFacebook", 1);
						ManagerUIScript.S.OptionsMenuReset();
					}, delegate (string error2)
					{
						Debug.LogError("Failed to login to Facebook");
						Crashlytics.RecordCustomException("Failed to login to Facebook", "HF Update Current UDID failed", Environment.StackTrace);
						ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "94");
						ManagerUIScript.S.ConnectedToFacebook(false);
						PlayerPrefs.SetInt("IsConnectedToFacebook", 0);
						errorCallback(error2);
					});
				}
				else
				{
					Debug.LogError("Failed to link Facebook");
					Crashlytics.RecordCustomException("Failed to login to Facebook", "Link Facebook failed", Environment.StackTrace);
					ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "26");
					// A non-success status also logs the Facebook SDK session out, which the
					// transport-error path below does not do.
					FB.LogOut();
					ManagerUIScript.S.ConnectedToFacebook(false);
					PlayerPrefs.SetInt("IsConnectedToFacebook", 0);
					errorCallback("Failed to link facebook");
				}
			}, delegate (string errorFacebook)
			{
				Debug.Log("Error logging in: " + errorFacebook);
				Crashlytics.RecordCustomException("Facebook Error", errorFacebook, Environment.StackTrace);
				Debug.LogError("Failed to login to Facebook " + errorFacebook);
				ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "95");
				ManagerUIScript.S.ConnectedToFacebook(false);
				PlayerPrefs.SetInt("IsConnectedToFacebook", 0);
				errorCallback(errorFacebook);
			});
		}, delegate (string error)
		{
			// Device-login errors are forwarded unchanged; that method has already shown its own
			// panel.
			errorCallback(error);
		}, false);
	}

	/// <summary>
	/// The reply body is ignored on success. The errors "AccountAlreadyLinked" and
	/// "LinkedAccountIsAlreadyClaimed" skip the log and the panel, but they still reach
	/// errorCallback.
	/// </summary>
	public static void LinkFacebook_Server(AccessToken token, HF_SuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		HFServerClient.Instance.MakeServerCall(HFServerCallType.LinkFacebook, delegate
		{
			successCallback();
		}, delegate (string error)
		{
			if (error != "AccountAlreadyLinked" && error != "LinkedAccountIsAlreadyClaimed")
			{
				Debug.LogError("Failed to link facebook account " + error);
				ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "96");
			}
			errorCallback(error);
		});
	}

	/// <summary>
	/// Stores the caller's callback and asks the Facebook Graph API for /me/friends; the reply
	/// arrives in GetFriendsList.
	/// </summary>
	public static void GetFriendsList_Server(GetFriendsListSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		friendsListSuccessCallback = successCallback;
		FB.API("/me/friends", HttpMethod.GET, (FacebookDelegate<IGraphResult>)GetFriendsList);
	}

	/// <summary>
	/// On "_SUCCESS", returns the server's friendsList, or an empty list when that key is absent.
	/// Any other status still calls successCallback, with numFriends empty strings; for example, 3
	/// gives ["", "", ""]. That way the list stays the same length as the Facebook list that
	/// GetFriendsList pairs it with.
	/// </summary>
	public static void GetFriends(int numFriends, GetFriendsSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		HFServerClient.Instance.MakeServerCall(HFServerCallType.ReturnFriends, delegate (JSON result)
		{
			if (result.ToString("status") == "_SUCCESS")
			{
				List<string> list = new List<string>();
				if (result.fields.ContainsKey("friendsList"))
				{
					list = new List<string>(result.ToArray<string>("friendsList"));
					Debug.Log("Found number of friends: " + list.Count);
					foreach (string item in list)
					{
						Debug.Log("Friend ID: " + item);
					}
				}
				else
				{
					Debug.Log("No friends found.");
				}
				successCallback(list);
			}
			else
			{
				List<string> list2 = new List<string>();
				for (int i = 0; i < numFriends; i++)
				{
					list2.Add(string.Empty);
				}
				successCallback(list2);
			}
		}, delegate (string error)
		{
			Debug.LogError("Failed to get friends " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "119");
			errorCallback(error);
		});
	}

	/// <summary>
	/// Reads the Graph reply's "data" array, where each entry is a dictionary with "id" and "name",
	/// into two parallel lists. It then asks GetFriends for the matching server ids and pairs them
	/// by index. Example: Facebook friends [A, B] and server ids ["p1", "p2"] give A with p1 and B
	/// with p2.
	/// </summary>
	private static void GetFriendsList(IGraphResult graphResult)
	{
		List<object> list = (List<object>)((IResult)graphResult).ResultDictionary["data"];
		Debug.Log("Found friends on Facebook, number of friends: " + list.Count);
		List<string> facebookIDs = new List<string>();
		List<string> facebookNames = new List<string>();
		for (int num = 0; num < list.Count; num++)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)list[num];
			facebookIDs.Add((string)dictionary["id"]);
			facebookNames.Add((string)dictionary["name"]);
		}
		GetFriends(facebookIDs.Count, delegate (List<string> result)
		{
			List<FriendData> list2 = new List<FriendData>();
			// result.Count must not exceed the Facebook list's length, because facebookNames and
			// facebookIDs are indexed with the same i.
			for (int i = 0; i < result.Count; i++)
			{
				FriendData friendData = new FriendData();
				FacebookData facebookData = new FacebookData();
				friendData.friendId = result[i];
				friendData.titleDisplayName = facebookNames[i];
				facebookData.facebookId = facebookIDs[i];
				facebookData.fullName = facebookNames[i];
				friendData.facebookInfo = facebookData;
				Debug.Log("Got friend " + facebookIDs[i] + " " + facebookNames[i] + " " + result[i]);
				list2.Add(friendData);
			}
			// Uses the stored static callback instead of a parameter, so the most recently
			// registered caller receives the list.
			friendsListSuccessCallback(list2);
		}, delegate (string error)
		{
			// This error path only logs and shows the panel; no caller callback is invoked.
			Debug.LogError("Failed to get friends " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "97");
		});
	}

	/// <summary>
	/// Normalizes each key by dropping one trailing digit and lowercasing it; for example, "Level3"
	/// becomes "level" and "Slot12" becomes "slot1". Each key must be non-empty, since
	/// Substring(Length - 1) needs at least one character. getUserId is sent only when playFabId is
	/// not null.
	/// </summary>
	public static void GetUserData_Server(List<string> keys, CloudStorageGetUserDataSuccessCallback successCallback, HF_ErrorCallback errorCallback, string playFabId = null)
	{
		// Works on a copy, so the caller's list keeps its original keys.
		List<string> list = new List<string>(keys);
		for (int i = 0; i < list.Count; i++)
		{
			int result = -1;
			if (int.TryParse(list[i].Substring(list[i].Length - 1, 1), out result))
			{
				list[i] = list[i].Remove(list[i].Length - 1, 1);
			}
			list[i] = list[i].ToLower();
		}
		JSON jSON = new JSON();
		jSON.fields.Add("keys", list);
		if (playFabId != null)
		{
			jSON.fields.Add("getUserId", playFabId);
		}
		string data = jSON.serializedCompact;
		HFServerClient.Instance.MakeServerCall(HFServerCallType.ReturnUserData, delegate (JSON result)
		{
			JSON jSON2 = new JSON();
			jSON2 = result.ToJSON("userData");
			Dictionary<string, CloudStorageUserData> dictionary = new Dictionary<string, CloudStorageUserData>();
			foreach (string key in jSON2.fields.Keys)
			{
				CloudStorageUserData cloudStorageUserData = new CloudStorageUserData();
				// Reply keys come back with their first letter uppercased, so "level" becomes
				// "Level", and the trailing digit removed in the request is not restored.
				string key2 = char.ToUpper(key[0]) + key.Substring(1);
				// Values that are JSON objects are serialized whole; for any other value the cast
				// throws, and the catch stores its ToString text instead.
				try
				{
					JSON jSON3 = new JSON();
					jSON3 = (JSON)jSON2.fields[key];
					cloudStorageUserData.Value = jSON3.serialized;
				}
				catch
				{
					cloudStorageUserData.Value = jSON2.fields[key].ToString();
				}
				// Add throws if two reply keys differ only in the case of their first letter,
				// because both map to the same key.
				dictionary.Add(key2, cloudStorageUserData);
			}
			successCallback(dictionary);
		}, delegate (string error)
		{
			Debug.LogError("Failed to login to get user data from server " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "98");
			errorCallback(error);
		}, data);
	}

	/// <summary>
	/// Reads player.userData with the same first-letter capitalization and object-or-text handling
	/// as GetUserData_Server. It then parses three balances from player.userVirtualCurrency: "ch"
	/// into Capital, "ht" into Hearts and "sw" into Sweat.
	/// </summary>
	public static void GetCombinedPlayerUserInfo_Server(CloudStorageGetCombinedUserDataInfoSuccessCallback successCallback, HF_ErrorCallback errorCallback)
	{
		HFServerClient.Instance.MakeServerCall(HFServerCallType.ReturnCombinedUserInfo, delegate (JSON result)
		{
			CloudStorageCombinedUserData cloudStorageCombinedUserData = new CloudStorageCombinedUserData();
			JSON jSON = new JSON();
			jSON = (JSON)((JSON)result.fields["player"]).fields["userData"];
			Dictionary<string, CloudStorageUserData> dictionary = new Dictionary<string, CloudStorageUserData>();
			foreach (string key in jSON.fields.Keys)
			{
				CloudStorageUserData cloudStorageUserData = new CloudStorageUserData();
				string key2 = char.ToUpper(key[0]) + key.Substring(1);
				try
				{
					JSON jSON2 = new JSON();
					jSON2 = (JSON)jSON.fields[key];
					cloudStorageUserData.Value = jSON2.serialized;
				}
				catch
				{
					cloudStorageUserData.Value = jSON.fields[key].ToString();
				}
				dictionary.Add(key2, cloudStorageUserData);
			}
			cloudStorageCombinedUserData.UserData = dictionary;
			cloudStorageCombinedUserData.Capital = int.Parse(((JSON)((JSON)result.fields["player"]).fields["userVirtualCurrency"]).fields["ch"].ToString());
			cloudStorageCombinedUserData.Hearts = int.Parse(((JSON)((JSON)result.fields["player"]).fields["userVirtualCurrency"]).fields["ht"].ToString());
			cloudStorageCombinedUserData.Sweat = int.Parse(((JSON)((JSON)result.fields["player"]).fields["userVirtualCurrency"]).fields["sw"].ToString());
			successCallback(cloudStorageCombinedUserData);
		}, delegate (string error)
		{
			Debug.LogError("Failed to login to get combined user data from server " + error);
			ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "25");
			errorCallback(error);
		});
	}

	/// <summary>
	/// Does nothing when the server client instance is missing. Otherwise it copies each body pair
	/// into a JSON object and sends it with the endpoint as the extra argument. Success is ignored
	/// and errors are only logged, with no panel and no callback.
	/// </summary>
	public static void SendAnalyticsEvent_Server(string endpoint, Dictionary<string, string> body)
	{
		if (!(HFServerClient.Instance == null))
		{
			JSON jSON = new JSON();
			foreach (string key in body.Keys)
			{
				jSON.fields.Add(key, body[key]);
			}
			string data = jSON.serializedCompact;
			HFServerClient.Instance.MakeServerCall(HFServerCallType.Analytics, delegate
			{
			}, delegate (string error)
			{
				DebugInfo.LogError("Analytics error: " + error.ToString(), Color.magenta);
			}, data, endpoint);
		}
	}
}
