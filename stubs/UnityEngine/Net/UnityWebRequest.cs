// Stand-in for UnityEngine.Networking.UnityWebRequest and its download/upload handlers (Unity engine): a real HTTP request
// sent by SendWebRequest (or the legacy Send); the returned operation is done when the answer has arrived (its `completed`
// event is raised on the worker thread). Asset bundles are zip archives (see AssetBundle.cs); nothing is cached.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        HttpJob job;
        volatile bool finished;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (var h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }
        public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0u); }
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null); }
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, version, crc), null); }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, hash, crc), null); }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        // Seconds before the request gives up; 0 waits for ever.
        public int timeout { get; set; }
        public bool isModifiable { get { return job == null; } }
        public bool isDone { get { return finished; } }
        public bool isNetworkError { get { return finished && job.networkError != null; } }
        public bool isHttpError { get { return finished && job.networkError == null && job.status >= 400; } }
        // Null until done and on success; "HTTP/1.1 404 Not Found" for an HTTP failure, else what kept the answer from coming.
        public string error
        {
            get
            {
                if (!finished) return null;
                if (job.networkError != null) return job.networkError;
                if (job.status >= 400) return "HTTP/1.1 " + job.status + " " + job.reason;
                return downloadHandler?.failure;
            }
        }
        public long responseCode { get { return job == null ? -1 : job.status; } }
        public float downloadProgress { get { return job == null ? -1f : job.downloadProgress; } }
        public float uploadProgress { get { return job == null ? -1f : job.uploadProgress; } }
        public ulong downloadedBytes { get { return job == null ? 0 : (ulong)job.received; } }

        public void SetRequestHeader(string name, string value)
        {
            if (job != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            requestHeaders[name] = value;
        }
        public string GetRequestHeader(string name) { return requestHeaders.TryGetValue(name, out string v) ? v : null; }
        public string GetResponseHeader(string name) { return finished && job.responseHeaders.TryGetValue(name, out string v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { return finished ? new Dictionary<string, string>(job.responseHeaders) : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (job != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request cannot be sent again");
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            job = new HttpJob();
            var headers = new Dictionary<string, string>(requestHeaders);
            byte[] body = uploadHandler?.data;
            if (body != null && !headers.ContainsKey("Content-Type") && uploadHandler.contentType != null) headers["Content-Type"] = uploadHandler.contentType;
            if (body == null && (method == kHttpVerbPOST || method == kHttpVerbPUT)) body = new byte[0];
            DownloadHandler handler = downloadHandler;
            job.Start(url, method, body, headers, timeout, j =>
            {
                handler?.Receive(j.networkError == null && j.status < 400, j.body);
                finished = true;
                op.Complete();
            });
            return op;
        }
        [Obsolete("Use SendWebRequest.")]
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        public void Abort() { job?.Abort(); }
        public void Dispose()
        {
            if (job != null && !finished) job.Abort();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] bytes;
        volatile bool done;
        internal string failure;

        public bool isDone { get { return done; } }
        public byte[] data { get { return GetData(); } }
        public string text { get { return GetText(); } }
        protected virtual byte[] GetData() { return bytes; }
        protected virtual string GetText() { return bytes == null ? null : WWW.Decode(bytes); }

        // Runs on the worker thread when the answer has arrived (the body of an HTTP error too).
        internal virtual void Receive(bool success, byte[] body) { bytes = body; done = true; }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string url;
        List<(string path, byte[] data)> entries;
        AssetBundle bundle;

        public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { this.url = url; }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { this.url = url; }

        protected override byte[] GetData() { throw new NotSupportedException("Raw data access is not supported for asset bundles"); }
        protected override string GetText() { throw new NotSupportedException("String access is not supported for asset bundles"); }

        internal override void Receive(bool success, byte[] body)
        {
            if (success)
            {
                entries = AssetBundle.ReadEntries(body);
                if (entries == null) failure = "Failed to read data for the AssetBundle '" + url + "'.";
            }
            base.Receive(success, null);
        }

        // Null until the download is done, or when it failed.
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && entries != null && isDone) bundle = AssetBundle.FromEntries(entries, AssetBundle.NameFromUrl(url));
                return bundle;
            }
        }
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (!(www.downloadHandler is DownloadHandlerAssetBundle h)) throw new NullReferenceException("The UnityWebRequest has no DownloadHandlerAssetBundle");
            return h.assetBundle;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data { get { return payload; } }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; contentType = "application/octet-stream"; }
    }
}
