// Stand-in for the Unity engine's core (UnityEngine): objects, components, transforms, the camera,
// the screen and the log, with Unity's rules for what src/ calls. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Component> Live = new List<Component>();

        /// <summary>
        /// Unity delays destruction until the end of the frame and also accepts a component. Here
        /// the object leaves Live at once, and anything other than a GameObject fails the cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            gameObject.components.ForEach(c => Live.Remove(c));
            gameObject.transform.SetParent(null, false);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only live components on active objects are searched, so asking for GameObject finds
            // nothing, unlike Unity.
            return Live.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// No Awake or OnEnable runs on the new component, unlike Unity, which calls Awake inside
        /// AddComponent. Engine.RunFrame only ever calls Start and Update.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // As Unity's serializer does for a new component: required components first, then defaults
        // for the serialized fields left null.
        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true).Where(r => !components.Any(r.type.IsInstanceOfType)))
            {
                AddComponent(require.type);
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type fieldType = field.FieldType;
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(component) == null)
                    {
                        if (fieldType == typeof(string))
                        {
                            field.SetValue(component, "");
                        }
                        else if (fieldType.IsDefined(typeof(SerializableAttribute), false) && !fieldType.IsAbstract && fieldType.GetConstructor(Type.EmptyTypes) != null)
                        {
                            field.SetValue(component, Activator.CreateInstance(fieldType));
                        }
                    }
                }
            }
            components.Add(component);
            Live.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The object's own component is returned even when the object is inactive, and only
        /// children whose activeSelf is true are searched. Unity returns a component only from an
        /// object that is active in the hierarchy.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public virtual Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is stored but never used, because position and SetParent ignore it. In Unity, a
        /// parent's rotation turns its children's positions.
        /// </summary>
        public Quaternion rotation { get; set; }
        public Transform parent { get; private set; }

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.lossyScale); }
            set
            {
                Vector3 scale = parent == null ? Vector3.one : parent.lossyScale;
                Vector3 offset = parent == null ? value : value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }

        public Rect rect
        {
            get
            {
                var parentRect = parent as RectTransform;
                Vector2 size = sizeDelta + (parentRect == null ? Vector2.zero : Vector2.Scale(parentRect.rect.size, anchorMax - anchorMin));
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 local = anchoredPosition;
                if (parent is RectTransform parentRect)
                {
                    Rect area = parentRect.rect;
                    Vector2 anchor = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                    local += new Vector2(area.xMin, area.yMin) + Vector2.Scale(area.size, anchor);
                }
                return new Vector3(local.x, local.y, base.localPosition.z);
            }
            set
            {
                Vector3 current = localPosition;
                base.localPosition = value;
                anchoredPosition += new Vector2(value.x - current.x, value.y - current.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 move = value - offsetMin;
                sizeDelta -= move;
                anchoredPosition += Vector2.Scale(move, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 move = value - offsetMax;
                sizeDelta += move;
                anchoredPosition += Vector2.Scale(move, pivot);
            }
        }
    }

    public sealed class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        Vector3 view => new Vector3(2f * orthographicSize * Screen.width / Screen.height, 2f * orthographicSize, 1f);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + Vector3.Scale(position - new Vector3(0.5f, 0.5f, 0f), view);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / view.x + 0.5f, offset.y / view.y + 0.5f, offset.z);
        }
    }

    public sealed class BoxCollider2D : Component
    {
        public Vector2 offset;
        public Vector2 size;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// The host's part, not Unity's: runs frames as the engine's player loop does.
    /// </summary>
    public static class Engine
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
            public int frame;
        }

        static readonly List<Routine> Routines = new List<Routine>();
        static int frameCount;

        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in Routines.ToArray())
            {
                // A routine stops only when its owner is destroyed. Unity also stops a coroutine
                // when the owner's GameObject is deactivated.
                if (routine.frame != frameCount && Time.time >= routine.resumeAt && Object.Live.Contains(routine.owner))
                {
                    Step(routine);
                }
            }
        }

        public static void Reset()
        {
            Object.Live.Clear();
            Routines.Clear();
            Time.time = 0;
            SceneManagement.SceneManager.Reset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            Routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            if (!Object.Live.Contains(behaviour) || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            behaviour.started = true;
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                    }
                    return;
                }
            }
        }

        static void Step(Routine routine)
        {
            routine.frame = frameCount;
            try
            {
                if (routine.steps.MoveNext())
                {
                    // Any yielded value other than WaitForSeconds resumes on the next frame. Unity
                    // instead waits for a yielded Coroutine or nested IEnumerator to finish.
                    routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            Routines.Remove(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
    }

    public class AsyncOperation
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
    }
}
