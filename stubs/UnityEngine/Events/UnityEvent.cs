// Stand-in for UnityEngine.Events (UnityAction family, UnityEventBase, UnityEvent and UnityEvent<T0..T2>); no persistent (inspector) calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners live in the [SerializeField] list m_Calls so Instantiate copies the event and re-targets each
    // delegate. Invoke runs over a snapshot, in the order they were added.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<Delegate> m_Calls = new List<Delegate>();
        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
        // Removes every registration of the same method on the same target, as Unity does.
        protected void RemoveCall(Delegate call) => m_Calls.RemoveAll(d => call != null && d.Method == call.Method && Equals(d.Target, call.Target));
        protected Delegate[] Calls() => m_Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (UnityAction d in Calls()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Calls()) d(a); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 a, T1 b) { foreach (UnityAction<T0, T1> d in Calls()) d(a, b); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
        public void Invoke(T0 a, T1 b, T2 c) { foreach (UnityAction<T0, T1, T2> d in Calls()) d(a, b, c); }
    }
}
