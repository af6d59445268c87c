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
    HttpListener listener;
    JsonObject app;
    readonly Dictionary<string, List<JsonNode>> stock = new Dictionary<string, List<JsonNode>>();
    readonly HashSet<string> winners = new HashSet<string>();

    public string Url { get; private set; }

    readonly int port;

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
        var probe = new TcpListener(IPAddress.Loopback, port); // 0: a free port
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener = new HttpListener();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    // stubs/AppServer/data of the checkout this program was built in.
    public static string DefaultDataDir()
    {
        var d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(d.FullName, "stubs/AppServer/data"))) d = d.Parent;
        return Path.Combine(d.FullName, "stubs/AppServer/data");
    }

    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data"), p = Array.IndexOf(args, "--port");
        var server = new AppServer(i >= 0 ? args[i + 1] : DefaultDataDir(), p >= 0 ? int.Parse(args[p + 1]) : 0);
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
                try { Send(c, 500, Encoding.UTF8.GetBytes(e.Message)); } catch { }
            }
        }
    }

    void Handle(HttpListenerContext c)
    {
        var req = c.Request;
        string path = req.Url.AbsolutePath;
        string[] seg = path.Trim('/').Split('/');
        string file = seg.Length == 2 && StaticFolders.Contains(seg[0]) ? Path.Combine(dataDir, seg[0], seg[1]) : null;
        string body;
        using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        JsonNode reply = file == null ? Route(path, req, body) : null;
        if (file != null && File.Exists(file)) Send(c, 200, File.ReadAllBytes(file));
        else if (reply == null) Send(c, 404, Encoding.UTF8.GetBytes("not found"));
        else Send(c, 200, Encoding.UTF8.GetBytes(reply.ToJsonString(JsonOut).Replace("\"~/", "\"" + Url + "/")));
    }

    static void Send(HttpListenerContext c, int status, byte[] bytes)
    {
        c.Response.StatusCode = status;
        c.Response.ContentLength64 = bytes.Length;
        c.Response.OutputStream.Write(bytes, 0, bytes.Length);
        c.Response.Close();
    }

    JsonNode Route(string path, HttpListenerRequest req, string body)
    {
        string[] a;
        if (path == "/lua/system") return Ok(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        if (path.StartsWith("/manager/ar/static/") && path.EndsWith(".txt")) return FileList();
        if (path == "/core/ar/img/list")
            return Ok(new JsonArray(app["articles"].AsObject().Select(kv => (JsonNode)new JsonObject { ["id"] = kv.Key, ["name"] = Clone(kv.Value["name"]) }).ToArray()));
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

    // The path segments after prefix, or null when path is not under prefix.
    static string[] Args(string path, string prefix) =>
        path.StartsWith(prefix + "/") ? path.Substring(prefix.Length + 1).Split('/', StringSplitOptions.RemoveEmptyEntries) : null;

    static string Arg(string[] a, int i) => i < a.Length ? a[i] : null;

    static JsonObject Parse(string body) => (JsonObject)JsonNode.Parse(body);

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
        var meta = (JsonObject)JsonNode.Parse(File.ReadAllText(filesJson));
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
            ["url"] = "~/files/" + file,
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
            ["param"] = Clone(art["param"]) ?? new JsonArray(),
            ["spu"] = Spu(art["spu"]),
            ["surplus"] = Surplus(id, uid),
        });
    }

    JsonObject Comments(string kind, string[] a)
    {
        var page = new JsonArray();
        if (app["comments"][kind]?[a[0]] is JsonArray all)
            foreach (var item in all.Skip(int.Parse(a[1])).Take(int.Parse(a[2])))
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
            ["type"] = Clone(s["type"]),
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

    static double Num(JsonNode n) => n.GetValue<double>();

    JsonObject LbsList(JsonObject body)
    {
        var loc = body["loc"];
        double lon = Num(loc["longitude"]), lat = Num(loc["latitude"]), radius = Num(app["lbs"]["radius"]);
        var list = new JsonArray();
        foreach (var item in app["lbs"]["items"].AsArray())
        {
            double x = Num(item["gps"][0]), y = Num(item["gps"][1]), d = Distance(lon, lat, x, y);
            if (d > radius) continue;
            string sid = Str(item["schedule"]);
            var s = app["schedules"][sid];
            var mould = Keys(Clone(item["mould"]) ?? new JsonObject(), "threeD", "pic");
            list.Add(new JsonObject
            {
                ["id"] = Clone(item["id"]),
                ["gps"] = new JsonObject { ["coordinates"] = new JsonArray(x, y) },
                ["mould"] = mould,
                ["schedule"] = new JsonObject { ["id"] = sid, ["type"] = Clone(s?["type"]), ["mould"] = mould.DeepClone() },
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
        string uid = Str(body["userId"]), dev = Str(body["deviceId"]), aid = Str(body["articleId"]);
        if (Md5(uid + dev + aid + time) != sign)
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
