using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using WyrmTale;

// The client of the game's server. Wire protocol: each call is one HTTP POST of a JSON body (Content-Type
// application/json) to <base URL>/<path>; calls are sent in the order made, one at a time.
//   path  the call type's name ("OAuth", "Token", "Login", "ModifyUserWithCheck", ...), except
//         "ExecuteCloudscript/<folder>/<function>" and "Analytics/<endpoint>".
//   body  {"playerId": PlayerPrefs PlayerID or "", "sessionToken": the last one the server gave or "",
//          "udid": SystemInfo.deviceUniqueIdentifier, "facebookId" and "facebookToken" while signed in to Facebook,
//          "expiredToken": true|false (Token only), "data": the caller's JSON object, {} when it gives none}
//   reply a 2xx status and a JSON object, given as it is to the caller's ok; a 4xx/5xx status is a failure, and the
//         caller's err gets the reply's "error" field (e.g. "UserNoFound"), else the HTTP error text. A transfer that
//         gets no answer at all is tried again, RetryAttempts times, RetryDelay seconds apart.
// The client keeps the session token of a Token reply (response.sessionToken), and stores in PlayerPrefs PlayerID the
// player id named by a Token (response.playerId), Login (player.playerId) or LinkFacebook (playerId) reply.
// The base URL follows CurrentServerType; it is Local, this machine's server, when the environment variable
// HOUSEFLIP_SERVER holds that server's address (e.g. "http://127.0.0.1:5080").
public class HFServerClient : MonoBehaviour
{
    public enum ServerType { Dev, Production, Local }

    public static HFServerClient Instance { get; private set; }

    public ServerType CurrentServerType = ServerType.Production;
    public readonly HFServerCalls ServerCalls = new HFServerCalls();
    // How many of the calls queued when ForceProcessServerCalls was last called are not done yet.
    public int DoneForcingQueueCounter { get; private set; }

    const int RetryAttempts = 2;
    const float RetryDelay = 2f;
    const int TimeoutSeconds = 30;

    readonly Queue<(HFServerCallType type, Action<JSON> ok, Action<string> err, string data, string functionName)> queue =
        new Queue<(HFServerCallType, Action<JSON>, Action<string>, string, string)>();
    bool processing;
    string sessionToken = string.Empty;

    public static string LocalServer
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("HOUSEFLIP_SERVER");
            return string.IsNullOrEmpty(url) ? null : url.TrimEnd('/');
        }
    }

    string BaseURL
    {
        get
        {
            switch (CurrentServerType)
            {
                case ServerType.Dev: return "https://cloudscript-dev.example";
                case ServerType.Local: return LocalServer;
                default: return "https://cloudscript-prod-04.example";
            }
        }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (LocalServer != null)
        {
            CurrentServerType = ServerType.Local;
        }
    }

    public void MakeServerCall(HFServerCallType type, Action<JSON> ok, Action<string> err, string data = "", string functionName = "")
    {
        queue.Enqueue((type, ok, err, data, functionName));
        UpdateServerOutOfDate();
        if (!processing)
        {
            StartCoroutine(ProcessQueue());
        }
    }

    // Sends what is queued without waiting between retries; DoneForcingQueueCounter counts those calls down to 0.
    public void ForceProcessServerCalls()
    {
        DoneForcingQueueCounter = queue.Count;
        if (!processing && queue.Count > 0)
        {
            StartCoroutine(ProcessQueue());
        }
    }

    IEnumerator ProcessQueue()
    {
        processing = true;
        while (queue.Count > 0)
        {
            var call = queue.Peek();
            string url = BaseURL + "/" + call.type
                + ((call.type == HFServerCallType.ExecuteCloudscript || call.type == HFServerCallType.Analytics) && !string.IsNullOrEmpty(call.functionName) ? "/" + call.functionName : string.Empty);
            string body = null, error = null;
            JSON reply = null;
            try
            {
                body = RequestBody(call.type, call.data, call.functionName);
            }
            catch (Exception e)
            {
                error = "Bad request data: " + e.Message;
            }
            for (int attempt = 0; body != null; attempt++)
            {
                if (attempt > 0)
                {
                    float until = Time.time + RetryDelay;
                    while (Time.time < until && DoneForcingQueueCounter == 0)
                    {
                        yield return null;
                    }
                }
                UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(body)));
                request.SetRequestHeader("Content-Type", "application/json");
                request.timeout = TimeoutSeconds;
                yield return request.SendWebRequest();
                if (request.isNetworkError && attempt < RetryAttempts)
                {
                    request.Dispose();
                    continue;
                }
                error = ReadReply(request, out reply);
                request.Dispose();
                break;
            }
            if (error == null)
            {
                KeepSession(call.type, reply);
            }
            try
            {
                if (error == null)
                {
                    call.ok?.Invoke(reply);
                }
                else
                {
                    call.err?.Invoke(error);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            queue.Dequeue();
            if (DoneForcingQueueCounter > 0)
            {
                DoneForcingQueueCounter--;
            }
            UpdateServerOutOfDate();
        }
        processing = false;
    }

    string RequestBody(HFServerCallType type, string data, string functionName)
    {
        JSON body = new JSON();
        body["playerId"] = PlayerPrefs.GetString("PlayerID", string.Empty);
        body["sessionToken"] = sessionToken;
        body["udid"] = SystemInfo.deviceUniqueIdentifier;
        if (FB.IsLoggedIn)
        {
            body["facebookId"] = AccessToken.CurrentAccessToken.UserId;
            body["facebookToken"] = AccessToken.CurrentAccessToken.TokenString;
        }
        if (type == HFServerCallType.Token)
        {
            body["expiredToken"] = functionName == "true";
        }
        body["data"] = string.IsNullOrEmpty(data) ? new JSON() : new JSON { serialized = data };
        return body.serializedCompact;
    }

    // Null when the call succeeded (reply set), else the error for the caller.
    static string ReadReply(UnityWebRequest request, out JSON reply)
    {
        reply = null;
        if (request.isNetworkError)
        {
            return request.error;
        }
        JSON parsed = null;
        try
        {
            parsed = new JSON { serialized = request.downloadHandler.text ?? string.Empty };
        }
        catch (Exception e)
        {
            if (!request.isHttpError)
            {
                return "Bad reply from " + request.url + ": " + e.Message;
            }
        }
        if (request.isHttpError)
        {
            return parsed != null && parsed.ToString("error") != string.Empty ? parsed.ToString("error") : request.error;
        }
        reply = parsed;
        return null;
    }

    void KeepSession(HFServerCallType type, JSON reply)
    {
        string playerId = string.Empty;
        switch (type)
        {
            case HFServerCallType.Token:
                JSON response = reply.ToJSON("response");
                if (response.ToString("sessionToken") != string.Empty)
                {
                    sessionToken = response.ToString("sessionToken");
                }
                playerId = response.ToString("playerId");
                break;
            case HFServerCallType.Login:
                playerId = reply.ToJSON("player").ToString("playerId");
                break;
            case HFServerCallType.LinkFacebook:
                playerId = reply.ToString("playerId");
                break;
        }
        if (playerId != string.Empty)
        {
            PlayerPrefs.SetString("PlayerID", playerId);
        }
    }

    // The server is out of date while calls are still queued or on their way.
    void UpdateServerOutOfDate()
    {
        if (ManagerScript.S != null)
        {
            ManagerScript.S.ServerOutOfDate = queue.Count > 0;
        }
    }
}
