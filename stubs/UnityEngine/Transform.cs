// Stand-in for Unity's UnityEngine.Transform and RectTransform: hierarchy, Find, positions (world = parent world + local; rotation composes, scale stays local).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            // World position here is the parent's world position plus the local one, ignoring the
            // parent's rotation and scale; Unity maps the local position through the parent's
            // rotation and scale.
            get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.m_Parent, null)) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.m_Parent)
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children.");
                    return;
                }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (!ReferenceEquals(m_Parent, null))
            {
                gameObject.m_Scene = root.gameObject.m_Scene;
                Engine.RemoveRef(m_Parent.m_Children, this);
            }
            m_Parent = parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Add(this);
            // Only position and rotation are carried over; Unity also adjusts localScale so the
            // world scale stays the same.
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        // Path lookup below this transform ("Panel/Title"); inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_Children)
                    if (c.name == part) { found = c; break; }
                if (ReferenceEquals(found, null)) return null;
                t = found;
            }
            return t;
        }

        [System.Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        // AddComponent<RectTransform>: swaps this Transform for a RectTransform in place.
        internal RectTransform MakeRect()
        {
            RectTransform rt = this as RectTransform;
            if (!ReferenceEquals(rt, null)) return rt;
            rt = new RectTransform
            {
                m_GameObject = m_GameObject, m_Parent = m_Parent, m_Children = m_Children,
                m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale
            };
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children[m_Parent.m_Children.FindIndex(x => ReferenceEquals(x, this))] = rt;
            foreach (Transform c in m_Children) c.m_Parent = rt;
            m_GameObject.m_Components[0] = rt;
            m_Destroyed = true;
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta;

        /// <summary>
        /// The rect is always centred, as for a 0.5 pivot; Unity places it by the RectTransform's
        /// pivot, which this stub does not have.
        /// </summary>
        public Rect rect { get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); } }
    }
}
