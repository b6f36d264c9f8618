// Stand-in for Unity's UnityEngine.Object: names, Unity's null semantics, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        // Instantiate of an asset that is not a GameObject (a Sprite, a TextAsset, ...).
        internal Object CloneAsset()
        {
            // MemberwiseClone makes a shallow copy, so lists, arrays and nested class instances
            // stay shared with the original. Unity's Instantiate instead copies an asset's
            // serialized data into new containers.
            Object o = (Object)MemberwiseClone();
            o.m_Name = m_Name + "(Clone)";
            return o;
        }

        // Objects are "null" for Unity's operators once destroyed, or before they exist (C# null).
        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static Object Instantiate(Object original) { return Serialization.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Serialization.Instantiate(original, position, rotation); }

        // Destroy happens at the end of the frame.
        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (IsNull(go) || !go.m_Live) return;
            if (!ReferenceEquals(go.transform.parent, null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = SceneManagement.SceneManager.s_DontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindActive(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindActive(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
