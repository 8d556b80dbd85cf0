// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) (Unity engine API).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

/// <summary>
/// Only runtime listeners are kept, as delegates in a list, and Invoke calls them from a copy of
/// that list. RemoveListener drops only the last equal delegate, whereas Unity removes every
/// matching listener.
/// </summary>
public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

[Serializable]
public abstract class UnityEventBase
{
    internal List<Delegate> calls = new();

    protected void Add(Delegate d) => calls.Add(d);

    protected void Remove(Delegate d)
    {
        int i = calls.LastIndexOf(d);
        if (i >= 0)
        {
            calls.RemoveAt(i);
        }
    }

    protected Delegate[] Calls() => calls.ToArray();
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => Add(call);

    public void RemoveListener(UnityAction call) => Remove(call);

    public void Invoke()
    {
        foreach (Delegate d in Calls())
        {
            ((UnityAction)d)();
        }
    }
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => Add(call);

    public void RemoveListener(UnityAction<T0> call) => Remove(call);

    public void Invoke(T0 arg0)
    {
        foreach (Delegate d in Calls())
        {
            ((UnityAction<T0>)d)(arg0);
        }
    }
}

[Serializable]
public class UnityEvent<T0, T1> : UnityEventBase
{
    public void AddListener(UnityAction<T0, T1> call) => Add(call);

    public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

    public void Invoke(T0 arg0, T1 arg1)
    {
        foreach (Delegate d in Calls())
        {
            ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
