using System;
using UnityEngine;
using UnityEngine.EventSystems;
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
        /// A button whose onClick calls target's method (none if method is null), bound as the
        /// inspector binds it; label adds a Text child named "Label".
        /// </summary>
        public static Button Button(string name, GameObject parent, Component target, string method, string label = null)
        {
            Button button = Add<Button>(name, parent);
            if (method != null) button.onClick.AddPersistentListener(target, method);
            if (label != null) Text("Label", button.gameObject, label);
            return button;
        }

        /// <summary>
        /// Binds target's method to a pointer event on go through its EventTrigger, as the
        /// inspector binds it.
        /// </summary>
        public static void Trigger(GameObject go, EventTriggerType type, Component target, string method)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) trigger = go.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(target, method);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// A reference the scene leaves empty: an unwoken component destroyed at the end of the
        /// first frame, so the scene's filling of references passes it over and the game sees null.
        /// </summary>
        public static T None<T>() where T : Component
        {
            GameObject holder = Object("None", null, false);
            T component = holder.AddComponent<T>();
            UnityEngine.Object.Destroy(holder);
            return component;
        }

        /// <summary>
        /// Blank art named name 0, name 1, ...
        /// </summary>
        public static Sprite[] Sprites(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = new Sprite { name = name + " " + i };
            }
            return sprites;
        }
    }
}
