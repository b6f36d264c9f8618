// Stand-in for Unity's UnityEngine.GameObject: components, active state, hierarchy lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Live;                 // false for prefab assets (Resources.Define): no scene, no lifecycle
        internal SceneData m_Scene;           // meaningful on root objects

        public GameObject(string name)
        {
            this.name = name;
            m_Live = Engine.s_AssetMode == 0;
            m_Components.Add(new Transform { m_GameObject = this });
            if (m_Live)
            {
                m_Scene = SceneManager.s_Active;
                Engine.s_Live.Add(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public Scene scene { get { return new Scene(transform.root.gameObject.m_Scene); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform)) return transform.MakeRect();
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("Cannot add component of type " + componentType.Name + " to " + name + ".");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.m_Components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in go.transform.m_Children)
                if (includeInactive || child.gameObject.m_ActiveSelf) CollectInChildren(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Finds an active object by name, or by path ("Canvas/Panel/Title") from a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.s_Live.ToArray())
            {
                if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length > 1 && !ReferenceEquals(go.transform.m_Parent, null)) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1)) : go.transform;
                if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
