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
    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public Object Target;
            public string MethodName;
            public object[] Arguments;
        }

        readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Stand-in only: binds a method the way the inspector does (the call survives Instantiate, with its target
        // remapped to the clone). With no arguments the event's own arguments are passed when the method takes them.
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = methodName, Arguments = arguments });
        }

        public abstract void RemoveAllListeners();

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(call.Target)) continue;
                object[] args = call.Arguments.Length > 0 ? call.Arguments : eventArgs;
                MethodInfo m = FindMethod(call.Target.GetType(), call.MethodName, args.Length);
                if (m == null && call.Arguments.Length == 0)
                {
                    args = new object[0];
                    m = FindMethod(call.Target.GetType(), call.MethodName, 0);
                }
                if (m == null)
                {
                    Debug.LogError("Missing method " + call.Target.GetType().Name + "." + call.MethodName + " for a persistent listener.");
                    continue;
                }
                try
                {
                    m.Invoke(call.Target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        static MethodInfo FindMethod(Type t, string name, int argCount)
        {
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) return m;
            return null;
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in m_PersistentCalls)
            {
                Object target;
                if (ReferenceEquals(call.Target, null) || !map.TryGetValue(call.Target, out target)) target = call.Target;
                copy.m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = call.MethodName, Arguments = call.Arguments });
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public override void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}
