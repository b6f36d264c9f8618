// Stand-in for Unity's serializer as Instantiate and scene loading use it: the serialized-field rule, copying fields onto clones, and filling a scene's references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Instance fields that are public or [SerializeField], not [NonSerialized], const or readonly, of a
        // serializable type; base-class fields first.
        internal static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(t, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
            {
                List<FieldInfo> level = new List<FieldInfo>();
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) level.Add(f);
                }
                list.InsertRange(0, level);
            }
            result = list.ToArray();
            s_Fields[t] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializable(e);
            if (typeof(UnityEvent).IsAssignableFrom(t)) return true;
            return IsEngineStruct(t) || IsPlain(t);
        }

        // A [Serializable] class or struct of the game's (System types such as DateTime or Dictionary are not).
        internal static bool IsPlain(Type t)
        {
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum && !t.ContainsGenericParameters
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEvent).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && ElementType(t) == null;
        }

        internal static bool IsEngineStruct(Type t) { return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace == "UnityEngine"; }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return FormatterServices.GetUninitializedObject(t);
            }
        }

        // Engine and library stand-ins live in this assembly; the game's types do not.
        internal static bool IsLibraryType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (ReferenceEquals(src, null) && original is Component) src = ((Component)original).m_GameObject;
            if (ReferenceEquals(src, null)) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            Engine.s_Deserializing++;
            GameObject clone;
            try
            {
                clone = CloneTree(src, null, map, sources);
                foreach (Component c in sources) CopyFields(c, map[c], map);
                clone.name = src.name + "(Clone)";
                clone.transform.m_LocalPosition = position ?? src.transform.position;
                clone.transform.m_LocalRotation = rotation ?? src.transform.rotation;
            }
            finally
            {
                Engine.s_Deserializing--;
            }
            Engine.Awaken(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.transform;
            Transform ct = st is RectTransform ? go.transform.MakeRect() : go.transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            if (!ReferenceEquals(parent, null))
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            map[st] = ct;
            sources.Add(st);
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                Component cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                cc.m_GameObject = go;
                if (sc is Behaviour) ((Behaviour)cc).m_Enabled = ((Behaviour)sc).m_Enabled;
                go.m_Components.Add(cc);
                Engine.ComponentAdded(cc);
                map[sc] = cc;
                sources.Add(sc);
            }
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, ct, map, sources);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
        }

        // Copies a serialized value: references into the cloned hierarchy point at the clones, other references are
        // kept, containers and [Serializable] values are copied.
        internal static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object o = v as Object, m;
                return !ReferenceEquals(o, null) && map.TryGetValue(o, out m) ? m : o;
            }
            if (v == null)
                return depth < MaxDepth && (IsPlain(t) || typeof(UnityEvent).IsAssignableFrom(t)) ? Create(t) : null;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsEngineStruct(t)) return v;
            Type e = ElementType(t);
            if (e != null)
            {
                IList src = (IList)v;
                IList dst = t.IsArray ? Array.CreateInstance(e, src.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < src.Count; i++)
                {
                    object item = Copy(src[i], e, map, depth + 1);
                    if (t.IsArray) dst[i] = item;
                    else dst.Add(item);
                }
                return dst;
            }
            if (v is UnityEvent) return ((UnityEvent)v).CloneFor(map);
            if (depth >= MaxDepth) return null;
            object copy = Create(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return copy;
        }

        // ---- filling a scene's serialized references ----

        sealed class Wiring
        {
            public List<Component> Scope = new List<Component>();
            public Queue<Component> Work = new Queue<Component>();
            public List<GameObject> Created = new List<GameObject>();
        }

        /// <summary>
        /// Unity has no such step: there an unassigned serialized reference just stays null. Here
        /// each game (not library) component under the roots has its null references filled, and
        /// the objects made for them are awakened once filling ends.
        /// </summary>
        internal static void Wire(List<GameObject> roots)
        {
            Wiring w = new Wiring();
            Engine.s_Deserializing++;
            try
            {
                foreach (GameObject root in roots) w.Scope.AddRange(root.GetComponentsInChildren<Component>(true));
                foreach (Component c in w.Scope)
                    if (!IsLibraryType(c.GetType())) w.Work.Enqueue(c);
                while (w.Work.Count > 0)
                {
                    Component c = w.Work.Dequeue();
                    if (!c.m_Destroyed) WireObject(c, c.GetType(), c.m_GameObject, w, 0);
                }
            }
            finally
            {
                Engine.s_Deserializing--;
            }
            foreach (GameObject go in w.Created) Engine.Awaken(go);
        }

        static void WireObject(object target, Type t, GameObject owner, Wiring w, int depth)
        {
            foreach (FieldInfo f in Fields(t))
            {
                if (IsLibraryType(f.DeclaringType)) continue;
                object v = f.GetValue(target);
                object nv = WireValue(v, f.FieldType, f.Name, owner, w, depth);
                if (!ReferenceEquals(v, nv) || f.FieldType.IsValueType) f.SetValue(target, nv);
            }
        }

        static object WireValue(object v, Type t, string name, GameObject owner, Wiring w, int depth)
        {
            Type e = ElementType(t);
            if (e != null)
            {
                IList list = (IList)v ?? (t.IsArray ? Array.CreateInstance(e, 0) : (IList)Activator.CreateInstance(t));
                // A null list or array becomes an empty one. Null reference entries are filled one
                // by one, each named after the field and its index, so entry 1 of a field named
                // items is named "items 1".
                for (int i = 0; i < list.Count; i++) list[i] = WireValue(list[i], e, name + " " + i, owner, w, depth + 1);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReferenceEquals(v, null) ? MakeReference(t, name, owner, w) : v;
            if (typeof(UnityEvent).IsAssignableFrom(t)) return v ?? Create(t);
            if (IsPlain(t) && depth < MaxDepth)
            {
                if (v == null) v = Create(t);
                WireObject(v, t, owner, w, depth + 1);
            }
            return v;
        }

        /// <summary>
        /// A null GameObject field gets a new child of the owner named after the field. A null
        /// field of a game component type takes the first matching component already gathered from
        /// the scene, or else a new child carrying that component, as library component types
        /// always get. Other asset types get a blank instance, and abstract types and the Object,
        /// Component, Behaviour and MonoBehaviour bases stay null.
        /// </summary>
        static Object MakeReference(Type t, string name, GameObject owner, Wiring w)
        {
            if (t == typeof(GameObject)) return NewChild(owner, name, w);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
                if (!IsLibraryType(t))
                    foreach (Component c in w.Scope)
                        if (!c.m_Destroyed && t.IsInstanceOfType(c)) return c;
                GameObject child = NewChild(owner, name, w);
                Component comp = child.AddComponent(t);
                foreach (Component c in child.m_Components)
                {
                    w.Scope.Add(c);
                    // Each new game component joins the scope and the queue, so later fields can
                    // reuse it and its own null references get filled too.
                    if (!IsLibraryType(c.GetType())) w.Work.Enqueue(c);
                }
                return comp;
            }
            if (t == typeof(Object) || t.IsAbstract) return null;
            Object asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        static GameObject NewChild(GameObject owner, string name, Wiring w)
        {
            GameObject go = new GameObject(name);
            // A child made under an owner that is not live is taken out of Engine.s_Live, so it is
            // not live either.
            if (go.m_Live && !owner.m_Live)
            {
                go.m_Live = false;
                Engine.RemoveRef(Engine.s_Live, go);
            }
            go.transform.SetParent(owner.transform, false);
            w.Created.Add(go);
            return go;
        }
    }
}
