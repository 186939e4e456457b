/*
 * Wraps account calls to HFServerClient: one fetches account info, and two link or unlink a
 * Facebook account. The Facebook calls retry by calling themselves from their error lambdas. Each
 * counts failures in its own static counter, which is reset on success and when giving up, and
 * errorTryTimes sets the limit for both.
 */
using System.Xml.Serialization;
using UnityEngine;

using WyrmTale;
using System;

public class HFServerCalls 
{
    private static int errorTryTimes;

	/// <summary>
	/// The reply is cast to HFUserAccountInfo and delivered through successCallback. The method
	/// also returns the instance it created before the call.
	/// </summary>
	public HFUserAccountInfo GetUserAccountInfo(Action<HFUserAccountInfo> successCallback=null,Action<string> errorCallback=null)
	{
		HFUserAccountInfo hfUserAccountInfo=new HFUserAccountInfo();
        HFServerClient.Instance.MakeServerCall(HFServerCallType.UserAccountInfo,(result) =>
		{
			hfUserAccountInfo = (HFUserAccountInfo)result;
			if(successCallback!=null)
			{
                successCallback(hfUserAccountInfo);
			}
            Debug.Log(DebugInfo.ColorString("hfUserAccountInfo.accountInfo: " + hfUserAccountInfo.UserAccountInfo.ToString(), Color.magenta));
		},
			(string error)=>
			{
				DebugInfo.LogError("GetUserAccountInfo error: "+error.ToString(), Color.magenta);
				if(errorCallback!=null)
				{
                    errorCallback(error);
				}
			},string.Empty,string.Empty);
		return hfUserAccountInfo;
	}

    /// <summary>
    /// The counter is static, so overlapping unlink attempts share it.
    /// </summary>
    static int UnlinkFacebookErrorTimes = 0;
    public void UnlinkFacebookAccount(Action successCallback=null,Action<string> errorCallback=null)
    {
        HFServerClient.Instance.MakeServerCall(HFServerCallType.UnlinkFacebook, (result) =>
        {
            #region DEBUG
            Debug.Log("successful unlinked");
            #endregion
            if (successCallback != null)
            {
                successCallback();
            }
            UnlinkFacebookErrorTimes = 0;
        },
        (string error) =>
        {
            UnlinkFacebookErrorTimes++;
            // Retries while the failure count is below errorTryTimes. With errorTryTimes at 3,
            // failures 1 and 2 retry, and the third shows panel 117, resets the count and calls
            // errorCallback.
            if (UnlinkFacebookErrorTimes < errorTryTimes)
            {
                UnlinkFacebookAccount(successCallback, errorCallback);
            }
            else
            {
                Debug.LogError("Failed to unlink Facebook account " + error);
                ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "117");
                UnlinkFacebookErrorTimes = 0;
                if (errorCallback != null)
                {
                    errorCallback(error);

                }
            }
        },string.Empty,string.Empty);
    }

    static int LinkFacebookErrorTimes = 0;
    static void LinkFacebookAccount( Action successCallback = null, Action<string> errorCallback = null)
    {
        HFServerClient.Instance.MakeServerCall(HFServerCallType.LinkFacebook,(result)=>
        {
            if (successCallback != null)
            {
                successCallback();
            }
            LinkFacebookErrorTimes = 0;
        },
        (string error) =>
        {
            LinkFacebookErrorTimes++;
            if (LinkFacebookErrorTimes < errorTryTimes)
            {
                LinkFacebookAccount(successCallback, errorCallback);
            }
            else
            {
                // After the last try, AccountAlreadyLinked and LinkedAccountIsAlreadyClaimed skip
                // the log and panel 118, but errorCallback still receives them.
                if (error != "AccountAlreadyLinked" && error.ToString() != "LinkedAccountIsAlreadyClaimed")
                {
                    Debug.LogError("Failed to link Facebook account " + error);
                    ManagerUIScript.S.ShowGuidePurchasePanel("Disconnect", "118");
                }
                LinkFacebookErrorTimes = 0; 
                if (errorCallback != null)
                {
                    errorCallback(error);

                }
            }
        },string.Empty,string.Empty);
    }
}
