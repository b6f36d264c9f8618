// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and persistent (inspector-bound) calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public class UnityEvent
    {
        sealed class PersistentCall
        {
            public Object Target;
            public string MethodName;
            public object[] Arguments;
        }

        readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        // Stand-in only: binds a method the way the inspector does (the call survives Instantiate, with its target
        // remapped to the clone).
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = methodName, Arguments = arguments });
        }

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(call.Target)) continue;
                MethodInfo m = FindMethod(call.Target.GetType(), call.MethodName, call.Arguments.Length);
                if (m == null)
                {
                    Debug.LogError("Missing method " + call.Target.GetType().Name + "." + call.MethodName + " for a persistent listener.");
                    continue;
                }
                try
                {
                    m.Invoke(call.Target, call.Arguments);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }

        /// <summary>
        /// Takes the first method with this name and argument count, searching the runtime type and
        /// then its base types, without checking parameter types. Unity binds a persistent call to
        /// a method taking the stored argument type.
        /// </summary>
        static MethodInfo FindMethod(Type t, string name, int argCount)
        {
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) return m;
            return null;
        }

        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in m_PersistentCalls)
            {
                Object target;
                if (ReferenceEquals(call.Target, null) || !map.TryGetValue(call.Target, out target)) target = call.Target;
                copy.m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = call.MethodName, Arguments = call.Arguments });
            }
            return copy;
        }
    }
}
