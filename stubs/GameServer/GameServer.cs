// Stand-in for the game's server: the houseflipinit text service, the asset-bundle host and the cloud-script back end that
// HFServerClient talks to (wire protocol: src/WyrmTale/_Scripts/Managers/CloudStorageManagers/HFServerClient.cs). A small
// HTTP/1.1 server on 127.0.0.1 that keeps accounts, balances, user data and title data in memory; each call's answer
// follows from the request and that state (GameServer.Calls.cs). The game data it serves is the repo's src/Data:
//   GameText/<language>.json  {<table>: {key: text}}, houseflipinit's gameText (a language without a file gets english)
//   TitleData.json            the title data (userData/getTitleData) and the prices and rewards the calls apply
//   Bundles/<bundle>/...      one folder per asset bundle, zipped on request, its files as entries in path order
// GET <Url>/bundles/<platform>/<bundle> is a bundle, GET <Url>/bundles/<platform>/<platform> (or an empty platform) the manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public sealed partial class GameServer : IDisposable
{
    static readonly string[] Platforms = { "Android", "iOS", "WebGL", "Windows", "OSX" };

    readonly TcpListener listener;
    readonly object gate = new object();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, string> pendingSessions = new Dictionary<string, string>(); // session -> udid of a player not yet created
    readonly Dictionary<string, List<string>> facebookFriends = new Dictionary<string, List<string>>();
    readonly Dictionary<string, JsonArray> tables = new Dictionary<string, JsonArray>();
    volatile bool stopped;
    string stateFile;
    static readonly JsonSerializerOptions StateOptions = new JsonSerializerOptions { IncludeFields = true };

    public string Url { get; }
    public int Port { get; }
    public string DataFolder { get; }
    public JsonObject TitleData { get; }
    // The server's clock, milliseconds since 1970 (a test may set it to move the day on).
    public Func<long> Now = () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    // "METHOD path" of every request, and every analytics event, in the order they came.
    public readonly List<string> Calls = new List<string>();
    public readonly List<(string Endpoint, JsonObject Data)> AnalyticsEvents = new List<(string, JsonObject)>();

    public sealed class Account
    {
        public string PlayerId, DeviceId, LockedUdid, FacebookId = string.Empty;
        public int Capital, Hearts, Sweat;
        public Dictionary<string, JsonNode> UserData = new Dictionary<string, JsonNode>(StringComparer.OrdinalIgnoreCase);
        [System.Text.Json.Serialization.JsonIgnore] public readonly HashSet<string> Sessions = new HashSet<string>();
        public HashSet<string> Claimed = new HashSet<string>(); // rewards, offers and drops already paid, by kind:id
        public long Created, LastCollection, ProfileTimeStamp, GiftWeekStart;
        public int Workers;
        public bool[] GiftDays = new bool[7];
        public int GiftDaysCollected, CitiesRewarded;
        public bool FinalGiftCollected;
    }

    sealed class ServerError : Exception
    {
        public readonly int Status;
        public ServerError(int status, string error) : base(error) { Status = status; }
    }

    GameServer(int port, string dataFolder)
    {
        DataFolder = Path.GetFullPath(dataFolder ?? FindDataFolder());
        TitleData = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "TitleData.json"))).AsObject();
        string sheets = Path.Combine(DataFolder, "Bundles", "spreadsheets");
        if (Directory.Exists(sheets))
            foreach (string file in Directory.EnumerateFiles(sheets, "*.json", SearchOption.AllDirectories))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (JsonNode.Parse(File.ReadAllText(file))?[name] is JsonArray rows) tables[name] = rows;
            }
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Url = "http://127.0.0.1:" + Port;
    }

    // Starts the server on 127.0.0.1 (port 0: any free port); dataFolder defaults to the repo's src/Data (found above the
    // running program, else where this assembly was built from).
    // stateFile: where the accounts are kept between runs (read at start, written at Stop); null keeps them in memory only.
    public static GameServer Start(int port = 0, string dataFolder = null, string stateFile = null)
    {
        var server = new GameServer(port, dataFolder) { stateFile = stateFile };
        if (stateFile != null && File.Exists(stateFile))
            foreach (Account a in JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(stateFile), StateOptions))
            {
                a.UserData = new Dictionary<string, JsonNode>(a.UserData, StringComparer.OrdinalIgnoreCase);
                server.accounts[a.PlayerId] = a;
            }
        new Thread(server.AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
        return server;
    }

    public void Stop()
    {
        stopped = true;
        listener.Stop();
        if (stateFile != null) lock (gate) File.WriteAllText(stateFile, JsonSerializer.Serialize(accounts.Values.ToList(), StateOptions));
    }

    public void Dispose() { Stop(); }

    static string FindDataFolder()
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "src", "Data", "TitleData.json"))) return Path.Combine(dir.FullName, "src", "Data");
        string built = typeof(GameServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "DataFolder")?.Value;
        if (built != null && File.Exists(Path.Combine(built, "TitleData.json"))) return built;
        throw new DirectoryNotFoundException("src/Data (the game data) not found above " + AppContext.BaseDirectory);
    }

    public IReadOnlyList<Account> Accounts { get { lock (gate) return accounts.Values.ToList(); } }
    public Account Player(string playerId) { lock (gate) return playerId != null && accounts.TryGetValue(playerId, out Account a) ? a : null; }
    public Account FindByDevice(string udid) { lock (gate) return accounts.Values.FirstOrDefault(a => a.DeviceId == udid); }

    // The Facebook friends of a Facebook user, as Facebook would tell this server (ReturnFriends maps them to players).
    public void SetFacebookFriends(string facebookId, params string[] friendFacebookIds)
    {
        lock (gate) facebookFriends[facebookId] = friendFacebookIds.ToList();
    }

    // ---- HTTP ----
    void AcceptLoop()
    {
        while (!stopped)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { if (stopped) return; continue; }
            Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                var head = new List<byte>();
                while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
                {
                    int b = stream.ReadByte();
                    if (b < 0 || head.Count > 65536) return;
                    head.Add((byte)b);
                }
                string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                string[] request = lines[0].Split(' ');
                var headers = lines.Skip(1).Where(l => l.Contains(':'))
                    .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
                if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                byte[] body = ReadBody(stream, headers);
                string remote = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                (int status, string type, byte[] content) = Handle(request[0], request.Length > 1 ? request[1] : "/", body, remote);
                string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : status == 401 ? "Unauthorized" : status == 405 ? "Method Not Allowed" : status == 409 ? "Conflict" : status < 500 ? "Bad Request" : "Internal Server Error";
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(content);
            }
            catch (IOException) { }
        }
    }

    static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
    {
        var body = new MemoryStream();
        if (headers.TryGetValue("Transfer-Encoding", out string te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
        {
            while (true)
            {
                int size = Convert.ToInt32(ReadLine(stream).Split(';')[0].Trim(), 16);
                if (size == 0) { ReadLine(stream); break; }
                Copy(stream, body, size);
                ReadLine(stream);
            }
        }
        else if (headers.TryGetValue("Content-Length", out string length))
            Copy(stream, body, int.Parse(length));
        return body.ToArray();
    }

    static string ReadLine(Stream s)
    {
        var sb = new StringBuilder();
        for (int b; (b = s.ReadByte()) >= 0 && b != '\n';) if (b != '\r') sb.Append((char)b);
        return sb.ToString();
    }

    static void Copy(Stream from, Stream to, int count)
    {
        var buffer = new byte[8192];
        while (count > 0)
        {
            int n = from.Read(buffer, 0, Math.Min(buffer.Length, count));
            if (n <= 0) throw new IOException("connection closed before the body's end");
            to.Write(buffer, 0, n);
            count -= n;
        }
    }

    (int, string, byte[]) Handle(string method, string rawPath, byte[] body, string remote)
    {
        string path = Uri.UnescapeDataString(rawPath.Split('?')[0]);
        lock (gate) Calls.Add(method + " " + path);
        try
        {
            if (path.StartsWith("/bundles/") || path == "/bundles") return Bundle(path.Substring("/bundles".Length));
            if (method != "POST") throw new ServerError(405, "UsePost");
            JsonObject request;
            try { request = body.Length == 0 ? new JsonObject() : JsonNode.Parse(body)?.AsObject() ?? new JsonObject(); }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException) { throw new ServerError(400, "InvalidJson"); }
            string name = path.Trim('/');
            JsonObject reply;
            lock (gate) reply = name == "houseflipinit" ? Init(request) : Dispatch(name, new Call(this, request, remote));
            return (200, "application/json", Encoding.UTF8.GetBytes(reply.ToJsonString()));
        }
        catch (Exception e)
        {
            if (!(e is ServerError)) Console.Error.WriteLine("GameServer: " + path + " failed: " + e);
            int status = e is ServerError se ? se.Status : 500;
            return (status, "application/json", Encoding.UTF8.GetBytes(new JsonObject { ["error"] = e is ServerError ? e.Message : "ServerFault" }.ToJsonString()));
        }
    }

    // ---- houseflipinit: game text and where the bundles are ----
    JsonObject Init(JsonObject request)
    {
        string language = Text(request["language"]).ToLowerInvariant();
        string folder = Path.Combine(DataFolder, "GameText");
        string file = Path.Combine(folder, language + ".json");
        if (language.Length == 0 || language.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(file)) file = Path.Combine(folder, "english.json");
        return new JsonObject
        {
            ["status"] = "_SUCCESS",
            ["language"] = Path.GetFileNameWithoutExtension(file),
            ["gameText"] = JsonNode.Parse(File.ReadAllText(file)),
            ["gameAssetBundles"] = new JsonObject { ["android"] = new JsonObject { ["default"] = Url + "/bundles" } },
            ["assetBundles"] = Url + "/bundles"
        };
    }

    // ---- asset bundles: each folder of Bundles/ zipped, its files in path order ----
    (int, string, byte[]) Bundle(string rest)
    {
        string[] segments = rest.Split('/', StringSplitOptions.RemoveEmptyEntries);
        string root = Path.Combine(DataFolder, "Bundles");
        List<string> names = Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList();
        string last = segments.LastOrDefault();
        if (last == null || Platforms.Contains(last))
        {
            var manifest = new JsonObject();
            foreach (string n in names) manifest[n] = Hash(Path.Combine(root, n));
            var entries = new List<(string, byte[])> { ("AssetBundleManifest.json", Encoding.UTF8.GetBytes(new JsonObject { ["AssetBundles"] = manifest }.ToJsonString())) };
            return (200, "application/octet-stream", Zip(entries));
        }
        if (!names.Contains(last)) throw new ServerError(404, "NoSuchBundle");
        return (200, "application/octet-stream", Zip(Files(Path.Combine(root, last)).Select(f => ("assets/" + last + "/" + f.rel, File.ReadAllBytes(f.path))).ToList()));
    }

    static IEnumerable<(string rel, string path)> Files(string folder)
    {
        return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
            .Select(p => (Path.GetRelativePath(folder, p).Replace('\\', '/'), p))
            .OrderBy(f => f.Item1, StringComparer.Ordinal);
    }

    static string Hash(string folder)
    {
        using var sha = SHA256.Create();
        foreach (var f in Files(folder))
        {
            byte[] name = Encoding.UTF8.GetBytes(f.rel + "\0");
            sha.TransformBlock(name, 0, name.Length, null, 0);
            byte[] data = File.ReadAllBytes(f.path);
            sha.TransformBlock(data, 0, data.Length, null, 0);
        }
        sha.TransformFinalBlock(new byte[0], 0, 0);
        return Convert.ToHexString(sha.Hash, 0, 16).ToLowerInvariant();
    }

    static byte[] Zip(List<(string name, byte[] data)> entries)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (name, data) in entries)
                using (Stream s = zip.CreateEntry(name, CompressionLevel.Fastest).Open()) s.Write(data, 0, data.Length);
        return ms.ToArray();
    }

    // ---- JSON helpers ----
    static string Text(JsonNode node)
    {
        if (node == null) return string.Empty;
        if (node is JsonValue v && v.TryGetValue(out string s)) return s;
        return node.ToJsonString();
    }

    static long Number(JsonNode node)
    {
        string s = Text(node).Trim();
        if (long.TryParse(s, out long l)) return l;
        return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
    }

    // A JSON object given as an object or as its text; null when it is neither or has no field.
    static JsonObject ObjectOf(JsonNode node)
    {
        if (node is JsonObject o) return o.Count > 0 ? (JsonObject)o.DeepClone() : null;
        string s = Text(node).Trim();
        if (!s.StartsWith("{")) return null;
        try { return JsonNode.Parse(s) is JsonObject p && p.Count > 0 ? p : null; }
        catch (JsonException) { return null; }
    }

    IEnumerable<JsonObject> Rows(string table) { return tables.TryGetValue(table, out JsonArray rows) ? rows.OfType<JsonObject>() : Enumerable.Empty<JsonObject>(); }
    IEnumerable<JsonObject> RowsOf(string tablePrefix) { return tables.Where(t => t.Key.StartsWith(tablePrefix)).OrderBy(t => t.Key).SelectMany(t => t.Value.OfType<JsonObject>()); }
}
