// Stand-in for the game engine (Unity): objects, components and transforms, with the engine's
// behaviour that the game's scripts rely on. Not the engine; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object equals null and is false as a bool, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent); }
        public static void Destroy(Object obj) { Engine.DestroyAtEndOfFrame(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child object, or a component on one, is left alone here without a word, while the
            // engine logs a warning that DontDestroyOnLoad only works on root objects.
            if (go != null && go.transform.parent == null) go.m_Scene = SceneManager.s_DontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go is T g) found.Add(g);
                foreach (Component c in go.m_Components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Scene.Data m_Scene;
        private bool m_Active = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag here; the engine throws for a tag that is not defined in
        /// its tag manager, and so do its CompareTag and FindGameObjectWithTag when given one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Scene scene { get { return new Scene(RootScene); } }
        internal Scene.Data RootScene { get { return transform.root.gameObject.m_Scene; } }
        // In a loaded scene and active: only such objects get lifecycle calls and are found.
        internal bool IsLive { get { return activeInHierarchy && !m_Destroyed && RootScene != null && RootScene.loaded; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            m_Scene = Engine.CreationScene;
            Engine.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, Transform t) // for clones: no scene yet, no waking
        {
            this.name = name;
            transform = t;
            Attach(t);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            m_Components.Add(c);
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (value) Engine.Wake(this);
            else Engine.Sleep(this);
        }

        internal void SetActiveWithoutCalls(bool value) { m_Active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null) throw new ArgumentNullException(nameof(componentType));
            var c = (Component)Activator.CreateInstance(componentType);
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        // Self first, then children in hierarchy order, over active objects only.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) if (c is T t) found.Add(t);
            foreach (Transform child in go.transform.m_Children.ToArray()) Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb) Engine.Invoke(mb, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.LiveObjects().FirstOrDefault(go => go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            // Only a switch to enabled reaches the engine here and switching off calls nothing,
            // unlike the engine, which sends OnDisable when an active behaviour goes from enabled
            // to disabled.
            set { bool was = m_Enabled; m_Enabled = value; if (value && !was) Engine.Wake(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_EnableCalled, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where the
        /// engine throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Scene.Data sceneBefore = gameObject.RootScene;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            gameObject.m_Scene = p == null ? sceneBefore : null;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
            }
            Engine.Wake(gameObject);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>
        /// Scale is taken per axis from lossyScale before rotating, so under a rotated parent with
        /// uneven scale the point can differ from the engine, whose full matrix can also shear.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Vector3.Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public void Translate(Vector3 translation) { position += TransformDirection(translation); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text, and the range bounds further down, are thrown away here, while the engine's
    /// attributes keep them in their header, min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
