// Stand-in for UnityEngine's AsyncOperation (engine stand-in; no real engine here).
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool _done;
        public bool allowSceneActivation = true;
        public int priority;
        public bool isDone { get { return _done; } }
        public float progress { get { return _done ? 1f : 0.9f; } }
        Action<AsyncOperation> _completed;
        public event Action<AsyncOperation> completed
        {
            add { if (_done) value?.Invoke(this); else _completed += value; }
            remove { _completed -= value; }
        }

        internal AsyncOperation() { }
        internal static AsyncOperation Done() { var op = new AsyncOperation(); op.Complete(); return op; }
        internal void Complete()
        {
            if (_done) return;
            _done = true;
            _completed?.Invoke(this);
        }
    }
}
