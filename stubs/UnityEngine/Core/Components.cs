// Stand-in of Unity's built-in components and assets (Camera, Renderer, Material, Shader, Texture2D, Sprite, Animator, BoxCollider) and Physics, for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled Camera tagged MainCamera, but this stub does not
                // check whether the Camera component itself is enabled.
                foreach (var go in Player.scene)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam) return cam;
                return null;
            }
        }
        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Focal / (Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z);
            return new Vector3(Screen.width / 2f + l.x * f, Screen.height / 2f + l.y * f, l.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var d = transform.rotation * new Vector3((s.x - Screen.width / 2f) / Focal, (s.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, d);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (var go in Player.scene)
            {
                if (!go.activeInHierarchy) continue;
                // Only BoxColliders are tested, as boxes aligned to the world axes and centred on
                // the object. Rotation and the collider's center are ignored, unlike in Unity.
                foreach (var box in go.components.OfType<BoxCollider>())
                {
                    Vector3 s = go.transform.lossyScale, c = go.transform.position, h = Vector3.Scale(s, box.size);
                    if (s.x == 0 || s.y == 0 || s.z == 0) continue; // scaled to nothing: not hit, as in Unity
                    h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z)) / 2;
                    if (Slab(ray, c - h, c + h, out float t) && t <= best)
                    {
                        best = t;
                        hit = new RaycastHit { collider = box, point = ray.origin + ray.direction * t };
                    }
                }
            }
            return hit.collider != null;
        }

        static bool Slab(Ray r, Vector3 min, Vector3 max, out float t)
        {
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < min[i] || o > max[i]) return false;
                    continue;
                }
                float a = (min[i] - o) / d, b = (max[i] - o) / d;
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            t = t0;
            return t0 >= 0; // a ray starting inside a box does not hit it
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Animator : Behaviour
    {
        public string CurrentState;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) => CurrentState = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture { get; set; }
        /// <summary>
        /// The shader argument is ignored, so shader stays null, whereas a Unity material built
        /// this way uses the given shader.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads a PNG's size from its IHDR header (bytes 16..23).
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also decodes JPG and the pixels themselves, but this stub only
            // reads a PNG's size and returns false for any other data.
            if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BE(data, 16);
            height = BE(data, 20);
            return true;
        }
        static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }
}
