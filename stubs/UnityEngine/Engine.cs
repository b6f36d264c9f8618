// Stand-in for Unity's player loop (messages, coroutines, Invoke, Destroy, Time) with the static class Engine that drives it.
//
// Engine is a stand-in-only API (Unity has no such class); the host and the tests drive the simulated loop with it:
//   Engine.Step()                     one frame of 1/30 s: WWW requests in flight complete, Start, Update, Invoke, coroutines,
//                                     OnGUI, end of frame, Destroy, scene load
//   Engine.Run(seconds)               frames until the clock advanced that much
//   Engine.RunUntil(cond, maxSeconds) frames until cond() holds; false if maxSeconds passed first
//   Engine.Reset()                    destroys every object (DontDestroyOnLoad ones too), clears coroutines, invokes,
//                                     input and loaded assets, resets the clock and Random; definitions are kept
//   Engine.Pause(bool), Engine.Quit() send OnApplicationPause / OnApplicationQuit
//   Engine.FillSerializedFields(root) wires a hierarchy's null serialized references the way a scene file would
//   Engine.PrefsFolder                where PlayerPrefs keeps its file (RENVETRA_PREFS, else ~/.renvetra)
//   Engine.ResourcesFolder            what Resources.Load reads (RENVETRA_RESOURCES, else Renvetra/Resources
//                                     found upwards from the program's folder)
// Messages (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, OnApplicationPause/Quit) are found by reflection at
// any access level, base classes included. Exceptions they throw are logged and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 1f / 30f;

        internal static int s_AssetMode, s_Deserializing;
        internal static readonly List<GameObject> s_Live = new List<GameObject>();
        internal static readonly List<WWW> s_Requests = new List<WWW>();
        static readonly List<Component> s_Updatable = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_Destroys = new List<Object>();
        static bool s_InFrame, s_InEndOfFrame;

        internal static double s_Time;
        internal static int s_FrameCount;
        internal static float s_DeltaTime;

        public static void Step()
        {
            if (s_InFrame) throw new InvalidOperationException("Engine.Step() called from inside a frame.");
            s_InFrame = true;
            try
            {
                s_FrameCount++;
                s_DeltaTime = FrameTime;
                s_Time += s_DeltaTime;
                CompleteRequests();
                Input.BeginFrame();

                foreach (Component c in s_Updatable.ToArray())
                    if (!c.m_Started && c.m_EnabledCalled && !c.m_Destroyed)
                    {
                        c.m_Started = true;
                        Call(c, MessagesOf(c.GetType()).Start);
                    }
                foreach (Component c in s_Updatable.ToArray())
                    if (c.m_Started && c.m_EnabledCalled && !c.m_Destroyed) Call(c, MessagesOf(c.GetType()).Update);

                RunInvokes();
                ResumeCoroutines(false);
                foreach (Component c in s_Updatable.ToArray())
                    if (c.m_Started && c.m_EnabledCalled && !c.m_Destroyed) Call(c, MessagesOf(c.GetType()).OnGUI);
                ResumeCoroutines(true);
                Input.EndFrame();
                RunDestroys();
                SceneManager.LoadPending();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            double end = s_Time + seconds - 1e-6;
            while (s_Time < end) Step();
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            if (condition()) return true;
            double end = s_Time + maxSeconds - 1e-6;
            while (s_Time < end)
            {
                Step();
                if (condition()) return true;
            }
            return false;
        }

        public static void Reset()
        {
            if (s_InFrame) throw new InvalidOperationException("Engine.Reset() called from inside a frame.");
            foreach (GameObject go in s_Live.ToArray())
                if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
            s_Live.Clear();
            s_Updatable.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Requests.Clear();
            s_Time = 0;
            s_FrameCount = 0;
            s_DeltaTime = 0f;
            Random.InitState(Environment.TickCount);
            Input.Clear();
            EventSystems.EventSystem.current = null;
            SceneManager.ResetScenes();
            Resources.ResetCache();
            PlayerPrefs.Unload();
        }

        public static void Pause(bool paused) { Broadcast(m => m.Pause, new object[] { paused }); }
        public static void Quit() { Broadcast(m => m.Quit, null); }

        public static void FillSerializedFields(GameObject root) { Serialization.Wire(new List<GameObject> { root }); }

        static string s_PrefsFolder, s_ResourcesFolder;

        public static string PrefsFolder
        {
            get
            {
                if (s_PrefsFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("RENVETRA_PREFS");
                    s_PrefsFolder = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".renvetra");
                }
                return s_PrefsFolder;
            }
            set { s_PrefsFolder = value; PlayerPrefs.Unload(); }
        }

        public static string ResourcesFolder
        {
            get
            {
                if (s_ResourcesFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("RENVETRA_RESOURCES");
                    if (!string.IsNullOrEmpty(env)) s_ResourcesFolder = env;
                    for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); s_ResourcesFolder == null && d != null; d = d.Parent)
                    {
                        string p = Path.Combine(d.FullName, "Renvetra", "Resources");
                        if (Directory.Exists(p)) s_ResourcesFolder = p;
                    }
                }
                return s_ResourcesFolder;
            }
            set { s_ResourcesFolder = value; Resources.ResetCache(); }
        }

        // ---- messages and lifecycle ----

        internal sealed class Messages
        {
            /// <summary>
            /// Only these messages are looked up, so a component's LateUpdate or FixedUpdate never
            /// runs in this stub, unlike Unity, which sends LateUpdate every frame after Update and
            /// FixedUpdate on each physics step.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, Pause, Quit;
        }

        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        internal static Messages MessagesOf(Type t)
        {
            Messages m;
            if (!s_Messages.TryGetValue(t, out m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", Type.EmptyTypes),
                    OnEnable = FindMethod(t, "OnEnable", Type.EmptyTypes),
                    Start = FindMethod(t, "Start", Type.EmptyTypes),
                    Update = FindMethod(t, "Update", Type.EmptyTypes),
                    OnGUI = FindMethod(t, "OnGUI", Type.EmptyTypes),
                    OnDisable = FindMethod(t, "OnDisable", Type.EmptyTypes),
                    OnDestroy = FindMethod(t, "OnDestroy", Type.EmptyTypes),
                    Pause = FindMethod(t, "OnApplicationPause", new[] { typeof(bool) }),
                    Quit = FindMethod(t, "OnApplicationQuit", Type.EmptyTypes),
                };
                s_Messages[t] = m;
            }
            return m;
        }

        internal static MethodInfo FindMethod(Type t, string name, Type[] args)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null && !m.IsAbstract) return m;
            }
            return null;
        }

        static void Call(Component c, MethodInfo m, object[] args = null)
        {
            if (m == null) return;
            try
            {
                // Any message that returns an IEnumerator, Update included, is started as a
                // coroutine here, whereas Unity lets Start run as a coroutine but not Awake or
                // Update.
                IEnumerator routine = m.Invoke(c, args) as IEnumerator;
                if (routine != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void Broadcast(Func<Messages, MethodInfo> which, object[] args)
        {
            foreach (GameObject go in s_Live.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c.m_Awoken && !c.m_Destroyed) Call(c, which(MessagesOf(c.GetType())), args);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.m_GameObject.m_Live) return;
            Messages m = MessagesOf(c.GetType());
            if (m.Start != null || m.Update != null || m.OnGUI != null) s_Updatable.Add(c);
            if (s_Deserializing == 0 && c.m_GameObject.activeInHierarchy) AwakeComponent(c);
        }

        static void AwakeComponent(Component c)
        {
            Messages m = MessagesOf(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, m.Awake);
            }
            if (!c.m_Destroyed && !c.m_EnabledCalled && c.EnabledFlag && c.m_GameObject.activeInHierarchy)
            {
                c.m_EnabledCalled = true;
                Call(c, m.OnEnable);
            }
        }

        // Awake/OnEnable for everything in an active hierarchy that has not had them yet.
        internal static void Awaken(GameObject go)
        {
            if (!go.m_Live || s_Deserializing > 0 || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.m_Destroyed) AwakeComponent(c);
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.gameObject.m_ActiveSelf) Awaken(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_EnabledCalled)
                {
                    c.m_EnabledCalled = false;
                    Call(c, MessagesOf(c.GetType()).OnDisable);
                }
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) Deactivate(t.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.m_Live || s_Deserializing > 0) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Awaken(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (ReferenceEquals(go, null) || !go.m_Live || s_Deserializing > 0 || !b.m_Awoken) return;
            bool should = b.m_Enabled && go.activeInHierarchy;
            if (should && !b.m_EnabledCalled)
            {
                b.m_EnabledCalled = true;
                Call(b, MessagesOf(b.GetType()).OnEnable);
            }
            else if (!should && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Call(b, MessagesOf(b.GetType()).OnDisable);
            }
        }

        // Lists of engine objects are searched by reference: Unity's Equals makes all destroyed objects equal.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (GameObject go in s_Live.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (ReferenceEquals(go, null) && obj is Component) go = ((Component)obj).m_GameObject;
            if (!ReferenceEquals(go, null) && !go.m_Live)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_Destroys.Add(obj);
        }

        internal static void RunDestroys()
        {
            Object[] due = s_Destroys.ToArray();
            s_Destroys.Clear();
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                if (go.m_Live) Deactivate(go);
                SendOnDestroy(go);
                Transform parent = go.transform.m_Parent;
                if (!ReferenceEquals(parent, null)) RemoveRef(parent.m_Children, go.transform);
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                Messages m = MessagesOf(c.GetType());
                if (c.m_EnabledCalled)
                {
                    c.m_EnabledCalled = false;
                    Call(c, m.OnDisable);
                }
                if (c.m_Awoken) Call(c, m.OnDestroy);
                RemoveRef(c.m_GameObject.m_Components, c);
                Forget(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed) Call(c, MessagesOf(c.GetType()).OnDestroy);
            foreach (Transform t in go.transform.m_Children.ToArray()) SendOnDestroy(t.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Forget(c);
            foreach (Transform t in go.transform.m_Children.ToArray()) MarkDestroyed(t.gameObject);
            go.m_Destroyed = true;
            RemoveRef(s_Live, go);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            RemoveRef(s_Updatable, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (ReferenceEquals(mb, null)) return;
            StopCoroutines(mb, x => true);
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Target, mb));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.m_Live || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            Run(c);
            return c;
        }

        static void Run(Coroutine c)
        {
            while (!c.m_Done)
            {
                c.m_Ready = null;
                c.m_AtEndOfFrame = false;
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                if (Wait(c, c.m_Routine.Current)) return;
            }
        }

        // Sets when the coroutine resumes; false when it can go on at once.
        static bool Wait(Coroutine c, object y)
        {
            int frame = s_FrameCount;
            if (y is WaitForSeconds)
            {
                double until = s_Time + ((WaitForSeconds)y).m_Seconds;
                c.m_Ready = () => s_FrameCount > frame && s_Time + 1e-6 >= until;
            }
            else if (y is WaitForEndOfFrame)
            {
                int endFrame = s_InFrame && !s_InEndOfFrame ? frame : frame + 1;
                c.m_AtEndOfFrame = true;
                c.m_Ready = () => s_FrameCount >= endFrame;
            }
            else if (y is Coroutine)
            {
                Coroutine other = (Coroutine)y;
                if (other.m_Done) return false;
                AddWaiter(other, c);
            }
            else if (y is CustomYieldInstruction)
            {
                CustomYieldInstruction cy = (CustomYieldInstruction)y;
                if (!cy.keepWaiting) return false;
                c.m_Ready = () => !cy.keepWaiting;
            }
            else if (y is IEnumerator)
            {
                Coroutine child = new Coroutine { m_Owner = c.m_Owner, m_Routine = (IEnumerator)y };
                s_Coroutines.Add(child);
                c.m_Child = child;
                Run(child);
                if (child.m_Done)
                {
                    c.m_Child = null;
                    return false;
                }
                AddWaiter(child, c);
            }
            else
            {
                c.m_Ready = () => s_FrameCount > frame;
            }
            return true;
        }

        static void AddWaiter(Coroutine awaited, Coroutine waiter)
        {
            if (awaited.m_Waiters == null) awaited.m_Waiters = new List<Coroutine>();
            awaited.m_Waiters.Add(waiter);
            waiter.m_Ready = () => false;
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            if (c.m_Waiters == null) return;
            foreach (Coroutine w in c.m_Waiters.ToArray())
            {
                if (w.m_Done) continue;
                if (w.m_Child == c) w.m_Child = null;
                Run(w);
            }
        }

        static void Stop(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            if (c.m_Child != null) Stop(c.m_Child);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && !c.m_Done && match(c)) Stop(c);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Ready == null || c.m_AtEndOfFrame != endOfFrame) continue;
                bool ready;
                try
                {
                    ready = c.m_Ready();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    continue;
                }
                if (ready) Run(c);
            }
            s_InEndOfFrame = false;
        }

        // Requests started before this frame complete now, so a run does not depend on network timing.
        static void CompleteRequests()
        {
            // All requests in flight share one 30-second wall-clock budget for this frame, and
            // each Complete is given whatever is left of it. Unity finishes a request in its own
            // time while frames go on.
            DateTime deadline = DateTime.UtcNow.AddSeconds(30);
            foreach (WWW w in s_Requests.ToArray())
            {
                TimeSpan left = deadline - DateTime.UtcNow;
                w.Complete(left > TimeSpan.Zero ? left : TimeSpan.Zero);
            }
            s_Requests.Clear();
        }

        // ---- Invoke ----

        sealed class Invocation
        {
            public MonoBehaviour Target;
            public string Name;
            public MethodInfo Method;
            public double Time;
            public int Frame;
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName, Type.EmptyTypes);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new Invocation { Target = target, Name = methodName, Method = m, Time = s_Time + time, Frame = s_FrameCount });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.Target, target) && i.Name == methodName);
        }

        static void RunInvokes()
        {
            List<Invocation> due = s_Invokes.FindAll(i => s_Time + 1e-6 >= i.Time && s_FrameCount > i.Frame);
            due.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (Invocation i in due)
            {
                if (!s_Invokes.Remove(i)) continue;
                if (!Object.IsNull(i.Target)) Call(i.Target, i.Method);
            }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }
        /// <summary>
        /// Each frame advances time and deltaTime by exactly 1/30 s of simulated time, however much
        /// real time passes, unlike Unity, where they follow each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        /// <summary>
        /// This Time has no timeScale, so the unscaled values read the same clock as time and
        /// deltaTime. In Unity they ignore Time.timeScale and can differ from the scaled ones.
        /// </summary>
        public static float unscaledTime { get { return (float)Engine.s_Time; } }
        public static float unscaledDeltaTime { get { return Engine.s_DeltaTime; } }
    }
}
