// Stand-in for the Unity engine (not rebuilt here): objects, components, messages, the frame loop,
// plain 2D and 3D physics, input and the other engine services, with just the members the game
// calls. EngineHost is the host's side: it runs frames as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect at the end of the frame; after that the object equals null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                EngineHost.doomed.Add(obj);
        }

        /// <summary>
        /// Clones a GameObject with its children and components: public fields are copied, with
        /// references into the cloned tree pointed at the clones; the clones wake at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; passing a component throws
            // InvalidCastException, whereas Unity clones the component's GameObject and returns
            // the cloned component.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source.transform, null, clones);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is GameObject || pair.Key is Transform)
                    continue;
                // Only public fields are copied, and arrays or lists end up shared by the original
                // and the clone, unlike Unity, which also copies private serialized fields and
                // gives the clone its own collections.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    Object reference = value as Object;
                    field.SetValue(pair.Value, reference != null && clones.ContainsKey(reference) ? clones[reference] : value);
                }
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        static GameObject Clone(Transform source, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.gameObject.activeSelf;
            clones[source.gameObject] = copy;
            clones[source] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.localPosition;
            copy.transform.localRotation = source.localRotation;
            copy.transform.localScale = source.localScale;
            foreach (Component component in source.gameObject.components.Skip(1))
                clones[component] = copy.Add(component.GetType(), false);
            foreach (Transform child in source.children)
                Clone(child, copy.transform, clones);
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)b == null)
                return (object)a == null || a.destroyed;
            if ((object)a == null)
                return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(typeof(Transform), false);
            EngineHost.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        /// <summary>
        /// Activating wakes the components that have not woken yet, as a scene load does.
        /// </summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity: activating only runs the Awakes
            // not yet run, and deactivating sends nothing.
            activeSelf = value;
            if (activeInHierarchy)
                EngineHost.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);
        public Component AddComponent(Type componentType) => Add(componentType, true);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Add(Type type, bool wake)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (wake && activeInHierarchy)
                EngineHost.Wake(this);
            return component;
        }

        /// <summary>
        /// Calls the message on every enabled behaviour of this object, if it is active.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour defines is silently ignored here, whereas Unity's
            // SendMessage logs an error by default when nothing receives it.
            if (activeInHierarchy)
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                    if (EngineHost.Runs(behaviour))
                        EngineHost.Send(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are included here, unlike Unity, which skips components on inactive
        /// objects unless includeInactive is passed.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            Tree(transform).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            T found = default(T);
            for (Transform t = transform; t != null && found == null; t = t.parent)
                found = t.GetComponent<T>();
            return found;
        }

        static IEnumerable<Transform> Tree(Transform root) =>
            new[] { root }.Concat(root.children.SelectMany(Tree));
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Unity's enabled is a property whose changes send OnEnable and OnDisable; here it is a
        /// plain field, so toggling it only changes whether the frame loop calls the behaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));
        public void StartCoroutine(IEnumerator routine) => EngineHost.Step(this, routine);

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            EngineHost.Send(this, methodName, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the engine: one call a frame, a level-load broadcast, and a clean slate.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines =
            new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        static double Now => frameCount * (double)Time.deltaTime;

        /// <summary>
        /// Runs one frame: the Starts due, FixedUpdate, the physics step, Update, the Invokes and
        /// coroutines due, LateUpdate, then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            Time.time = (float)Now;
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started && Runs(b)))
                {
                    behaviour.started = more = true;
                    Send(behaviour, "Start", null);
                }
            }
            Call("FixedUpdate");
            Physics2D.Step();
            Rigidbody.Step();
            Call("Update");
            foreach (var due in routines.Where(r => Now >= r.due - 1e-6).ToList())
            {
                routines.Remove(due);
                // Only destroying the owner stops its routine here; Unity also stops an object's
                // coroutines when that object is deactivated.
                if (due.owner)
                    Step(due.owner, due.routine);
            }
            Call("LateUpdate");
            foreach (Object obj in doomed)
                Remove(obj);
            doomed.Clear();
            frameCount++;
        }

        /// <summary>
        /// Sends a message, such as OnLevelWasLoaded, to every active object.
        /// </summary>
        public static void Broadcast(string methodName, object value)
        {
            foreach (GameObject obj in objects.ToList())
                obj.SendMessage(methodName, value);
        }

        /// <summary>
        /// Empties the scene, time, input and the other engine state, as a fresh start does.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            frameCount = 0;
            Time.time = 0;
            Physics2D.ignored.Clear();
            Input.axes.Clear();
            Input.keys.Clear();
            Input.buttons.Clear();
            Application.requestedLevel = -1;
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static bool Runs(MonoBehaviour behaviour) =>
            !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Call(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.started && Runs(behaviour))
                    Send(behaviour, methodName, null);
        }

        internal static void Wake(GameObject obj)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
            foreach (Transform child in obj.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Wake(child.gameObject);
        }

        /// <summary>
        /// Calls the most derived method of that name, private and base-class ones included, with
        /// or without its parameter.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string methodName, object value)
        {
            MethodInfo method;
            if (!messages.TryGetValue((behaviour.GetType(), methodName), out method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance |
                        BindingFlags.Public | BindingFlags.NonPublic);
                messages[(behaviour.GetType(), methodName)] = method;
            }
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Remove(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
            {
                // OnDestroy is never sent here, unlike Unity, which calls it on each destroyed
                // behaviour.
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToList())
                Remove(child.gameObject);
            gameObject.transform.parent = null;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.destroyed = true;
            objects.Remove(gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame is one fixed step.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        LeftControl,
    }

    /// <summary>
    /// The device: returns what the host has set.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttons = new HashSet<string>();

        /// <summary>
        /// An axis or button the host never set gives 0 or false here, whereas Unity throws an
        /// ArgumentException for a name missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    }

    public static class Application
    {
        /// <summary>
        /// The level last asked for by LoadLevel, for the host to load; -1 until then.
        /// </summary>
        public static int requestedLevel = -1;

        public static void LoadLevel(int index) { requestedLevel = index; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount => positions.Length;

        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }
}
