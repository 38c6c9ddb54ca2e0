// Stand-in for UnityEngine's Coroutine and the yield instructions (engine stand-in; no real engine here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        double until;
        int yieldFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }
        internal void Stop() { done = true; }
        internal static void StopWhere(Predicate<Coroutine> match) { foreach (Coroutine c in running) if (match(c)) c.done = true; }
        internal static bool Any(Predicate<Coroutine> match) { return running.Exists(c => !c.done && match(c)); }
        internal static void Clear() { running.Clear(); }

        // Resumes every coroutine whose wait is over (the frame's coroutine phase).
        internal static void StepAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                try { ready = c.Ready(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; continue; }
                if (ready) c.Advance();
            }
            running.RemoveAll(c => c.done);
        }

        bool Ready()
        {
            switch (wait)
            {
                case null: return yieldFrame < Time.frameCount;
                case WaitForSeconds w: return Time.timeAsDouble >= until - 1e-5;
                case WaitForSecondsRealtime w: return Time.unscaledTimeAsDouble >= until - 1e-5;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine co: return co.done;
                case AsyncOperation op: return op.isDone;
                case WaitForEndOfFrame _: return true;
                default: return yieldFrame < Time.frameCount;
            }
        }

        void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                wait = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) until = Time.timeAsDouble + w.m_Seconds;
                if (y is WaitForSecondsRealtime r) until = Time.unscaledTimeAsDouble + r.waitTime;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting { get { return false; } }
    }
}
