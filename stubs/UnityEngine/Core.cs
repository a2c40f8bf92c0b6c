// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// not the engine, only the plainest behaviour that lets the game's scripts run on this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        internal bool destroyed;
        internal float destroyAt = -1;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, where Unity's Object.ToString also appends the type in parentheses,
        /// so logged objects read differently here.
        /// </summary>
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj && (obj.destroyAt < 0 || obj.destroyAt > Time.time + t)) { obj.destroyAt = Time.time + t; World.doomed.Add(obj); }
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            World.Active().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeFlag = true, keep, asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            World.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        internal bool inScene => !transform.root.gameObject.asset && !destroyed;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeFlag; set => SetActive(value); }
        public void SetActive(bool value)
        {
            var before = transform.Walk().Where(t => t.gameObject.activeInHierarchy).ToList();
            activeFlag = value;
            World.Changed(before, transform);
        }
        public void SetActiveRecursively(bool state)
        {
            var before = transform.Walk().Where(t => t.gameObject.activeInHierarchy).ToList();
            foreach (Transform t in transform.Walk()) t.gameObject.activeFlag = state;
            World.Changed(before, transform);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && inScene && !World.building) World.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className) => AddComponent(World.TypeNamed(className));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => !c.destroyed && World.Bases(c.GetType()).Any(t => t.Name == type));
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => !c.destroyed).ToArray();
        public Component[] GetComponentsInChildren(Type type) =>
            transform.Walk().Where(t => t.gameObject.activeInHierarchy || t.gameObject.asset || t.root.gameObject.asset)
                .SelectMany(t => t.gameObject.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            if (!World.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) any |= World.Send(t.gameObject, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (Transform t in transform.Walk().ToList())
                if (t.gameObject.activeInHierarchy) any |= World.Send(t.gameObject, methodName, parameter, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
        public NetworkView networkView => GetComponent<NetworkView>();
        public GUIText guiText => GetComponent<GUIText>();

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            IEnumerable<GameObject> found = name.StartsWith("/")
                ? World.Active().Where(g => g.transform.parent == null && g.name == parts[1])
                : World.Active().Where(g => g.name == parts[0]);
            foreach (string p in parts.Skip(name.StartsWith("/") ? 2 : 1))
                found = found.SelectMany(g => g.transform.children).Where(t => t.name == p && t.gameObject.activeInHierarchy).Select(t => t.gameObject);
            return found.FirstOrDefault();
        }
        /// <summary>
        /// Any tag string is accepted, and one that matches no object gives an empty array, whereas
        /// Unity throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public override string name { get => go.name; set => go.name = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public Rigidbody rigidbody => go.rigidbody;
        public Collider collider => go.collider;
        public AudioSource audio => go.audio;
        public Animation animation => go.animation;
        public Camera camera => go.camera;
        public NetworkView networkView => go.networkView;
        public GUIText guiText => go.guiText;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
        public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, parameter, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (this is MonoBehaviour m && go.activeInHierarchy && go.inScene && m.awoken) World.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<(string name, float at, float rate)> invokes = new List<(string, float, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in routines) c.done = true; routines.Clear(); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => invokes.Clear();
        public bool IsInvoking(string methodName) => invokes.Any(i => i.name == methodName);
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting = () => true;
        internal int resumedFrame = -1;
        internal bool done;

        // Runs until the next yield whose wait is not over; true while it goes on.
        internal void Step()
        {
            resumedFrame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); } catch (Exception x) { World.Thrown(x); break; }
                if (!more) { stack.Pop(); continue; }
                object y = e.Current;
                int frame = Time.frameCount;
                if (y is WaitForSeconds w) { float until = Time.time + w.seconds; waiting = () => Time.time >= until - 1e-4f; }
                else if (y is Coroutine c) waiting = () => c.done;
                else if (y is WWW www) waiting = () => www.isDone;
                else if (y is IEnumerator inner) { stack.Push(inner); continue; }
                else waiting = () => Time.frameCount > frame;
                return;
            }
            done = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos, scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Walk()));
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public Transform root => parentT == null ? this : parentT.root;
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string p in path.Split('/')) t = t?.children.FirstOrDefault(c => c.name == p);
            return t;
        }

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position, s = lossyScale; Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                rotation = r; position = p;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    // Instantiate: copies a hierarchy with its components' serialized fields, pointing inner references at the copies.
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            // Only a GameObject or a Component can be copied here; any other Object fails this
            // cast, unlike Unity, which also instantiates assets such as materials and
            // ScriptableObjects.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject copy = Copy(src.transform, null, map, made);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = pos ?? src.transform.position;
            copy.transform.rotation = rot ?? src.transform.rotation;
            if (!World.building)
                foreach (GameObject g in made.Where(g => g.activeInHierarchy)) foreach (Component c in g.components.ToList()) World.Wake(c);
            return (Object)map[original];
        }

        static GameObject Copy(Transform t, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            var g = new GameObject(t.name) { tag = t.gameObject.tag, layer = t.gameObject.layer, activeFlag = t.gameObject.activeFlag };
            made.Add(g);
            map[t.gameObject] = g;
            map[t] = g.transform;
            if (parent != null) { g.transform.parent = parent; }
            g.transform.localPosition = t.localPosition; g.transform.localRotation = t.localRotation; g.transform.localScale = t.localScale;
            foreach (Component c in t.gameObject.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in t.children) Copy(child, g.transform, map, made);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Component) || t == typeof(MonoBehaviour) || f.IsNotSerialized) continue;
                    // Public or SerializeField fields are copied here even when readonly, which
                    // Unity's serialization skips.
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            if (v.GetType().IsSerializable && !v.GetType().IsValueType && v.GetType().Assembly != typeof(object).Assembly)
            {
                object n = Activator.CreateInstance(v.GetType());
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(n, Remap(f.GetValue(v), map));
                return n;
            }
            // A field holding a Dictionary, another framework reference type or a class not marked
            // Serializable keeps the same object in the copy, so original and clone share it;
            // Unity does not serialize such fields, so its clone gets the value from the field
            // initializer.
            return v;
        }
    }
}
