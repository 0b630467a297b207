// Stand-in for Unity's engine (UnityEngine.dll): objects, game objects, components and behaviours.
// The lifecycle they go through is run by Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { var c = this as Component; return (object)c != null ? c.m_GameObject.m_Name : m_Name; }
            set { var c = this as Component; if ((object)c != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj, float t = 0f) { Host.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Host.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of a child object to be kept, whereas Unity keeps only root objects
            // and, for a child, logs a warning instead.
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.m_Keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Host.ActiveObjects())
                foreach (var c in go.m_Components)
                    if (c is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Live;   // in the running scene, not a prefab
        internal bool m_Keep;   // DontDestroyOnLoad
        internal string m_Tag = "Untagged";
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name;
            // Every new object gets a RectTransform here, whereas Unity gives a plain GameObject
            // an ordinary Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Host.Created(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }
        public bool active { get { return activeSelf; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Host.Refresh(this, false);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (var child in go.m_Transform.m_Children) Collect(child.m_GameObject, list);
        }

        /// <summary>
        /// Matches the whole name only; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Host.ActiveObjects())
                if (go.m_Name == name) return go;
            return null;
        }
        /// <summary>
        /// An unknown tag gives an empty array here, whereas Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Host.ActiveObjects())
                if (go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Host.Refresh(m_GameObject, false); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnabled, m_Started;

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Host.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal float m_ResumeAt;
        internal int m_Frame;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
