// Stand-in for UnityEngine.Time, Coroutine and the yield instructions (Unity engine API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Clock values are read from internal fields that other code advances. Unlike Unity, where
/// Coroutine is an opaque handle stepped by the engine, this Coroutine steps itself. Advance runs
/// nested enumerators from a stack until one yields. Yield then requeues the coroutine at the end
/// of Host.coroutines and records the frame and phase. Ready decides, phase by phase, whether its
/// wait is over.
/// </summary>
public static class Time
{
    internal static double now, real;
    internal static float dt;
    internal static int frame;
    static float scale = 1f;

    public static float time => (float)now;

    public static float deltaTime => dt;

    public static float fixedDeltaTime { get; set; } = 0.02f;

    public static float timeScale { get => scale; set => scale = value; }

    public static float realtimeSinceStartup => (float)real;
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class WaitForFixedUpdate : YieldInstruction
{
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }

    public object Current => null;

    public bool MoveNext() => keepWaiting;

    public void Reset()
    {
    }
}

public sealed class WaitUntil : CustomYieldInstruction
{
    readonly Func<bool> predicate;

    public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

    public override bool keepWaiting => !predicate();
}

public class WaitForSecondsRealtime : CustomYieldInstruction
{
    readonly double until;

    public WaitForSecondsRealtime(float time) => until = Time.real + time - 1e-4;

    public override bool keepWaiting => Time.real < until;
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator root;
    readonly Stack<IEnumerator> stack = new();
    internal object wait;
    internal double until;
    internal int yieldFrame, yieldPhase;
    internal bool done;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        root = routine;
        stack.Push(routine);
    }

    internal void Stop()
    {
        done = true;
        Host.coroutines.Remove(this);
    }

    // Phase in which the current wait may resume: FixedPhase, CoroutinePhase or EndPhase.
    internal int ResumePhase => wait is WaitForFixedUpdate ? Host.FixedPhase : wait is WaitForEndOfFrame ? Host.EndPhase : Host.CoroutinePhase;

    internal bool Ready(int phase)
    {
        if (phase != ResumePhase)
        {
            return false;
        }
        if (wait is Coroutine c)
        {
            return c.done;
        }
        if (wait is AsyncOperation op)
        {
            return op.isDone;
        }
        if (Time.frame == yieldFrame && (yieldPhase == 0 || yieldPhase >= phase))
        {
            return false;
        }
        if (wait is WaitForSeconds)
        {
            return Time.now >= until;
        }
        return !(wait is CustomYieldInstruction cy) || !cy.keepWaiting;
    }

    internal void Advance()
    {
        while (!done)
        {
            IEnumerator top = stack.Peek();
            if (!top.MoveNext())
            {
                stack.Pop();
                if (stack.Count == 0)
                {
                    Stop();
                    foreach (Coroutine waiter in Host.coroutines.Where(c => c.wait == this && !c.owner.destroyed && Host.LiveActive(c.owner.gameObject)).ToArray())
                    {
                        waiter.Advance();
                    }
                }
                continue;
            }
            object y = top.Current;
            if (y is IEnumerator e && !(y is CustomYieldInstruction))
            {
                stack.Push(e);
                continue;
            }
            Yield(y);
            return;
        }
    }

    void Yield(object y)
    {
        wait = y;
        Host.coroutines.Remove(this);
        Host.coroutines.Add(this); // queued after those that yielded before it, as Unity resumes them
        yieldFrame = Time.frame;
        yieldPhase = Host.phase;
        if (y is WaitForSeconds ws)
        {
            until = Time.now + ws.seconds - 1e-4;
        }
    }
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
