// Stand-in for UnityEngine's Coroutine, the yield instructions and AsyncOperation (engine stand-in; no real engine here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }

public sealed class Coroutine : YieldInstruction
{
    static readonly List<Coroutine> running = new List<Coroutine>();
    internal MonoBehaviour owner;
    internal bool done;
    readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    object wait;
    double until;
    int yieldFrame;

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { owner = owner };
        c.stack.Push(routine);
        running.Add(c);
        c.Advance();
        return c;
    }
    internal static void StopWhere(Predicate<Coroutine> match) { foreach (Coroutine c in running) if (match(c)) c.done = true; }
    internal static void Clear() => running.Clear();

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

    bool Ready() => wait switch
    {
        WaitForSeconds _ => Time.timeAsDouble >= until - 1e-5,
        WaitUntil u => u.predicate(),
        Coroutine co => co.done,
        AsyncOperation op => op.isDone,
        _ => yieldFrame < Time.frameCount,
    };

    void Advance()
    {
        while (stack.Count > 0 && !done)
        {
            IEnumerator top = stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); done = true; return; }
            if (done) return;
            if (!more) { stack.Pop(); continue; }
            object y = top.Current;
            if (y is IEnumerator nested) { stack.Push(nested); continue; }
            wait = y;
            yieldFrame = Time.frameCount;
            if (y is WaitForSeconds w) until = Time.timeAsDouble + w.seconds;
            return;
        }
        done = true;
    }
}

/// <summary>
/// This stub offers only isDone; Unity's AsyncOperation also has progress, allowSceneActivation and
/// a completed event.
/// </summary>
public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; private set; }
    internal static AsyncOperation Done() => new AsyncOperation { isDone = true };
    internal void Complete() => isDone = true;
}
