// Stand-in for Unity's Debug, Application, SystemInfo, Screen, Input (a simulated state the host sets per frame) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    // Log lines go to standard output; warnings and errors carry a prefix.
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message == null ? "Null" : message.ToString(), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, message == null ? "Null" : message.ToString(), ""); }
        public static void LogError(object message) { Write(LogType.Error, message == null ? "Null" : message.ToString(), ""); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.WriteLine(prefix + message + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.RaiseLog(message, stackTrace, type);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        // From this machine's network state, as a device tells it: a local network while an interface other than the
        // loopback is up, whether or not it leads outside.
        public static NetworkReachability internetReachability
        {
            get
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && adapter.OperationalStatus == OperationalStatus.Up)
                        return NetworkReachability.ReachableViaLocalAreaNetwork;
                return NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Only logs the URL. Unity opens it with the platform's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        // A random id made once and kept in Engine.PrefsFolder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Engine.PrefsFolder, "DeviceId.txt");
                string id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
                if (id.Length > 0) return id;
                id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Engine.PrefsFolder);
                File.WriteAllText(file, id);
                return id;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 whatever the window. Unity reports the actual screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Stand-in only: Input.SimulateKeyDown / SimulateTouch set what the next frame (Engine.Step) sees; the state is
    // cleared when that frame ends. uiHits are what EventSystem.RaycastAll reports during that frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();
        static readonly List<Touch> s_NextTouches = new List<Touch>(), s_Touches = new List<Touch>();
        static readonly List<GameObject> s_NextHits = new List<GameObject>();
        internal static readonly List<GameObject> s_Hits = new List<GameObject>();

        public static void SimulateKeyDown(KeyCode key) { s_NextKeys.Add(key); }

        public static void SimulateTouch(Vector2 position, TouchPhase phase, params GameObject[] uiHits)
        {
            s_NextTouches.Add(new Touch { position = position, phase = phase });
            s_NextHits.AddRange(uiHits);
        }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        internal static void BeginFrame()
        {
            Move(s_NextKeys, s_Keys);
            Move(s_NextTouches, s_Touches);
            Move(s_NextHits, s_Hits);
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            s_Touches.Clear();
            s_Hits.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            s_NextKeys.Clear();
            s_NextTouches.Clear();
            s_NextHits.Clear();
        }

        static void Move<T>(ICollection<T> from, ICollection<T> to)
        {
            to.Clear();
            foreach (T item in from) to.Add(item);
            from.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is discarded. Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is discarded. Unity's ContextMenu keeps it as menuItem.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        /// <summary>
        /// Takes one type only. Unity's RequireComponent also has constructors taking two and three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
