// Stand-in for the game's server: the call types and cloud functions HFServerClient sends, each applying its plain
// effect to the caller's account (balances ch = capital, ht = hearts, sw = elbow grease; user data; device lock).
// Calls on an account need the body's playerId and a sessionToken the Token call gave to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed partial class GameServer
{
    const long Day = 86400000;
    const int MaxCapital = 2000000000;

    sealed class Call
    {
        readonly GameServer server;
        Account player;
        public readonly JsonObject Body, Data;
        public readonly string Udid, Remote;
        public Call(GameServer server, JsonObject body, string remote)
        {
            this.server = server;
            Body = body;
            Data = body["data"] as JsonObject ?? ObjectOf(body["data"]) ?? new JsonObject();
            Udid = Text(body["udid"]);
            Remote = remote;
        }
        public string PlayerId { get { return Text(Body["playerId"]); } }
        public string Session { get { return Text(Body["sessionToken"]); } }
        public string Str(string key) { return Text(Data[key]); }
        public int Int(string key) { return (int)Math.Clamp(Number(Data[key]), int.MinValue, int.MaxValue); }
        // The caller's account: its playerId must be known and the session token one the server gave it.
        public Account Player
        {
            get
            {
                if (player != null) return player;
                if (PlayerId.Length == 0) throw new ServerError(401, "NotLoggedIn");
                if (!server.accounts.TryGetValue(PlayerId, out Account a)) throw new ServerError(404, "UserNoFound");
                if (!a.Sessions.Contains(Session)) throw new ServerError(401, "InvalidSessionToken");
                return player = a;
            }
        }
    }

    JsonObject Dispatch(string path, Call call)
    {
        Func<Call, JsonObject> handler;
        if (path.StartsWith("Analytics/"))
        {
            AnalyticsEvents.Add((path.Substring("Analytics/".Length), (JsonObject)call.Data.DeepClone()));
            return Ok();
        }
        if (path.StartsWith("ExecuteCloudscript/") ? Functions.TryGetValue(path.Substring("ExecuteCloudscript/".Length), out handler) : CallTypes.TryGetValue(path, out handler))
            return handler(call);
        throw new ServerError(404, "UnknownCall");
    }

    static JsonObject Ok(string status = "_SUCCESS", params (string Key, JsonNode Value)[] fields)
    {
        var reply = new JsonObject { ["status"] = status };
        foreach (var (key, value) in fields) reply[key] = value;
        return reply;
    }
    static JsonObject Fail(string message, string status = "_FAIL") { return new JsonObject { ["status"] = status, ["message"] = message, ["operation"] = message, ["isSuccess"] = "false" }; }
    static JsonObject Currency(Account a) { return new JsonObject { ["ch"] = a.Capital, ["ht"] = a.Hearts, ["sw"] = a.Sweat }; }
    static string NewId() { return Convert.ToHexString(Guid.NewGuid().ToByteArray(), 0, 8); }
    // A user-data key as the client names it in "keys": lower case, without a trailing slot digit ("saveState0" -> "savestate").
    static string KeyName(string key) { key = key.ToLowerInvariant(); return key.Length > 1 && char.IsDigit(key[key.Length - 1]) ? key.Substring(0, key.Length - 1) : key; }
    int Title(string key, string field = null) { return (int)Number(field == null ? TitleData[key] : TitleData[key]?[field]); }

    JsonObject PlayerJson(Account a, string remote)
    {
        var data = new JsonObject();
        foreach (var kv in a.UserData) data[kv.Key] = kv.Value?.DeepClone();
        return new JsonObject
        {
            ["playerId"] = a.PlayerId,
            ["accountInfo"] = AccountInfo(a, remote),
            ["userData"] = data,
            ["userVirtualCurrency"] = Currency(a),
            ["userInventory"] = new JsonArray()
        };
    }

    static JsonObject AccountInfo(Account a, string remote)
    {
        return new JsonObject
        {
            ["playerId"] = a.PlayerId,
            ["created"] = a.Created,
            ["location"] = new JsonObject { ["ipAddress"] = remote },
            ["facebookInfo"] = a.FacebookId.Length > 0 ? new JsonObject { ["facebookId"] = a.FacebookId } : new JsonObject()
        };
    }

    // The stored profile's value of a field, or null.
    static JsonNode ProfileField(Account a, string field) { return a.UserData.TryGetValue("profile", out JsonNode p) ? ObjectOf(p)?[field] : null; }

    // The progression row of the player's level (profile houseLvl), the table's last when past it.
    JsonObject Progression(Account a)
    {
        List<JsonObject> rows = Rows("ProgressionTable").ToList();
        if (rows.Count == 0) throw new ServerError(500, "NoProgressionTable");
        return rows[(int)Math.Clamp(Number(ProfileField(a, "houseLvl")), 0, rows.Count - 1)];
    }

    // The player's contractors: the most of those bought here, the saved profile's (one deadline each) and the level's own.
    int Workers(Account a)
    {
        int saved = ProfileField(a, "deadLines") is JsonArray d ? d.Count : 0;
        return Math.Max(a.Workers, Math.Max(saved, (int)Number(Progression(a)["W"])));
    }

    // Keeps a profile or save state the client sends along with a purchase (an empty one, as the game writes under
    // server storage, leaves the stored one as it is).
    static void Keep(Account a, string key, JsonNode value)
    {
        JsonObject o = ObjectOf(value);
        if (o != null) a.UserData[key] = o;
    }

    // A claim goes into the saved data the game loads back, as the game marks it (the game doesn't save after a claim):
    // the entry leaves the list key.field, or becomes replacement.
    static void RecordClaim(Account a, string key, string field, string entry, string replacement = null)
    {
        JsonObject data = Saved(a, key);
        JsonArray list = data?[field] as JsonArray;
        int i = list == null ? -1 : list.Select(Text).ToList().IndexOf(entry);
        if (i < 0) return;
        if (replacement == null) list.RemoveAt(i);
        else list[i] = replacement;
        a.UserData[key] = data;
    }

    // A copy of the player's user data under key, or null.
    static JsonObject Saved(Account a, string key) { return a.UserData.TryGetValue(key, out JsonNode saved) ? ObjectOf(saved) : null; }

    // The index of the request of a saved consultation (ConsultationData, with "donators" beside "donations") that asks about the same room as the one given, else -1.
    static int Request(JsonObject consultation, JsonNode asked)
    {
        JsonArray requests = consultation?["consultations"] as JsonArray ?? new JsonArray();
        string[] keys = { "neighborhood", "house", "room", "type", "set" };
        for (int i = 0; i < requests.Count; i++)
            if (asked != null && keys.All(k => Number(requests[i]?[k]) == Number(asked[k]))) return i;
        return -1;
    }

    // Request i's list under field of a saved consultation ("donations": the collections picked, "donators": their
    // givers; ListJson each), made where it is missing.
    static JsonArray Picks(JsonObject consultation, string field, int i)
    {
        if (!(consultation[field] is JsonArray lists)) consultation[field] = lists = new JsonArray();
        while (lists.Count <= i) lists.Add(new JsonObject { ["List"] = new JsonArray() });
        if (!(lists[i]["List"] is JsonArray list)) lists[i]["List"] = list = new JsonArray();
        return list;
    }

    // The player a pending session (a Token for an unknown device) signs in as: a new account with the new player's balances.
    Account NewPlayer(Call c)
    {
        if (!pendingSessions.Remove(c.Session, out string udid)) throw new ServerError(401, "InvalidSessionToken");
        JsonObject start = TitleData["NewPlayer"] as JsonObject ?? new JsonObject();
        var a = new Account { PlayerId = NewId(), DeviceId = udid, Created = Now(), Capital = (int)Number(start["ch"]), Hearts = (int)Number(start["ht"]), Sweat = (int)Number(start["sw"]) };
        a.LastCollection = a.Created;
        a.Sessions.Add(c.Session);
        accounts[a.PlayerId] = a;
        return a;
    }

    static bool Spend(ref int balance, int amount)
    {
        if (amount < 0 || balance < amount) return false;
        balance -= amount;
        return true;
    }

    // ---- call types ----
    Dictionary<string, Func<Call, JsonObject>> callTypes;
    Dictionary<string, Func<Call, JsonObject>> CallTypes { get { return callTypes ??= new Dictionary<string, Func<Call, JsonObject>>
    {
        ["OAuth"] = c => new JsonObject { ["response"] = new JsonObject { ["result"] = Ok(c.Udid.Length > 0 ? "_OK" : "_FAIL_NO_DEVICE_ID") } },
        ["Token"] = c =>
        {
            string session = NewId() + NewId();
            Account a;
            string status;
            if (c.PlayerId.Length > 0)
            {
                if (!accounts.TryGetValue(c.PlayerId, out a)) return new JsonObject { ["response"] = Ok("_FAIL_NO_EXISTING_USER") };
                status = "EXISTING_USER";
            }
            else if ((a = accounts.Values.FirstOrDefault(x => x.DeviceId == c.Udid && c.Udid.Length > 0)) != null) status = "EXISTING_USER";
            else
            {
                if (c.Udid.Length == 0) throw new ServerError(400, "NoDeviceId");
                pendingSessions[session] = c.Udid;
                return new JsonObject { ["response"] = new JsonObject { ["status"] = "NEW_USER", ["playerId"] = string.Empty, ["sessionToken"] = session } };
            }
            if (c.Body["expiredToken"]?.GetValueKind() == JsonValueKind.True) a.Sessions.Clear();
            a.Sessions.Add(session);
            return new JsonObject { ["response"] = new JsonObject { ["status"] = status, ["playerId"] = a.PlayerId, ["sessionToken"] = session } };
        },
        ["Login"] = c =>
        {
            var reply = Ok("_SUCCESS");
            Account a;
            if (c.PlayerId.Length == 0)
            {
                a = NewPlayer(c);
                reply["token"] = c.Session;
            }
            else a = c.Player;
            reply["player"] = PlayerJson(a, c.Remote);
            return reply;
        },
        ["UserAccountInfo"] = c => new JsonObject { ["status"] = "_SUCCESS", ["accountInfo"] = AccountInfo(c.Player, c.Remote) },
        ["LinkFacebook"] = c =>
        {
            // A device not yet signed in takes the Facebook account's player, or a new one linked to it.
            string fb = Text(c.Body["facebookId"]);
            if (fb.Length == 0 || Text(c.Body["facebookToken"]).Length == 0) throw new ServerError(400, "FacebookNotLoggedIn");
            Account owner = accounts.Values.FirstOrDefault(x => x.FacebookId == fb);
            Account a = c.PlayerId.Length > 0 ? c.Player : owner == null ? NewPlayer(c) : null;
            if (a == null && !pendingSessions.Remove(c.Session)) throw new ServerError(401, "InvalidSessionToken");
            if (owner == null)
            {
                if (a.FacebookId.Length > 0) throw new ServerError(409, "AccountAlreadyLinked");
                a.FacebookId = fb;
                owner = a;
            }
            owner.Sessions.Add(c.Session); // the Facebook account's own player goes on with this session
            return new JsonObject { ["status"] = "_SUCCESS", ["playerId"] = owner.PlayerId };
        },
        ["UnlinkFacebook"] = c =>
        {
            if (c.Player.FacebookId.Length == 0) throw new ServerError(409, "AccountNotLinked");
            c.Player.FacebookId = string.Empty;
            return Ok();
        },
        ["ReturnFriends"] = c =>
        {
            string fb = Text(c.Body["facebookId"]);
            if (c.Player == null || fb.Length == 0) return Ok("_FAIL_NO_FACEBOOK");
            var list = new JsonArray();
            foreach (string friend in facebookFriends.TryGetValue(fb, out List<string> f) ? f : new List<string>())
                list.Add(accounts.Values.FirstOrDefault(x => x.FacebookId == friend)?.PlayerId ?? string.Empty);
            return Ok("_SUCCESS", ("friendsList", list));
        },
        ["ReturnUserData"] = c =>
        {
            Account a = c.Player;
            string other = c.Str("getUserId");
            if (other.Length > 0 && !accounts.TryGetValue(other, out a)) throw new ServerError(404, "UserNoFound");
            var keys = new HashSet<string>((c.Data["keys"] as JsonArray ?? new JsonArray()).Select(k => KeyName(Text(k))));
            var data = new JsonObject();
            foreach (var kv in a.UserData) if (keys.Contains(KeyName(kv.Key))) data[kv.Key] = kv.Value?.DeepClone();
            return Ok("_SUCCESS", ("userData", data));
        },
        ["ReturnCombinedUserInfo"] = c => new JsonObject { ["status"] = "_SUCCESS", ["player"] = PlayerJson(c.Player, c.Remote) },
        ["ModifyUserWithCheck"] = c =>
        {
            Account a = c.Player;
            if (a.LockedUdid != null && a.LockedUdid != c.Udid) return Ok("_UDID_NOT_EQUAL");
            JsonObject blob;
            try { blob = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(c.Str("blob")))) as JsonObject; }
            catch (Exception e) when (e is FormatException || e is JsonException) { blob = null; }
            if (blob == null) throw new ServerError(400, "InvalidBlob");
            var keys = new HashSet<string>((c.Data["keys"] as JsonArray ?? new JsonArray()).Select(k => KeyName(Text(k))));
            var written = new JsonArray();
            foreach (var kv in blob.ToList())
                if (keys.Contains(KeyName(kv.Key)))
                {
                    a.UserData[kv.Key] = kv.Value?.DeepClone();
                    written.Add(kv.Key);
                }
            return Ok("_SUCCESS", ("keys", written));
        },
        ["VirtualCurrency"] = c =>
        {
            Account a = c.Player;
            string type = c.Str("type").ToLowerInvariant(), action = c.Str("action").ToLowerInvariant();
            if (type != "ch" && type != "ht" && type != "sw") throw new ServerError(400, "UnknownCurrency");
            if (action.Length > 0)
            {
                int amount = c.Int("amount");
                ref int balance = ref (type == "ch" ? ref a.Capital : ref (type == "ht" ? ref a.Hearts : ref a.Sweat));
                if (amount < 0 || action != "add" && action != "sub") throw new ServerError(400, "BadAmountOrAction");
                if (action == "add") balance = (int)Math.Min((long)balance + amount, type == "ch" ? MaxCapital : int.MaxValue);
                else if (!Spend(ref balance, amount)) return Ok("_FAIL_INSUFFICIENT_FUNDS");
            }
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["ValidatePurchase"] = c =>
        {
            Account a = c.Player;
            int hearts = (int)Number(TitleData["HeartsPackages"]?[c.Str("productId").ToLowerInvariant()]);
            if (hearts <= 0) throw new ServerError(400, "UnknownProduct");
            if (c.Str("receipt").Length == 0) throw new ServerError(400, "InvalidReceipt");
            a.Hearts += hearts;
            return Ok("_SUCCESS", ("heartsRewarded", hearts.ToString()));
        },
        ["ConsultationData"] = c =>
        {
            Account a = c.Player;
            string key = KeyName(c.Str("key"));
            var data = new JsonArray();
            foreach (JsonNode id in c.Data["friendsList"] as JsonArray ?? new JsonArray())
                if (accounts.TryGetValue(Text(id), out Account friend))
                    foreach (var kv in friend.UserData.Where(kv => KeyName(kv.Key) == key))
                        data.Add(new JsonObject { ["playerId"] = friend.PlayerId, ["dataObject"] = kv.Value?.DeepClone() });
            return Ok("_SUCCESS", ("data", data));
        }
    }; } }

    // ---- cloud functions ----
    Dictionary<string, Func<Call, JsonObject>> functions;
    Dictionary<string, Func<Call, JsonObject>> Functions { get { return functions ??= new Dictionary<string, Func<Call, JsonObject>>
    {
        ["userData/updateUserProfileWithTimeStamp"] = c =>
        {
            Account a = c.Player;
            JsonObject profile = ObjectOf(c.Data["profileString"]);
            if (profile == null) throw new ServerError(400, "InvalidProfile");
            a.UserData["profile"] = profile;
            a.ProfileTimeStamp = Now();
            return Ok("_SUCCESS", ("timeStamp", a.ProfileTimeStamp));
        },
        ["userData/getCurrentServerTime"] = c => new JsonObject { ["status"] = "_SUCCESS", ["timeSince1970"] = Now() },
        ["userData/checkUDID"] = c => new JsonObject { ["status"] = "_SUCCESS", ["udid"] = c.Player.LockedUdid ?? "No UDID" },
        ["userData/setUDID"] = c =>
        {
            if (c.Udid.Length == 0) throw new ServerError(400, "NoDeviceId");
            c.Player.LockedUdid = c.Udid;
            return Ok();
        },
        ["userData/getTitleData"] = c =>
        {
            List<string> asked = (c.Data["keys"] as JsonArray ?? new JsonArray()).Select(k => Text(k)).ToList();
            List<string> found = asked.Count == 0 ? TitleData.Select(kv => kv.Key).ToList() : asked.Where(k => TitleData.ContainsKey(k)).ToList();
            var data = new JsonObject();
            foreach (string k in found) data[k] = TitleData[k]?.DeepClone();
            return Ok("_SUCCESS", ("data", data), ("key", new JsonArray(found.Select(k => (JsonNode)k).ToArray())));
        },
        ["purchaser/initiateRenovation"] = c =>
        {
            Account a = c.Player;
            int capital = c.Int("capitalCost"), sweat = c.Int("elbowGreaseCost");
            if (capital < 0 || sweat < 0 || a.Capital < capital || a.Sweat < sweat) return Fail("NotEnoughCurrency");
            a.Capital -= capital;
            a.Sweat -= sweat;
            Keep(a, "profile", c.Data["profile"]);
            Keep(a, "saveState0", c.Data["saveState0"]);
            return Ok("_SUCCESS", ("message", "renovationStarted"), ("userVirtualCurrency", Currency(a)));
        },
        ["purchaser/rushRenovation"] = c =>
        {
            Account a = c.Player;
            if (!Spend(ref a.Hearts, c.Int("heartsCost"))) return Fail("NotEnoughHearts");
            Keep(a, "profile", c.Data["profile"]);
            Keep(a, "saveState0", c.Data["saveState0"]);
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["purchaser/adRushRenovation"] = c =>
        {
            Account a = c.Player;
            bool ok = int.TryParse(c.Str("renovationId"), out int index) && index >= 0 && int.TryParse(c.Str("cityId"), out int _);
            if (ok) a.Claimed.Add("adRush:" + index + ":" + a.Claimed.Count(x => x.StartsWith("adRush:" + index + ":")));
            return new JsonObject { ["isSuccess"] = ok ? "true" : "false" };
        },
        ["purchaser/buyInstantOffer"] = c =>
        {
            Account a = c.Player;
            if (!Spend(ref a.Hearts, c.Int("price"))) return Fail("NotEnoughHearts");
            return Ok("success", ("message", "offerRushed"), ("userVirtualCurrency", Currency(a)));
        },
        ["purchaser/buyWorker"] = c =>
        {
            Account a = c.Player;
            int next = Workers(a) + 1;
            JsonNode price = TitleData["Workers"]?["Worker_" + next];
            if (price == null) return Fail("NoMoreWorkers");
            if (!Spend(ref a.Hearts, (int)Number(price))) return Fail("NotEnoughHearts");
            a.Workers = next;
            return new JsonObject { ["status"] = "success", ["workerNum"] = next, ["heartsBalance"] = a.Hearts };
        },
        ["purchaser/buyHouse"] = c =>
        {
            Account a = c.Player;
            int cost = c.Int("cost");
            if (cost <= 0) return Fail("InvalidCost");
            if (!Spend(ref a.Capital, cost)) return Fail("NotEnoughCapital");
            Keep(a, "profile", c.Data["profileJSON"]);
            Keep(a, "saveState0", c.Data["saveStateJSON"]);
            return Ok("_SUCCESS", ("operation", "houseBought"), ("userVirtualCurrency", Currency(a)));
        },
        ["purchaser/buySoftCurrency"] = c =>
        {
            Account a = c.Player;
            JsonObject row = Progression(a);
            double max = Number(row["M"]), cap = Math.Max(1, Number(row["C"]));
            double sweat;
            switch (c.Str("amount"))
            {
                case "tenth": sweat = max / 10; break;
                case "half": sweat = max / 2; break;
                case "full": sweat = Math.Max(0, max - a.Sweat); break;
                default: throw new ServerError(400, "UnknownAmount");
            }
            int price = (int)Math.Ceiling(sweat / cap * Number(TitleData["SoftCurrencyTransferRate"]));
            if (!Spend(ref a.Hearts, price)) return Fail("NotEnoughHearts");
            a.Sweat += (int)Math.Round(sweat);
            return new JsonObject { ["status"] = "success", ["sweat"] = a.Sweat, ["hearts"] = a.Hearts, ["price"] = price };
        },
        ["purchaser/playHouseRush"] = c =>
        {
            Account a = c.Player;
            if (!Spend(ref a.Hearts, c.Int("heartsCost"))) return Fail("NotEnoughHearts");
            return Ok("_SUCCESS", ("operation", "houseRushStarted"), ("userVirtualCurrency", Currency(a)));
        },
        ["offer/acceptOffer"] = c =>
        {
            Account a = c.Player;
            int value = c.Int("offerValue");
            string offer = "offer:" + c.Str("neighborhoodId") + "/" + c.Str("houseId") + "/" + c.Str("offerTimeStamp");
            if (value <= 0 || a.Claimed.Contains(offer) || a.Claimed.Contains("rejected:" + c.Str("offerTimeStamp"))) return new JsonObject { ["isSuccess"] = "false", ["capitalRestored"] = "false" };
            a.Claimed.Add(offer);
            a.Capital = (int)Math.Min((long)a.Capital + value, MaxCapital);
            // A sale that leaves the player short of the capital floor tops it up to it.
            bool restored = a.Capital < Title("MinimumCapitalAfterSale");
            if (restored) a.Capital = Title("MinimumCapitalAfterSale");
            return new JsonObject { ["isSuccess"] = "true", ["capitalRestored"] = restored ? "true" : "false", ["userVirtualCurrency"] = Currency(a) };
        },
        ["offer/rejectOffer"] = c =>
        {
            Account a = c.Player;
            string stamp = c.Str("offerTimeStamp");
            bool ok = stamp.Length > 0 && !a.Claimed.Any(x => x.StartsWith("offer:") && x.EndsWith("/" + stamp));
            if (ok) a.Claimed.Add("rejected:" + stamp);
            return new JsonObject { ["isSuccess"] = ok ? "true" : "false" };
        },
        ["reward/grantAchievementReward"] = c =>
        {
            Account a = c.Player;
            string id = c.Str("id");
            if (id.EndsWith("u")) id = id.Substring(0, id.Length - 1);
            JsonObject row = Rows("AchievementsReward").FirstOrDefault(r => Text(r["ID"]) == id);
            if (row == null) return Fail("UnknownAchievement");
            if (!a.Claimed.Add("achievement:" + id)) return Fail("AlreadyClaimed");
            RecordClaim(a, "Achievements", "achievements", id + "u", id);
            int reward = (int)Number(row["R"]);
            a.Hearts += reward;
            return new JsonObject { ["status"] = "success", ["reward"] = reward.ToString(), ["message"] = string.Empty };
        },
        ["reward/grantMissionReward"] = c =>
        {
            // The mission and, for capital missions, the 'add' levels after it ("CAPI0001" + 2 -> CAPI0001..CAPI0003). A skill
            // mission comes as the game holds it, with a "U"/"R" suffix after its 8-character ID (MissionManager.Setup).
            Account a = c.Player;
            string claimed = c.Str("id"), id = claimed.Length > 8 ? claimed.Substring(0, 8) : claimed;
            var ids = new List<string> { id };
            if (id.StartsWith("CAPI") && int.TryParse(id.Substring(4), out int level))
                for (int i = 1; i <= c.Int("add"); i++) ids.Add("CAPI" + (level + i).ToString("D4"));
            List<JsonObject> rows = ids.Select(x => RowsOf("MissionTable").FirstOrDefault(r => Text(r["ID"]) == x)).Where(r => r != null).ToList();
            if (rows.Count == 0) return Fail("UnknownMission");
            if (ids.Any(x => a.Claimed.Contains("mission:" + x))) return Fail("AlreadyClaimed");
            foreach (string x in ids) a.Claimed.Add("mission:" + x);
            RecordClaim(a, "MissionProgress", "unclaimed", claimed);
            int hearts = rows.Sum(r => (int)Number(r["Hearts"])), capital = rows.Sum(r => (int)Number(r["Capital"])), sweat = rows.Sum(r => (int)Number(r["Sweat"]));
            a.Hearts += hearts;
            a.Capital = (int)Math.Min((long)a.Capital + capital, MaxCapital);
            a.Sweat += sweat;
            return new JsonObject { ["status"] = "success", ["hearts"] = hearts != 0 ? a.Hearts : -1, ["capital"] = capital != 0 ? a.Capital : -1, ["sweat"] = sweat != 0 ? a.Sweat : -1 };
        },
        ["reward/grantDailyMissionReward"] = c =>
        {
            Account a = c.Player;
            string id = c.Str("id");
            JsonObject row = RowsOf("DailyMissionTable").FirstOrDefault(r => Text(r["ID"]) == id);
            if (row == null) return Fail("UnknownMission");
            if (!a.Claimed.Add("daily:" + id + ":" + Now() / Day)) return Fail("AlreadyClaimed");
            JsonObject progress = Saved(a, "MissionProgress");
            foreach (JsonObject daily in (progress?["dailyMission"]?["dailies"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(d => Text(d["id"]) == id))
            {
                (daily["unclaimed"], daily["completed"]) = ("False", "True");
                a.UserData["MissionProgress"] = progress;
            }
            int hearts = (int)Number(row["Hearts"]), capital = (int)Number(row["Capital"]);
            a.Hearts += hearts;
            a.Capital = (int)Math.Min((long)a.Capital + capital, MaxCapital);
            return new JsonObject { ["status"] = "success", ["hearts"] = hearts != 0 ? a.Hearts : -1, ["capital"] = capital != 0 ? a.Capital : -1 };
        },
        ["reward/collectRandomDrop"] = c =>
        {
            // A collected tree is a visited seed (x = -(city + 1), y = -1, z = seed); each pays once, hearts or elbow grease as drawn at the collect (MagnoliaTreeDrop's chance).
            Account a = c.Player;
            JsonObject drop = TitleData["MagnoliaTreeDrop"] as JsonObject ?? new JsonObject();
            bool paid = false;
            foreach (JsonNode seed in c.Data["visitedSeeds"] as JsonArray ?? new JsonArray())
            {
                long x = Number(seed?["x"]), y = Number(seed?["y"]), z = Number(seed?["z"]);
                if (x >= 0 || y != -1 || !a.Claimed.Add("drop:" + x + ":" + z)) continue;
                paid = true;
                if (Random.Shared.NextDouble() < Number(drop["heartsChancePercent"]) / 100.0) a.Hearts += (int)Number(drop["ht"]);
                else a.Sweat += (int)Number(drop["sw"]);
            }
            if (!paid) return Fail("NothingToCollect");
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["reward/collectCurrency"] = c =>
        {
            // Elbow grease earned since the last collection: 2^(workers-1) x Cap an hour, up to CollectionTime hours' worth and StorageMax.
            Account a = c.Player;
            JsonObject row = Progression(a);
            double perHour = Math.Pow(2, Workers(a) - 1) * Number(row["C"]);
            double earned = Math.Min(perHour * (Now() - a.LastCollection) / 3600000.0, perHour * Number(row["T"]));
            int change = (int)Math.Max(0, Math.Min(Math.Floor(earned), Number(row["M"]) - a.Sweat));
            a.Sweat += change;
            a.LastCollection = Now();
            return Ok("_SUCCESS", ("currencyChange", change), ("userVirtualCurrency", Currency(a)));
        },
        ["heartsLandmark/getHeartGifts"] = c =>
        {
            Account a = c.Player;
            GiftWeek(a);
            JsonArray rewards = TitleData["HeartGifts"]?["daily"] as JsonArray ?? new JsonArray();
            var gifts = new JsonArray();
            for (int i = 0, n = 0; i < 7; i++)
                gifts.Add(new JsonObject
                {
                    ["startTime"] = a.GiftWeekStart + i * Day,
                    ["endTime"] = a.GiftWeekStart + (i + 1) * Day,
                    ["state"] = a.GiftDays[i] ? "collected" : "ready",
                    ["giftAmount"] = a.GiftDays[i] && n < rewards.Count ? (int)Number(rewards[n++]) : 0
                });
            var reply = Ok();
            reply["heartLandmarkJson"] = new JsonObject
            {
                ["daysCollected"] = a.GiftDaysCollected,
                ["giftsReward"] = rewards.DeepClone(),
                ["giftsList"] = gifts,
                ["finalGift"] = Title("HeartGifts", "final"),
                ["finalGiftState"] = a.FinalGiftCollected ? "final_gift_collected" : a.GiftDaysCollected == 7 ? "final_gift_ready" : "final_gift_locked"
            };
            return reply;
        },
        ["heartsLandmark/collectHeartGift"] = c =>
        {
            Account a = c.Player;
            int today = GiftWeek(a);
            JsonArray rewards = TitleData["HeartGifts"]?["daily"] as JsonArray ?? new JsonArray();
            if (a.GiftDays[today]) return Fail("AlreadyCollected");
            a.GiftDays[today] = true;
            a.Hearts += a.GiftDaysCollected < rewards.Count ? (int)Number(rewards[a.GiftDaysCollected]) : 0;
            a.GiftDaysCollected++;
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["heartsLandmark/collectFinalHeartsGift"] = c =>
        {
            Account a = c.Player;
            GiftWeek(a);
            if (a.GiftDaysCollected < 7) return Fail("NotEveryDayCollected");
            if (a.FinalGiftCollected) return Fail("AlreadyCollected");
            a.FinalGiftCollected = true;
            a.Hearts += Title("HeartGifts", "final");
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["reward/unlockedCityReward"] = c =>
        {
            // Once for each city past the first one.
            Account a = c.Player;
            int unlockable = Directory.GetFiles(Path.Combine(DataFolder, "Bundles", "city"), "*.json").Length - 1;
            if (a.CitiesRewarded >= unlockable) return Fail("NoCityToUnlock");
            a.CitiesRewarded++;
            a.Hearts += Title("CityUnlockReward", "ht");
            return Ok("_SUCCESS", ("userVirtualCurrency", Currency(a)));
        },
        ["reward/houseRushMiniGameComplete"] = c =>
        {
            Account a = c.Player;
            Keep(a, "profile", c.Data["profile"]);
            a.Claimed.Add("houseRush:" + c.Str("houseRushStatus") + ":" + c.Str("playCount") + ":" + Now());
            return Ok();
        },
        ["consultation/receiveDonation"] = c =>
        {
            // The caller's pick for a friend's request goes into the friend's saved consultation, where the friend's game
            // loads it; the caller's elbow grease is taken for it. One pick a giver for each request.
            Account a = c.Player;
            JsonObject donation = ObjectOf(c.Data["donation"]);
            Account friend = null;
            JsonObject data = donation != null && accounts.TryGetValue(Text(donation["playerId"]), out friend) ? Saved(friend, "Consultation") : null;
            int request = Request(data, donation?["consultation"]);
            if (request < 0 || Picks(data, "donators", request).Any(x => Text(x) == a.PlayerId) || !Spend(ref a.Sweat, (int)Number(donation["cost"])))
                return new JsonObject { ["added"] = "false" };
            Picks(data, "donations", request).Add(Text(donation["collection"]));
            Picks(data, "donators", request).Add(a.PlayerId);
            friend.UserData["Consultation"] = data;
            return new JsonObject { ["added"] = "true" };
        },
        ["consultation/refundDonation"] = c =>
        {
            // The caller turns down a pick for its request (or withdraws the request): the pick leaves the caller's saved
            // consultation and its giver gets the elbow grease back.
            Account a = c.Player;
            JsonObject refund = ObjectOf(c.Data["refund"]), data = Saved(a, "Consultation");
            int request = refund == null ? -1 : Request(data, refund["consultation"]);
            if (request < 0) return new JsonObject { ["edited"] = "false" };
            JsonArray givers = Picks(data, "donators", request), picks = Picks(data, "donations", request);
            int pick = Enumerable.Range(0, Math.Min(givers.Count, picks.Count)).FirstOrDefault(i => Text(givers[i]) == Text(refund["playerId"]) && Text(picks[i]) == Text(refund["collection"]), -1);
            if (pick < 0 || !accounts.TryGetValue(Text(givers[pick]), out Account giver)) return new JsonObject { ["edited"] = "false" };
            givers.RemoveAt(pick);
            picks.RemoveAt(pick);
            a.UserData["Consultation"] = data;
            giver.Sweat += (int)Number(refund["cost"]);
            return new JsonObject { ["edited"] = "true" };
        },
        ["consultation/editConsultation"] = c =>
        {
            Account a = c.Player;
            JsonObject edit = ObjectOf(c.Data["edit"]);
            if (edit == null) throw new ServerError(400, "InvalidConsultation");
            a.UserData["consultation"] = edit;
            return new JsonObject { ["edited"] = "true" };
        },
        ["consultation/editEscrow"] = c =>
        {
            Account a = c.Player;
            JsonObject edit = ObjectOf(c.Data["edit"]);
            if (edit != null) a.UserData["escrow"] = edit;
            return new JsonObject { ["edited"] = edit != null ? "true" : "false" };
        },
        ["consultation/checkEscrow"] = c =>
        {
            Account a = c.Player;
            string id = c.Str("checkId");
            bool held = id.Length > 0 && a.UserData.TryGetValue("escrow", out JsonNode escrow) && escrow != null && escrow.ToJsonString().Contains("\"" + id + "\"");
            return new JsonObject { ["edited"] = held ? "true" : "false" };
        }
    }; } }


    // The hearts landmark's week: it starts at the day of the first visit (UTC) and runs 7 days; returns today's index.
    int GiftWeek(Account a)
    {
        long now = Now();
        if (a.GiftWeekStart == 0 || now >= a.GiftWeekStart + 7 * Day)
        {
            a.GiftWeekStart = now - now % Day;
            a.GiftDays = new bool[7];
            a.GiftDaysCollected = 0;
            a.FinalGiftCollected = false;
        }
        return (int)((now - a.GiftWeekStart) / Day);
    }
}
