// Stand-in of the app server the AR app talks to (src/ServerUrls.cs), for running the scripts outside
// Unity: an HttpListener on 127.0.0.1 computing every reply from a data folder (app.json, files.json,
// files/ = downloadable assets, images/ and media/ = pictures and videos served by url).
// In the data, a string starting with "~/" is a url on this server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class AppServer
{
    static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly string[] StaticFolders = { "files", "images", "media" };

    readonly string dataDir;
    int port;
    HttpListener listener;
    JsonObject app;
    readonly Dictionary<string, List<JsonNode>> stock = new Dictionary<string, List<JsonNode>>();
    readonly HashSet<string> winners = new HashSet<string>();

    public string Url { get; private set; }

    public AppServer(string dataDir, int port = 0)
    {
        this.dataDir = Path.GetFullPath(dataDir);
        this.port = port;
    }

    public void Start()
    {
        app = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "app.json")));
        foreach (var kv in app["prizes"].AsObject())
            stock[kv.Key] = kv.Value.AsArray().Select(p => p.DeepClone()).ToList();
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Loop) { IsBackground = true, Name = "AppServer" }.Start();
    }

    public void Stop()
    {
        listener?.Close();
    }

    public static string DefaultDataDir()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            if (File.Exists(Path.Combine(d.FullName, "AppServer.csproj")) && Directory.Exists(Path.Combine(d.FullName, "data")))
                return Path.Combine(d.FullName, "data");
            string p = Path.Combine(d.FullName, "stubs", "AppServer", "data");
            if (Directory.Exists(p)) return p;
        }
        return Path.Combine(AppContext.BaseDirectory, "data");
    }

    static void Main(string[] args)
    {
        int port = 0;
        string data = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--data") data = args[++i];
        }
        var server = new AppServer(data ?? DefaultDataDir(), port);
        server.Start();
        Console.WriteLine("listening " + server.Url);
        Console.Out.Flush();
        Thread.Sleep(Timeout.Infinite);
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); }
            catch { return; }
            try { Handle(c); }
            catch (Exception e)
            {
                try { Send(c, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch { }
            }
        }
    }

    void Handle(HttpListenerContext c)
    {
        var req = c.Request;
        string path = req.Url.AbsolutePath;
        string[] seg = path.Trim('/').Split('/');
        if (seg.Length == 2 && StaticFolders.Contains(seg[0]))
        {
            string name = Uri.UnescapeDataString(seg[1]);
            string file = Path.Combine(dataDir, seg[0], name);
            if (name.Contains("..") || name.Contains('/') || name.Contains('\\') || !File.Exists(file))
                Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            else
                Send(c, 200, ContentType(name), File.ReadAllBytes(file));
            return;
        }
        string body;
        using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        JsonNode reply = Route(path, req, body);
        if (reply == null)
        {
            Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            return;
        }
        string text = reply.ToJsonString(JsonOut).Replace("\"~/", "\"" + Url + "/");
        Send(c, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(text));
    }

    static void Send(HttpListenerContext c, int status, string type, byte[] bytes)
    {
        c.Response.StatusCode = status;
        c.Response.ContentType = type;
        c.Response.ContentLength64 = bytes.Length;
        c.Response.OutputStream.Write(bytes, 0, bytes.Length);
        c.Response.Close();
    }

    static string ContentType(string name)
    {
        switch (Path.GetExtension(name).ToLowerInvariant())
        {
            case ".png": return "image/png";
            case ".json": return "application/json";
            case ".mp4": return "video/mp4";
            default: return "application/octet-stream";
        }
    }

    JsonNode Route(string path, HttpListenerRequest req, string body)
    {
        string[] a;
        if (path == "/lua/system") return Ok(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        if (path.StartsWith("/manager/ar/static/") && path.EndsWith(".txt")) return FileList();
        if (path == "/core/ar/img/list")
            return Ok(new JsonArray(app["articles"].AsObject().Select(kv => (JsonNode)new JsonObject
            { ["id"] = kv.Key, ["name"] = Clone(kv.Value["name"]), ["kind"] = Clone(kv.Value["kind"]) }).ToArray()));
        if ((a = Args(path, "/core/ar/img/detail")) != null) return ArticleDetail(a[0], Arg(a, 1));
        if ((a = Args(path, "/assist/comment/spu/brief/list")) != null) return Comments("spu", a);
        if ((a = Args(path, "/assist/comment/machine/brief/list")) != null) return Comments("machine", a);
        if ((a = Args(path, "/fet/machine/info")) != null) return Machine(a[0]) is JsonObject m ? Ok(m) : Fail("没有这台机器");
        if ((a = Args(path, "/fet/machine/sku/list")) != null) return Skus(a[0]);
        if (Args(path, "/sys/config/ui") != null) return Ok(Ui());
        if (path == "/core/ar/schedule/list") return Plans(req.Headers["cid"]);
        if ((a = Args(path, "/core/ar/schedule/detail")) != null) return ScheduleDetail(a[0]);
        if (path == "/core/ar/map/list") return LbsList(Parse(body));
        if ((a = Args(path, "/core/ar/map/surplus")) != null) return Ok(Surplus(a[0], Arg(a, 1)));
        if (path == "/fet/barcode/apply/lite") return Apply(Parse(body), req.Headers["time"], req.Headers["sign"]);
        return null;
    }

    // The path segments after prefix, or null when path is not under prefix (at least one segment).
    static string[] Args(string path, string prefix)
    {
        if (!path.StartsWith(prefix + "/")) return null;
        string[] a = path.Substring(prefix.Length + 1).Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        return a.Length == 0 ? null : a;
    }

    static string Arg(string[] a, int i) => i < a.Length ? a[i] : null;

    static JsonObject Parse(string body)
    {
        try { return JsonNode.Parse(body) as JsonObject; }
        catch (JsonException) { return null; }
    }

    static JsonObject Ok(JsonNode msg) => new JsonObject { ["success"] = true, ["msg"] = msg };

    static JsonObject Fail(string msg) => new JsonObject { ["success"] = false, ["msg"] = msg };

    static JsonNode Clone(JsonNode n) => n?.DeepClone();

    static string Str(JsonNode n)
    {
        if (n is JsonValue v && v.TryGetValue(out string s)) return s;
        return n?.ToJsonString();
    }

    // Adds each missing key with null, so every key the app reads is present.
    static JsonNode Keys(JsonNode n, params string[] keys)
    {
        if (n is JsonObject o)
            foreach (string k in keys)
                if (!o.ContainsKey(k)) o[k] = null;
        return n;
    }

    JsonArray FileList()
    {
        string filesJson = Path.Combine(dataDir, "files.json");
        var meta = File.Exists(filesJson) ? (JsonObject)JsonNode.Parse(File.ReadAllText(filesJson)) : new JsonObject();
        var list = new JsonArray();
        var ids = new HashSet<string>();
        foreach (string file in Directory.GetFiles(Path.Combine(dataDir, "files")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal))
        {
            string id = Path.GetFileNameWithoutExtension(file);
            ids.Add(id);
            list.Add(FileEntry(id, file, meta[id]));
        }
        foreach (var kv in meta)
            if (!ids.Contains(kv.Key) && Str(kv.Value?["file"]) is string file && File.Exists(Path.Combine(dataDir, "files", file)))
                list.Add(FileEntry(kv.Key, file, kv.Value));
        return list;
    }

    JsonObject FileEntry(string id, string file, JsonNode m)
    {
        byte[] bytes = File.ReadAllBytes(Path.Combine(dataDir, "files", file));
        return new JsonObject
        {
            ["identifier"] = id,
            ["sha256"] = Convert.ToHexStringLower(SHA256.HashData(bytes)),
            ["url"] = Url + "/files/" + Uri.EscapeDataString(file),
            ["etime"] = m?["etime"]?.GetValue<long>() ?? 0,
            ["width"] = m?["width"]?.GetValue<int>() ?? 0,
            ["height"] = m?["height"]?.GetValue<int>() ?? 0,
        };
    }

    static JsonNode Spu(JsonNode spu)
    {
        spu = Clone(spu);
        if (spu is JsonObject o)
        {
            Keys(o, "id", "remarks", "videos");
            o["remarks"] ??= new JsonArray();
            if (o["videos"] is JsonArray v)
                foreach (var item in v) Keys(item, "vUrl");
        }
        return spu;
    }

    JsonObject ArticleDetail(string id, string uid)
    {
        if (!(app["articles"][id] is JsonObject art)) return Fail("没有这个展示位");
        return Ok(new JsonObject
        {
            ["id"] = id,
            ["name"] = Clone(art["name"]),
            ["param"] = Clone(art["param"]) ?? new JsonArray(),
            ["spu"] = Spu(art["spu"]),
            ["surplus"] = Surplus(id, uid),
        });
    }

    JsonObject Comments(string kind, string[] a)
    {
        int start = int.TryParse(Arg(a, 1), out int s) ? s : 0;
        int limit = int.TryParse(Arg(a, 2), out int l) ? l : 5;
        var page = new JsonArray();
        if (app["comments"][kind]?[a[0]] is JsonArray all)
            foreach (var item in all.Skip(start).Take(limit))
            {
                var o = (JsonObject)Keys(item.DeepClone(), "user", "time", "total", "con", "img");
                o["user"] ??= new JsonObject();
                Keys(o["user"], "icon", "nick", "mobile");
                page.Add(o);
            }
        return Ok(page);
    }

    JsonObject Machine(string mid)
    {
        if (mid == null || !(app["machines"][mid] is JsonObject m)) return null;
        var o = (JsonObject)m.DeepClone();
        o.Remove("skus");
        o["id"] = mid;
        o["addr"] ??= Clone(o["address"]);
        return (JsonObject)Keys(o, "name", "address", "desc", "no", "thumb");
    }

    JsonObject Skus(string mid)
    {
        if (!(app["machines"][mid]?["skus"] is JsonArray skus)) return Fail("没有这台机器");
        return Ok(new JsonArray(skus.Select(s => Keys(s.DeepClone(), "sid", "name", "count", "pic")).ToArray()));
    }

    JsonNode Ui()
    {
        var ui = app["ui"].DeepClone();
        foreach (var group in ui.AsObject())
            foreach (var entry in group.Value.AsArray()) Keys(entry, "code", "icon", "text");
        return ui;
    }

    JsonObject Plans(string cid)
    {
        var list = new JsonArray();
        foreach (var p in app["plans"].AsArray())
            if (cid != null && Str(p["cid"]) == cid)
                list.Add(Keys(p.DeepClone(), "id", "mid", "name", "pic", "identi"));
        return Ok(list);
    }

    JsonObject ScheduleDetail(string id)
    {
        if (!(app["schedules"][id] is JsonObject s)) return Fail("没有这个活动");
        return Ok(new JsonObject
        {
            ["id"] = id,
            ["type"] = Clone(s["type"]),
            ["name"] = Clone(s["name"]),
            ["param"] = Clone(s["param"]) ?? new JsonArray(),
            ["spu"] = Spu(s["spu"]),
            ["fet"] = Machine(Str(s["mid"])),
        });
    }

    static double Distance(double lon1, double lat1, double lon2, double lat2)
    {
        double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
        double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return 2 * 6371000 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
    }

    static double Num(JsonNode n) => n is JsonValue v && v.TryGetValue(out string s) ? double.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : n.GetValue<double>();

    JsonObject LbsList(JsonObject body)
    {
        var loc = body?["loc"] ?? body?["location"];
        if (loc?["longitude"] == null || loc["latitude"] == null) return Fail("缺少位置");
        double lon = Num(loc["longitude"]), lat = Num(loc["latitude"]), radius = Num(app["lbs"]["radius"]);
        var list = new JsonArray();
        foreach (var item in app["lbs"]["items"].AsArray())
        {
            double x = Num(item["gps"][0]), y = Num(item["gps"][1]), d = Distance(lon, lat, x, y);
            if (d > radius) continue;
            string sid = Str(item["schedule"]);
            var s = app["schedules"][sid];
            var mould = Keys(Clone(item["mould"]) ?? new JsonObject(), "threeD", "twoD", "pic");
            list.Add(new JsonObject
            {
                ["id"] = Clone(item["id"]),
                ["type"] = Clone(s?["type"]),
                ["name"] = Clone(s?["name"]),
                ["dist"] = Math.Round(d, 1),
                ["location"] = x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + y.ToString(System.Globalization.CultureInfo.InvariantCulture),
                ["gps"] = new JsonObject { ["type"] = "Point", ["coordinates"] = new JsonArray(x, y) },
                ["mould"] = mould,
                ["schedule"] = new JsonObject { ["id"] = sid, ["type"] = Clone(s?["type"]), ["name"] = Clone(s?["name"]), ["mould"] = mould.DeepClone() },
            });
        }
        return Ok(list);
    }

    int Surplus(string articleId, string uid)
    {
        if (uid != null && winners.Contains(uid + "#" + articleId)) return 0;
        return stock.TryGetValue(articleId, out var left) ? left.Count : 0;
    }

    static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));

    JsonObject Apply(JsonObject body, string time, string sign)
    {
        var r = new JsonObject { ["success"] = false, ["type"] = "-1", ["msg"] = null, ["name"] = null, ["thumb"] = null, ["mould"] = null };
        string uid = Str(body?["userId"]), dev = Str(body?["deviceId"]), aid = Str(body?["articleId"]);
        if (uid == null || aid == null || time == null || sign == null || Md5(uid + dev + aid + time) != sign)
        {
            r["msg"] = "签名错误";
            return r;
        }
        if (winners.Contains(uid + "#" + aid))
        {
            r["msg"] = "您已经领取过这个奖品了";
            return r;
        }
        r["success"] = true;
        if (!stock.TryGetValue(aid, out var left) || left.Count == 0)
        {
            r["type"] = "0";
            r["msg"] = "很遗憾，奖品已经发完了";
            return r;
        }
        var prize = left[0];
        left.RemoveAt(0);
        winners.Add(uid + "#" + aid);
        r["type"] = Clone(prize["type"]);
        r["msg"] = Clone(prize["msg"]);
        r["name"] = Clone(prize["name"]);
        r["thumb"] = Clone(prize["thumb"]);
        r["mould"] = Clone(prize["mould"]) ?? "";
        return r;
    }
}
