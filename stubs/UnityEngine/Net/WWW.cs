// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): a real HTTP request (GET, or POST with a form or bytes)
// started in the constructor; `yield return www` waits until it is done. Properties give what has arrived so far.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob job = new HttpJob();
        AssetBundle bundle;
        bool bundleLoaded;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            job.Start(url, postData == null ? "GET" : "POST", postData, headers, 0, null);
        }

        public string url { get; }
        public bool isDone { get { return job.done; } }
        public override bool keepWaiting { get { return !job.done; } }
        public float progress { get { return job.downloadProgress; } }
        public float uploadProgress { get { return job.uploadProgress; } }
        public int bytesDownloaded { get { return (int)job.received; } }
        public byte[] bytes { get { return job.done ? job.body : new byte[0]; } }
        public string text { get { return job.done ? Decode(job.body) : ""; } }
        // Null until done and on success; "404 Not Found" for an HTTP failure, else what kept the answer from coming.
        public string error
        {
            get
            {
                if (!job.done) return null;
                if (job.networkError != null) return job.networkError;
                return job.status >= 400 ? job.status + " " + job.reason : null;
            }
        }
        public AssetBundle assetBundle
        {
            get
            {
                if (!job.done || error != null) return null;
                if (!bundleLoaded) { bundleLoaded = true; bundle = AssetBundle.Open(job.body, AssetBundle.NameFromUrl(url), url); }
                return bundle;
            }
        }
        public void Dispose() { if (!job.done) job.Abort(); }

        internal static string Decode(byte[] data)
        {
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mimeType)> parts = new List<(string, byte[], string, string)>();
        readonly string boundary = "unity-" + Guid.NewGuid().ToString("N");
        bool containsFiles;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { parts.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\"")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            containsFiles = true;
            parts.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        // urlencoded while there is no binary data, multipart/form-data after.
        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", containsFiles ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };
            }
        }

        public byte[] data
        {
            get
            {
                if (!containsFiles)
                    return Encoding.UTF8.GetBytes(string.Join("&", parts.Select(p => Uri.EscapeDataString(p.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(p.data)))));
                var ms = new MemoryStream();
                void Text(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in parts)
                {
                    Text("--" + boundary + "\r\nContent-Type: " + p.mimeType + "\r\nContent-disposition: form-data; name=\"" + p.name + "\"");
                    if (p.fileName != null) Text("; filename=\"" + p.fileName + "\"");
                    Text("\r\n\r\n");
                    ms.Write(p.data, 0, p.data.Length);
                    Text("\r\n");
                }
                Text("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
