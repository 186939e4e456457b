// The HTTP transfer behind the stand-ins of UnityEngine.WWW and UnityWebRequest (Unity engine): real requests with
// HttpClient on the thread pool (file:// URLs read the file); the fields are set, then `done`, when the transfer ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class HttpJob
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AutomaticDecompression = DecompressionMethods.All }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool finished;

        public bool done { get { return finished; } }
        public long status;               // HTTP status; 0 when no answer came
        public string reason = "";
        public byte[] body = new byte[0];
        public string networkError;       // set when no HTTP answer came (connection, DNS, timeout, bad URL, missing file)
        public readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public long received, expected = -1, sent, toSend;

        public float downloadProgress { get { return finished ? 1f : expected > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / expected) : 0f; } }
        public float uploadProgress { get { return finished ? 1f : toSend == 0 ? 0f : Math.Min(1f, (float)sent / toSend); } }

        // Starts the transfer; onDone runs on the worker thread once the fields are set, before `done` turns true.
        public void Start(string url, string method, byte[] payload, IDictionary<string, string> headers, int timeoutSeconds, Action<HttpJob> onDone)
        {
            toSend = payload?.Length ?? 0;
            if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Task.Run(async () =>
            {
                try { await Run(url, method, payload, headers).ConfigureAwait(false); }
                catch (OperationCanceledException) { networkError = cts.IsCancellationRequested && !aborted ? "Request timeout" : "Request aborted"; }
                catch (Exception e) { networkError = Describe(e); }
                try { onDone?.Invoke(this); }
                catch (Exception e) { Debug.LogException(e); }
                finally { finished = true; }
            });
        }

        volatile bool aborted;
        public void Abort() { aborted = true; try { cts.Cancel(); } catch (ObjectDisposedException) { } }

        async Task Run(string url, string method, byte[] payload, IDictionary<string, string> headers)
        {
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) { networkError = "Cannot resolve destination host"; return; }
            if (uri.IsFile)
            {
                if (!File.Exists(uri.LocalPath)) { networkError = "Couldn't open file " + uri.LocalPath; return; }
                body = await File.ReadAllBytesAsync(uri.LocalPath, cts.Token).ConfigureAwait(false);
                received = expected = body.Length; status = 200; reason = "OK";
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) { networkError = "Unsupported protocol " + uri.Scheme; return; }
            using var request = new HttpRequestMessage(new HttpMethod(method), uri);
            string contentType = null;
            if (headers != null)
                foreach (var h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            if (payload != null)
            {
                var content = new ByteArrayContent(payload);
                content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                request.Content = content;
                sent = toSend;
            }
            using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token).ConfigureAwait(false);
            status = (int)response.StatusCode;
            reason = response.ReasonPhrase ?? response.StatusCode.ToString();
            foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
            foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
            expected = response.Content.Headers.ContentLength ?? -1;
            using Stream stream = await response.Content.ReadAsStreamAsync(cts.Token).ConfigureAwait(false);
            var buffer = new MemoryStream();
            var chunk = new byte[81920];
            int n;
            while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cts.Token).ConfigureAwait(false)) > 0)
            {
                buffer.Write(chunk, 0, n);
                Interlocked.Add(ref received, n);
            }
            body = buffer.ToArray();
        }

        // Unity's wording for the usual failures, else the exception's own message.
        static string Describe(Exception e)
        {
            for (Exception x = e; x != null; x = x.InnerException)
                if (x is SocketException s)
                    switch (s.SocketErrorCode)
                    {
                        case SocketError.HostNotFound: case SocketError.NoData: case SocketError.TryAgain: return "Cannot resolve destination host";
                        case SocketError.ConnectionRefused: case SocketError.HostUnreachable: case SocketError.NetworkUnreachable: return "Cannot connect to destination host";
                        case SocketError.ConnectionReset: return "Connection reset by peer";
                    }
            return e.GetBaseException().Message;
        }
    }
}
