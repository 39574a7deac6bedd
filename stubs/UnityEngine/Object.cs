// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the lifecycle calls, coroutines, Instantiate and Destroy that the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed;
            bool bNull = b is null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)Cloner.CloneTree(go, parent);
            }
            if (original is Component component)
            {
                GameObject copy = Cloner.CloneTree(component.gameObject, parent);
                return (T)(Object)copy.m_Components[component.gameObject.m_Components.IndexOf(component)];
            }
            T asset = (T)original.MemberwiseClone();
            asset.name = original.name + "(Clone)";
            return asset;
        }

        /// <summary>
        /// Destruction happens at once in this stub: children, components, OnDisable and OnDestroy
        /// all run inside this call, unlike Unity, which defers the actual destruction until after
        /// the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.m_Destroyed)
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            Host.s_Objects.Add(this);
            // Every GameObject here gets a RectTransform as its first component, which the
            // transform property returns; in Unity, new GameObject gets a plain Transform.
            AddComponent(typeof(RectTransform));
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.m_Parent;
                return m_ActiveSelf && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        internal bool isAsset
        {
            get
            {
                Transform parent = transform.m_Parent;
                return m_IsAsset || (!(parent is null) && parent.gameObject.isAsset);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                OnHierarchyActiveChanged(!was);
            }
        }

        internal void OnHierarchyActiveChanged(bool active)
        {
            foreach (Component component in m_Components.ToArray())
            {
                (component as MonoBehaviour)?.OnActiveChanged(active);
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.OnHierarchyActiveChanged(active);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (!Cloner.s_Cloning)
            {
                Parts.FillBlankFields(component);
                component.OnAdded();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_Components.Find(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.m_Components)
            {
                if (component is T found)
                {
                    result.Add(found);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        internal override void DestroyNow()
        {
            Transform self = transform;
            foreach (Transform child in self.m_Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            for (int i = m_Components.Count - 1; i >= 0; i--)
            {
                m_Components[i].DestroyNow();
            }
            self.m_Parent?.m_Children.Remove(self);
            Host.s_Objects.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual void OnAdded()
        {
        }

        internal override void DestroyNow()
        {
            m_GameObject.m_Components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (gameObject.activeInHierarchy)
                {
                    OnEnabledChanged(value);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }

        internal virtual void OnEnabledChanged(bool enabled)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        private Action m_Update;

        /// <summary>
        /// Writes straight to the console, unlike Unity, where print goes through Debug.Log.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Host.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_Done = true;
            }
        }

        internal void Call(string method)
        {
            MethodInfo info = Host.FindLifecycle(GetType(), method);
            if (info != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), this, info))();
            }
        }

        internal void RunUpdate()
        {
            if (m_Update == null)
            {
                MethodInfo info = Host.FindLifecycle(GetType(), "Update");
                m_Update = info == null ? () => { } : (Action)Delegate.CreateDelegate(typeof(Action), this, info);
            }
            m_Update();
        }

        internal override void OnAdded()
        {
            Host.s_Behaviours.Add(this);
            if (!gameObject.isAsset && gameObject.activeInHierarchy)
            {
                OnActiveChanged(true);
            }
        }

        internal void OnActiveChanged(bool active)
        {
            if (gameObject.isAsset)
            {
                return;
            }
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Call("Awake");
            }
            if (m_Enabled)
            {
                OnEnabledChanged(active);
            }
        }

        internal override void OnEnabledChanged(bool enabled)
        {
            if (m_Destroyed || gameObject.isAsset)
            {
                return;
            }
            if (!enabled)
            {
                // Setting enabled to false stops this behaviour's coroutines here, as deactivation
                // does, since both reach this method; in Unity, disabling a behaviour leaves its
                // coroutines running, and only deactivating its GameObject or destroying it stops
                // them.
                Host.s_Coroutines.ForEach(c => c.m_Done |= c.m_Owner == (object)this);
            }
            Call(enabled ? "OnEnable" : "OnDisable");
        }

        internal override void DestroyNow()
        {
            if (isActiveAndEnabled)
            {
                OnEnabledChanged(false);
            }
            if (m_Awoken)
            {
                Call("OnDestroy");
            }
            base.DestroyNow();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal double m_ResumeAt;
        internal int m_LastStepFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Step()
        {
            m_LastStepFrame = Time.frameCount;
            if (!m_Routine.MoveNext())
            {
                m_Done = true;
                return;
            }
            // Any yielded value other than WaitForSeconds, a yielded Coroutine included, counts as
            // no delay here, whereas Unity waits for a yielded Coroutine to finish.
            WaitForSeconds wait = m_Routine.Current as WaitForSeconds;
            m_ResumeAt = Time.s_Time + (wait == null ? 0 : wait.m_Seconds);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;

        public RequireComponent(Type type)
        {
            m_Type = type;
        }
    }
}
