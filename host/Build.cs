using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Helpers for scene and prefab files: objects, components and UI as a scene file would hold
    /// them. A parent of null makes a root object.
    /// </summary>
    public static class Build
    {
        public static GameObject Object(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// A new object carrying T.
        /// </summary>
        public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        public static Text Text(string name, GameObject parent, string text = "")
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>
        /// A button whose onClick calls target's method, bound as the inspector binds it; label
        /// adds a Text child named "Label".
        /// </summary>
        public static Button Button(string name, GameObject parent, Component target, string method, string label = null)
        {
            Button button = Add<Button>(name, parent);
            button.onClick.AddPersistentListener(target, method);
            if (label != null) Text("Label", button.gameObject, label);
            return button;
        }
    }
}
