// Stand-in for UnityEngine.Events (no Unity here): UnityAction delegates and UnityEvents holding runtime listeners and the persistent calls the data wires (Unity's Inspector calls); a listener's exception reaches the caller.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the data as in Unity's Inspector: a method of the target (an object: the first of its components that has the method), taking no argument, the event's one, or the object argument the Inspector sets.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object argument;
    }

    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // As in Unity, the persistent calls run before the runtime listeners.
        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                GameObject go = call.target as GameObject;
                Object[] targets = go != null ? go.GetComponents<Component>() : new[] { call.target };
                foreach (Object t in targets)
                {
                    if (t == null) continue;
                    object[] pass = call.argument != null ? new object[] { call.argument } : args;
                    MethodInfo m = Find(t.GetType(), call.methodName, pass);
                    if (m == null) continue;
                    try { m.Invoke(t, m.GetParameters().Length == 0 ? null : pass); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    break;
                }
            }
        }

        static MethodInfo Find(Type type, string name, object[] args)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != name) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 || ps.Length == args.Length && ps[0].ParameterType.IsInstanceOfType(args[0])) return m;
            }
            return null;
        }

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}
