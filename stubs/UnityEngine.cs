// Plain .NET stand-in of a few UnityEngine APIs (objects, scene, transforms, frame loop).
// Not the real engine: just enough behaviour for the project's code to compile and run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None, InstanceID }
    public enum FindObjectsInactive { Exclude, Include }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Destruction happens at once here: the object is unlinked, taken out of the scene and
        /// compares equal to null right away, whereas Unity delays actual destruction until after
        /// the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
                Kill(go);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            GameObject.scene.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var t in go.transform.children) Kill(t.gameObject);
        }

        public static Object Instantiate(Object original) => Instantiate(original, null);

        public static Object Instantiate(Object original, Transform parent)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also accepts a Component
            // and copies it with its GameObject.
            if (!(original is GameObject go)) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            var copy = go.Clone(go.name + "(Clone)");
            if (parent != null) copy.transform.SetParent(parent, false);
            return copy;
        }

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            FindObjectsByType<T>(FindObjectsInactive.Exclude, sortMode);

        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            GameObject.scene.Where(g => findObjectsInactive == FindObjectsInactive.Include || g.activeInHierarchy)
                .SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().OrderBy(o => o.id).ToArray();

        /// <summary>A destroyed Object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => (other is null || other is Object) && this == (Object)other;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Run(this, routine);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;
        internal int frame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new();
        internal readonly List<Component> components = new();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public int layer { get; set; }
        public Transform transform { get; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public void SendMessage(string methodName)
        {
            // A component without the method is skipped silently; Unity's default SendMessage logs
            // an error when no component has the method.
            foreach (var c in components.ToArray()) EngineLoop.Call(c, methodName);
        }

        /// <summary>
        /// The primitive is a bare GameObject named after its type; Unity's CreatePrimitive also
        /// adds a mesh filter, a renderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new(type.ToString());

        internal GameObject Clone(string cloneName)
        {
            var copy = new GameObject(cloneName) { activeSelf = activeSelf, layer = layer };
            var t = copy.transform;
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            t.localScale = transform.localScale;
            // Components other than Transform are added fresh with default field values; Unity's
            // Instantiate copies their state.
            foreach (var c in components) if (!(c is Transform)) copy.AddComponent(c.GetType());
            foreach (var child in transform.children) child.gameObject.Clone(child.name).transform.SetParent(t, false);
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentRef;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // Like the engine, a transform is never put under itself or one of its own children.
            for (var t = parent; t != null; t = t.parentRef)
            {
                if (t == this) { Debug.LogWarning("Refused: " + parent.name + " is under " + name); return; }
            }
            Vector3 p = position, s = lossyScale;
            var r = rotation;
            parentRef?.children.Remove(this);
            parentRef = parent;
            parent?.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
            var ps = parent is null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
        }

        public Vector3 position
        {
            get => parentRef is null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef is null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef is null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                for (var t = parentRef; t is object; t = t.parentRef) s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) if ((t = t.children.Find(c => c.name == n)) is null) return null;
            return t;
        }

        Vector3 TransformPoint(Vector3 p)
        {
            var s = localScale;
            var q = localPosition + localRotation * new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            return parentRef is null ? q : parentRef.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentRef is object) p = parentRef.InverseTransformPoint(p);
            var s = localScale;
            var q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
        }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/PATH.prefab (one component type name a line) as an asset kept outside the scene.</summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            var go = new GameObject(Path.GetFileName(path));
            GameObject.scene.Remove(go);
            foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
                go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.FullName == line || t.Name == line) && typeof(Component).IsAssignableFrom(t))
                    ?? throw new TypeLoadException("No Component type named " + line));
            return go;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class WaitForEndOfFrame { }

    /// <summary>The stand-in's frame runner (not a Unity API): Start, Update, coroutines, end of frame.</summary>
    public static class EngineLoop
    {
        static int frame;
        static bool inFrame, endPhase;
        static readonly List<Coroutine> waiting = new();

        public static void RunFrame()
        {
            frame++;
            inFrame = true;
            try
            {
                // This loop calls only Start and Update; Unity also calls Awake, OnEnable and
                // LateUpdate.
                foreach (var m in Behaviours().Where(m => !m.started).ToArray())
                    if (Live(m)) { m.started = true; Call(m, "Start"); }
                foreach (var m in Behaviours().Where(m => m.started).ToArray())
                    if (Live(m)) Call(m, "Update");
                // Coroutines keep running while their GameObject is inactive; Unity stops them
                // when it is deactivated.
                foreach (var c in waiting.ToArray())
                    if (c.owner.destroyed || c.frame <= frame && (c.wait is WaitUntil u ? u.predicate() : !(c.wait is WaitForEndOfFrame)))
                        Resume(c);
                endPhase = true;
                for (Coroutine c; (c = waiting.Find(w => w.wait is WaitForEndOfFrame && w.frame <= frame)) is object;) Resume(c);
            }
            finally { inFrame = endPhase = false; }
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None);
        static bool Live(MonoBehaviour m) => !m.destroyed && m.gameObject.activeInHierarchy;

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Step(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            waiting.Remove(c);
            if (!c.owner.destroyed) Step(c);
        }

        /// <summary>Runs the routine to its next yield (an exception drops it and propagates), then queues it.</summary>
        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.wait = c.routine.Current;
            c.frame = c.wait is WaitForEndOfFrame && inFrame && !endPhase ? frame : frame + 1;
            waiting.Add(c);
        }

        /// <summary>Invokes a parameterless instance method declared by the runtime type or a base, any visibility.</summary>
        internal static void Call(object target, string method)
        {
            for (var t = target.GetType(); t is object; t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m is null) continue;
                // An exception from Start or Update is rethrown and ends the frame, where Unity
                // logs it and goes on. A Start that returns IEnumerator is invoked, but its
                // routine never runs, whereas Unity runs it as a coroutine.
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
    }
}
