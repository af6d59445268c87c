// Stand-in of Unity's Resources and AssetBundle, reading prefabs in Unity's YAML text form (a small line parser) and PNG sprites, for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] images = { ".png", ".jpg" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string key = basePath + (type == typeof(Sprite) ? "|sprite" : "");
            if (cache.TryGetValue(key, out var hit) && type.IsInstanceOfType(hit)) return hit;
            Object result = null;
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(basePath + ".prefab"))
                result = Prefab.Parse(File.ReadAllText(basePath + ".prefab")).FirstOrDefault();
            else
            {
                string file = images.Select(e => basePath + e).FirstOrDefault(File.Exists);
                if (file != null)
                {
                    var tex = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                    tex.LoadImage(File.ReadAllBytes(file));
                    if (type == typeof(Sprite)) result = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    else if (type.IsAssignableFrom(typeof(Texture2D))) result = tex;
                }
            }
            if (result != null) cache[key] = result;
            return result;
        }
    }

    public class AssetBundle : Object
    {
        List<GameObject> roots;
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            try { return new AssetBundle { roots = Prefab.Parse(File.ReadAllText(path)), name = Path.GetFileName(path) }; }
            catch (Exception e) { Debug.LogError("Failed to read data for the AssetBundle '" + path + "': " + e.Message); return null; }
        }
        public Object LoadAsset(string name) => roots?.FirstOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var g in roots) g.destroyed = true;
            roots = null;
        }
    }

    // The plainest subset of Unity's YAML scene/prefab text form.
    static class Prefab
    {
        class Doc
        {
            public int cls;
            public string id;
            public readonly Dictionary<string, string> f = new Dictionary<string, string>();
            public readonly List<string> comps = new List<string>();
            public string Get(string k) => f.TryGetValue(k, out var v) ? v : null;
            public string Ref(string k) => Prefab.Map(Get(k))?.GetValueOrDefault("fileID") ?? "0";
        }

        static readonly Regex header = new Regex(@"^--- !u!(\d+) &(-?\d+)");
        static readonly Regex fileRef = new Regex(@"fileID: (-?\d+)");

        internal static List<GameObject> Parse(string text)
        {
            var docs = new List<Doc>();
            Doc d = null;
            foreach (var raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                var m = header.Match(line);
                if (m.Success) { docs.Add(d = new Doc { cls = int.Parse(m.Groups[1].Value), id = m.Groups[2].Value }); continue; }
                if (d == null || !line.StartsWith("  ") || line.StartsWith("   ") && !line.StartsWith("  - ")) continue;
                if (line.StartsWith("  - "))
                {
                    var r = fileRef.Match(line);
                    if (r.Success) d.comps.Add(r.Groups[1].Value);
                    continue;
                }
                int c = line.IndexOf(':');
                if (c > 0) d.f[line.Substring(2, c - 2)] = line.Substring(c + 1).Trim();
            }

            var gos = new Dictionary<string, GameObject>();
            var order = new List<GameObject>();
            foreach (var g in docs.Where(x => x.cls == 1))
            {
                var go = new GameObject(Unquote(g.Get("m_Name") ?? "GameObject"), false) { tag = g.Get("m_TagString") ?? "Untagged" };
                if (g.Get("m_IsActive") == "0") go.SetActive(false);
                gos[g.id] = go;
                order.Add(go);
            }
            var byId = docs.ToDictionary(x => x.id);
            var tfs = new Dictionary<string, Transform>();
            foreach (var g in docs.Where(x => x.cls == 1))
            {
                var go = gos[g.id];
                var mine = g.comps.Where(byId.ContainsKey).Select(i => byId[i]).ToList();
                mine.AddRange(docs.Where(x => x.Ref("m_GameObject") == g.id && !mine.Contains(x)));
                foreach (var cd in mine) AddComponent(go, cd, tfs);
            }
            foreach (var tf in docs.Where(x => tfs.ContainsKey(x.id)))
                if (tfs.TryGetValue(tf.Ref("m_Father"), out var father)) tfs[tf.id].SetParent(father, false);
            return order.Where(g => g.transform.parent == null).ToList();
        }

        static void AddComponent(GameObject go, Doc cd, Dictionary<string, Transform> tfs)
        {
            switch (cd.cls)
            {
                case 4:
                case 224:
                    var t = cd.cls == 224 ? go.AddComponent<RectTransform>() : go.transform;
                    t.localPosition = Vec(cd.Get("m_LocalPosition"), Vector3.zero);
                    t.localScale = Vec(cd.Get("m_LocalScale"), Vector3.one);
                    var q = Map(cd.Get("m_LocalRotation"));
                    if (q != null) t.localRotation = new Quaternion(F(q, "x"), F(q, "y"), F(q, "z"), F(q, "w"));
                    if (t is RectTransform rt)
                    {
                        rt.sizeDelta = Vec(cd.Get("m_SizeDelta"), rt.sizeDelta);
                        if (cd.Get("m_AnchoredPosition") != null) rt.anchoredPosition = Vec(cd.Get("m_AnchoredPosition"), Vector3.zero);
                        rt.pivot = Vec(cd.Get("m_Pivot"), rt.pivot);
                    }
                    tfs[cd.id] = t;
                    return;
                case 20: Fill(go.AddComponent<Camera>(), cd); return;
                case 23: go.AddComponent<MeshRenderer>(); return;
                case 65:
                    var box = go.AddComponent<BoxCollider>();
                    box.size = Vec(cd.Get("m_Size"), Vector3.one);
                    box.center = Vec(cd.Get("m_Center"), Vector3.zero);
                    if (cd.Get("m_Enabled") == "0") box.enabled = false;
                    return;
                case 95: Fill(go.AddComponent<Animator>(), cd); return;
                case 114:
                    string id = cd.Get("m_EditorClassIdentifier") ?? "";
                    string full = id.Contains("::") ? id.Substring(id.IndexOf("::") + 2) : id;
                    Type type = typeof(Object).Assembly.GetType(full)
                        ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)).FirstOrDefault(x => x != null);
                    if (type != null && typeof(Component).IsAssignableFrom(type)) Fill(go.AddComponent(type), cd);
                    return;
            }
        }

        static readonly HashSet<string> skip = new HashSet<string> { "m_ObjectHideFlags", "m_CorrespondingSourceObject", "m_PrefabInstance",
            "m_PrefabAsset", "m_GameObject", "m_Script", "m_Name", "m_EditorClassIdentifier", "m_EditorHideFlags", "m_PrefabParentObject", "m_PrefabInternal" };

        // Sets a member named like the key ("m_Text" -> text), for plain scalar, vector and colour values.
        static void Fill(Component c, Doc cd)
        {
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            foreach (var kv in cd.f)
            {
                if (skip.Contains(kv.Key) || kv.Value == "") continue;
                string name = kv.Key.StartsWith("m_") ? kv.Key.Substring(2) : kv.Key;
                if (kv.Key == "m_Enabled" && c is Behaviour b) { b.enabled = kv.Value != "0"; continue; }
                try
                {
                    var t = c.GetType();
                    var fi = t.GetField(kv.Key, bf) ?? t.GetField(name, bf);
                    var pi = fi == null ? t.GetProperty(name, bf) : null;
                    Type ft = fi?.FieldType ?? (pi != null && pi.CanWrite ? pi.PropertyType : null);
                    object v = ft == null ? null : Convert(kv.Value, ft);
                    if (v == null) continue;
                    if (fi != null) fi.SetValue(c, v); else pi.SetValue(c, v);
                }
                catch (Exception) { }
            }
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return Unquote(s);
            if (t == typeof(bool)) return s == "1" || s == "true";
            if (t.IsEnum) return int.TryParse(s, out int e) ? Enum.ToObject(t, e) : Enum.Parse(t, s, true);
            if (t == typeof(Vector3)) return Vec(s, Vector3.zero);
            if (t == typeof(Vector2)) return (Vector2)Vec(s, Vector3.zero);
            if (t == typeof(Color)) { var m = Map(s); return m == null ? null : (object)new Color(F(m, "r"), F(m, "g"), F(m, "b"), F(m, "a")); }
            if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            return null;
        }

        internal static Dictionary<string, string> Map(string s)
        {
            if (s == null || !s.StartsWith("{")) return null;
            return s.Trim('{', '}').Split(',').Select(p => p.Split(new[] { ':' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        }
        static float F(Dictionary<string, string> m, string k) =>
            m.TryGetValue(k, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        static Vector3 Vec(string s, Vector3 dflt)
        {
            var m = Map(s);
            return m == null ? dflt : new Vector3(F(m, "x"), F(m, "y"), F(m, "z"));
        }
        static string Unquote(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                return Regex.Unescape(s.Substring(1, s.Length - 2));
            if (s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'')
                return s.Substring(1, s.Length - 2).Replace("''", "'");
            return s;
        }
    }
}
