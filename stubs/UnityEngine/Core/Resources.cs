// Stand-in of Unity's Resources and AssetBundle, reading prefabs in Unity's YAML text form (a small line parser) and PNG sprites, for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                return Prefab.Parse(File.ReadAllText(file + ".prefab"))[0];
            if (!File.Exists(file + ".png")) return null;
            var tex = new Texture2D(0, 0) { name = Path.GetFileName(path) };
            tex.LoadImage(File.ReadAllBytes(file + ".png"));
            if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return type.IsAssignableFrom(typeof(Texture2D)) ? tex : null;
        }
    }

    public class AssetBundle : Object
    {
        List<GameObject> roots;
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            // Reads the file as prefab text, not as the built bundle archive that Unity opens.
            return new AssetBundle { roots = Prefab.Parse(File.ReadAllText(path)) };
        }
        public Object LoadAsset(string name) => roots.FirstOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// The argument is ignored and objects already loaded stay; Unity destroys them when it is
        /// true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => roots = null;
    }

    // The plainest subset of Unity's YAML prefab text form: one "--- !u!CLASS &ID" document an object,
    // each with its "  m_Key: value" lines; a component names its GameObject, a transform its father.
    static class Prefab
    {
        internal static List<GameObject> Parse(string text)
        {
            var docs = new List<(string cls, string id, Dictionary<string, string> f)>();
            foreach (var line in text.Split('\n').Select(l => l.TrimEnd('\r')))
                if (line.StartsWith("--- !u!"))
                {
                    var h = line.Substring(7).Split(" &");
                    docs.Add((h[0], h[1], new Dictionary<string, string>()));
                }
                else if (docs.Count > 0 && line.StartsWith("  m_"))
                {
                    int c = line.IndexOf(':');
                    docs[^1].f[line.Substring(2, c - 2)] = line.Substring(c + 1).Trim();
                }

            var gos = new Dictionary<string, GameObject>();
            var tfs = new Dictionary<string, Transform>();
            foreach (var (cls, id, f) in docs.Where(d => d.cls == "1"))
            {
                var go = gos[id] = new GameObject(f["m_Name"], false) { tag = f.GetValueOrDefault("m_TagString", "Untagged") };
                if (f.GetValueOrDefault("m_IsActive") == "0") go.SetActive(false);
            }
            foreach (var (cls, id, f) in docs.Where(d => d.cls != "1"))
            {
                var go = gos[Ref(f["m_GameObject"])];
                switch (cls)
                {
                    case "4":
                    case "224":
                        var t = cls == "224" ? go.AddComponent<RectTransform>() : go.transform;
                        t.localPosition = Vec(f, "m_LocalPosition", Vector3.zero);
                        t.localScale = Vec(f, "m_LocalScale", Vector3.one);
                        if (t is RectTransform rt) rt.sizeDelta = Vec(f, "m_SizeDelta", rt.sizeDelta);
                        tfs[id] = t;
                        break;
                    case "65":
                        go.AddComponent<BoxCollider>().size = Vec(f, "m_Size", Vector3.one);
                        break;
                    case "95": go.AddComponent<Animator>(); break;
                    case "114": // a UI script: "UnityEngine.UI::UnityEngine.UI.Text"
                        string s = f["m_EditorClassIdentifier"];
                        go.AddComponent(typeof(Object).Assembly.GetType(s.Substring(s.IndexOf("::") + 2)));
                        break;
                }
            }
            foreach (var (cls, id, f) in docs.Where(d => tfs.ContainsKey(d.id)))
                if (tfs.TryGetValue(Ref(f["m_Father"]), out var father)) tfs[id].SetParent(father, false);
            return docs.Where(d => d.cls == "1").Select(d => gos[d.id]).Where(g => g.transform.parent == null).ToList();
        }

        // "{fileID: 102}" -> "102"
        static string Ref(string s) => s.Trim('{', '}').Split(':')[1].Trim();

        // "{x: 0, y: 70, z: 0}" -> (0, 70, 0); a missing z is 0.
        static Vector3 Vec(Dictionary<string, string> f, string key, Vector3 dflt)
        {
            if (!f.TryGetValue(key, out var s)) return dflt;
            var m = s.Trim('{', '}').Split(',').Select(p => p.Split(':')).ToDictionary(p => p[0].Trim(), p => float.Parse(p[1], CultureInfo.InvariantCulture));
            return new Vector3(m["x"], m["y"], m.GetValueOrDefault("z"));
        }
    }
}
