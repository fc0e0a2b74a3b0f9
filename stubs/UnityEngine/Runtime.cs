// Stands in for the Unity engine's runtime services (time, log, application and scene loading,
// PlayerPrefs, resources, device info, input, physics raycasts, cameras, renderers, meshes),
// with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float frameTime)
        {
            frameCount++;
            // The clock grows only by each frame's step. Unity's realtimeSinceStartup reads the
            // real clock, so time spent between frames or while paused would count there.
            realtimeSinceStartup += frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return EngineHost.loadedLevel; } }

        public static NetworkReachability internetReachability
        {
            get { return EngineHost.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadLevel(name, false);
        }

        public static void LoadLevelAsync(string name)
        {
            // Loads at once, like LoadLevel, and returns nothing. Unity's LoadLevelAsync loads in
            // the background and returns an AsyncOperation to watch.
            EngineHost.LoadLevel(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineHost.LoadLevel(name, true);
        }

        /// <summary>The phone's browser: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>Kept in a file (setting UNITY_PLAYERPREFS, default ./game.prefs), so values live from one start to the next.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "game.prefs"; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) {
                    Reload();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath)) {
                int tab = line.IndexOf('\t');
                if (tab > 0) {
                    values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            }
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values) {
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v;
            float f;
            return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads from the Resources folder shipped beside the game's build output.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) {
                return null;
            }
            foreach (string found in Directory.GetFiles(dir, file + ".*")) {
                string ext = Path.GetExtension(found).ToLowerInvariant();
                if (ext == ".png" || ext == ".jpg") {
                    // An image file gives a blank 1x1 texture with no pixels read. Unity loads the
                    // image's real size and contents.
                    Texture2D texture = new Texture2D(1, 1);
                    texture.name = file;
                    return texture;
                }
                TextAsset asset = new TextAsset();
                asset.name = file;
                asset.text = File.ReadAllText(found);
                return asset;
            }
            return null;
        }
    }

    /// <summary>The phone as settings describe it: UNITY_PROCESSOR_COUNT, UNITY_MEMORY_MB.</summary>
    public static class SystemInfo
    {
        internal static int processorCountValue = Setting("UNITY_PROCESSOR_COUNT", 2);
        internal static int memoryValue = Setting("UNITY_MEMORY_MB", 1024);

        private static int Setting(string name, int defaultValue)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : defaultValue;
        }

        public static int processorCount { get { return processorCountValue; } }
        public static int systemMemorySize { get { return memoryValue; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960x640 size. Unity reports the size of the real screen or window.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return EngineHost.touches[index];
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis name that was never set reads as 0 here. Unity throws for an axis that is
            // not set up in the input settings.
            return EngineHost.axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled, active collider whose world box the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject go in EngineHost.AllObjects()) {
                if (!go.activeInHierarchy) {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>()) {
                    float d;
                    if (c.enabled && Enter(ray, c.bounds, out d) && d <= distance && (!hit || d < hitInfo.distance)) {
                        hit = true;
                        hitInfo.collider = c;
                        hitInfo.distance = d;
                        hitInfo.point = ray.GetPoint(d);
                    }
                }
            }
            return hit;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity);
        }

        private static bool Enter(Ray ray, Bounds box, out float distance)
        {
            // Each collider counts as its axis-aligned world box: the plain Collider is a point
            // box. Because near starts at 0, a ray that starts inside a box hits it at distance 0.
            // Unity tests the real collider shapes and does not report colliders that contain the
            // ray's origin.
            float near = 0f, far = float.MaxValue;
            Vector3 lo = box.min, hi = box.max;
            for (int i = 0; i < 3; i++) {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) {
                    if (o < lo[i] || o > hi[i]) {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Animation : Behaviour
    {
    }

    /// <summary>An orthographic camera looking along its transform's forward.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineHost.AllObjects()) {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.activeInHierarchy) {
                        if (go.tag == "MainCamera") {
                            return c;
                        }
                        // With no enabled camera tagged MainCamera, the first enabled camera found
                        // is returned. Unity's Camera.main gives null in that case.
                        first = first ?? c;
                    }
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always maps as an orthographic camera, whatever the orthographic flag holds. Unity
            // uses a perspective projection when orthographic is false.
            float sx = (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float sy = (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return transform.position + transform.right * sx + transform.up * sy + transform.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float depth = Vector3.Dot(d, transform.forward);
            float sx = Vector3.Dot(d, transform.right) / (2f * orthographicSize * aspect);
            float sy = Vector3.Dot(d, transform.up) / (2f * orthographicSize);
            return new Vector3((sx + 0.5f) * Screen.width, (sy + 0.5f) * Screen.height, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material materialValue;

        public Material material
        {
            get { return materialValue ?? (materialValue = new Material()); }
            set { materialValue = value; }
        }

        /// <summary>The world box of the object's mesh.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null || mesh.vertices.Length == 0) {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 lo = transform.TransformPoint(mesh.vertices[0]), hi = lo;
                foreach (Vector3 v in mesh.vertices) {
                    Vector3 w = transform.TransformPoint(v);
                    lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
                    hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        /// <summary>
        /// A plain array field, so changes to its elements show at once. Unity's vertices property
        /// returns and takes copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        private Color[] colorsValue = new Color[0];

        /// <summary>A copy each way, as the engine's mesh arrays are.</summary>
        public Color[] colors
        {
            get { return (Color[])colorsValue.Clone(); }
            set { colorsValue = (Color[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
