// A stand-in for the engine's rendering, sound, animation, PlayerPrefs, WWW and Network parts: nothing is
// drawn, heard or sent. Each part keeps what the scripts set and answers what they ask, plainly
// (sounds and animations "play" for their length by Time.time, RPCs to remote players are logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    // ---- Rendering ----
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => World.Active().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>A perspective ray from the camera's position through a screen point (origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = Screen.width / (float)Screen.height;
            Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * t * aspect, (2 * p.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        /// <summary>One mesh of all the instances' meshes, each moved by its transform matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var u = new List<Vector2>(); var t = new List<int>();
            foreach (CombineInstance c in combine)
            {
                Mesh m = c.mesh; int start = v.Count;
                for (int i = 0; i < m.vertices.Length; i++)
                {
                    v.Add(c.transform.MultiplyPoint3x4(m.vertices[i]));
                    n.Add(i < m.normals.Length ? c.transform.MultiplyVector(m.normals[i]).normalized : Vector3.zero);
                    u.Add(i < m.uv.Length ? m.uv[i] : new Vector2(0, 0));
                }
                t.AddRange(m.triangles.Select(i => start + i));
            }
            vertices = v.ToArray(); normals = n.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public int emitted;
        public void Emit(int count) { emitted += count; }
    }

    public class Texture2D : Object { }

    // ---- Sound ----
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end;
        /// <summary>True from Play until the clip's length has passed.</summary>
        public bool isPlaying => Time.time < end;
        public void Play() { end = Time.time + (clip != null ? clip.length : 0); }
        public void Stop() { end = 0; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    // ---- Animation ----
    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>A view of one clip of an Animation; its speed is kept by the Animation.</summary>
    public class AnimationState
    {
        readonly Animation owner; readonly int index;
        internal AnimationState(Animation owner, int index) { this.owner = owner; this.index = index; }
        public float length => owner.lengths[index];
        public float speed { get => owner.speeds[index]; set => owner.speeds[index] = value; }
    }

    public class Animation : Behaviour
    {
        internal string[] names = new string[0];
        internal float[] lengths = new float[0], speeds = new float[0];
        float end;

        public void AddClip(AnimationClip clip, string newName)
        {
            names = names.Append(newName).ToArray(); lengths = lengths.Append(clip.length).ToArray(); speeds = speeds.Append(1f).ToArray();
        }

        public AnimationState this[string name] { get { int i = Array.IndexOf(names, name); return i < 0 ? null : new AnimationState(this, i); } }
        public bool isPlaying => Time.time < end;
        /// <summary>Plays the first clip added.</summary>
        public bool Play() => names.Length > 0 && Play(names[0]);
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            end = Time.time + s.length / Mathf.Abs(s.speed);
            return true;
        }
        public void Stop() { end = 0; }
    }

    // ---- PlayerPrefs: a plain text file, one "key<TAB>value" a line ----
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab >= 0) data[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return data;
            }
        }

        /// <summary>Forgets what is in memory; the next use reads the file again.</summary>
        internal static void Reload() { data = null; }

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllLines(path, Data.Select(p => p.Key + "\t" + p.Value));
    }

    // ---- WWW: real HTTP ----
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        public string text { get; private set; }
        /// <summary>Null on success, else what went wrong.</summary>
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url) { task = Task.Run(() => Fetch(url, null)); }
        public WWW(string url, WWWForm form) { task = Task.Run(() => Fetch(url, new FormUrlEncodedContent(form.fields))); }

        async Task Fetch(string url, HttpContent body)
        {
            try
            {
                using HttpResponseMessage r = body == null ? await client.GetAsync(url) : await client.PostAsync(url, body);
                text = await r.Content.ReadAsStringAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    // ---- Network: no peers run in this process ----
    public struct NetworkPlayer
    {
        readonly int number;
        internal NetworkPlayer(int number) { this.number = number; }
        /// <summary>The player's number: 0 for the server, 1.. for the connections.</summary>
        public override string ToString() => number.ToString();
    }

    public static class Network
    {
        public static bool isServer { get; private set; }
        public static NetworkPlayer[] connections { get; private set; } = new NetworkPlayer[0];

        /// <summary>For the host: n above 0 makes this a server with n connected clients; 0 disconnects.</summary>
        internal static void SetClients(int n)
        {
            isServer = n > 0;
            connections = Enumerable.Range(1, n).Select(i => new NetworkPlayer(i)).ToArray();
        }
    }

    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public class NetworkView : Behaviour
    {
        /// <summary>All/AllBuffered call the [RPC] method on this object's scripts at once; every mode goes to the remote players.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered)
                foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (m != null && m.IsDefined(typeof(RPC))) m.Invoke(b, args);
                }
            foreach (NetworkPlayer p in mode == RPCMode.Server ? new[] { default(NetworkPlayer) } : Network.connections) RPC(name, p, args);
        }

        /// <summary>No other peer runs here: the call is logged.</summary>
        public void RPC(string name, NetworkPlayer target, params object[] args) =>
            Debug.Log("RPC " + name + " to player " + target + " (" + string.Join(", ", args) + ")");
    }
}
