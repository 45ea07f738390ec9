// Stand-in for Unity's engine (not rebuilt): its objects, components and frame, only as far as
// the game's scripts and the example's host part need them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the scenes, the frame and the messages to scripts.</summary>
    public static class Engine
    {
        /// <summary>Scene builders by build index; each makes its scene's objects in code.</summary>
        public static readonly List<(string name, Action build)> Scenes = new();
        internal static readonly List<GameObject> Objects = new();
        internal static readonly List<GameObject> Destroyed = new();
        internal static int Loaded = -1, Pending = -1;
        static bool loading;

        /// <summary>Builds the scene at once, then enables its active behaviours.</summary>
        public static void Load(int index)
        {
            Objects.Clear();
            Destroyed.Clear();
            Loaded = index;
            Pending = -1;
            loading = true;
            Scenes[index].build();
            loading = false;
            foreach (var g in Objects.ToList())
                if (g.activeInHierarchy) Send(g, "OnEnable");
        }

        /// <summary>Takes an object and its children out of the scene: a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (var t in g.transform.Tree()) Objects.Remove(t.gameObject);
            return g;
        }

        /// <summary>The scene's objects that are active in the hierarchy.</summary>
        public static IEnumerable<GameObject> Active() => Objects.Where(g => g.activeInHierarchy);

        public static void Frame()
        {
            for (int i = 0; i < Objects.Count; i++)
                foreach (var b in Behaviours(Objects[i]).Where(b => !b.started))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Each("Update");
            // Gravity is added to each rigidbody once per frame from deltaTime, so bodies hold
            // still at timeScale 0. Unity integrates physics in separate fixed steps, not once per
            // frame.
            foreach (var body in Active().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Each("LateUpdate");
            foreach (var g in Destroyed)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (var t in g.transform.Tree()) Objects.Remove(t.gameObject);
            }
            Destroyed.Clear();
            if (Pending >= 0) Load(Pending);
        }

        /// <summary>Calls a method, such as OnApplicationPause, on every active behaviour.</summary>
        public static void Broadcast(string method, object arg)
        {
            foreach (var g in Active().ToList()) Send(g, method, arg);
        }

        static void Each(string method)
        {
            for (int i = 0; i < Objects.Count; i++)
                foreach (var b in Behaviours(Objects[i]).Where(b => b.started)) Call(b, method);
        }

        static List<MonoBehaviour> Behaviours(GameObject g) =>
            g.activeInHierarchy ? g.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList() : new();

        internal static void Send(GameObject g, string method, params object[] args)
        {
            if (loading || !Objects.Contains(g)) return;
            foreach (var b in Behaviours(g)) Call(b, method, args);
        }

        /// <summary>Finds a script's method by name, as Unity does, and calls it if it is there.</summary>
        public static void Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be destroyed here, as the cast shows. It leaves the scene at the
        /// end of the frame without OnDisable or OnDestroy. Unity can also destroy components, and
        /// it sends those messages.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroyed.Add((GameObject)obj);

        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = ((GameObject)(Object)original).Copy(null);
            foreach (var t in copy.transform.Tree())
                if (t.gameObject.activeInHierarchy) Engine.Send(t.gameObject, "OnEnable");
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            var changing = transform.Tree().Select(t => t.gameObject).Where(g => g.activeInHierarchy != value).ToList();
            activeSelf = value;
            foreach (var g in changing.Where(g => g.activeInHierarchy == value))
                Engine.Send(g, value ? "OnEnable" : "OnDisable");
        }

        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            // The options argument is ignored; in Unity, RequireReceiver logs an error when no
            // script on the object has the method.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method, value);
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            // The copies are shallow: a reference to an object inside the copied hierarchy still
            // points at the original. Unity's Instantiate remaps such references to the copies.
            foreach (var c in components.Skip(1)) copy.components.Add(c.Clone(copy));
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>A field-by-field copy for Instantiate, owned by the copied object.</summary>
        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>Positions only: world position is the parent's plus the local one.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// relativeTo is ignored and the angles are simply added to the local Euler angles; in
        /// Unity, Space.World rotates about world axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => localEulerAngles += eulers;

        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);

        /// <summary>Walks the children live by index, so children added meanwhile are walked too.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        /// <summary>This transform and all below it.</summary>
        public IEnumerable<Transform> Tree() => children.ToList().SelectMany(c => c.Tree()).Prepend(this);
    }
}
