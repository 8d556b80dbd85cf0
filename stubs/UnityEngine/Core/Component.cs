// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine API).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine;

public class Component : Object
{
    GameObject owner;

    internal void Init(GameObject go) => owner = go;

    public GameObject gameObject => owner;

    public Transform transform => owner.transform;

    public override string name { get => owner.name; set => owner.name = value; }

    public string tag { get => owner.tag; set => owner.tag = value; }

    /// <summary>
    /// Compares strings only, where Unity reports a tag not defined in the project as an error.
    /// </summary>
    public bool CompareTag(string tag) => owner.tag == tag;

    public T GetComponent<T>() => owner.GetComponent<T>();

    public Component GetComponent(Type type) => owner.GetComponent(type);

    public T[] GetComponents<T>() => owner.GetComponents<T>();

    public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

    public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

    public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);

    /// <summary>
    /// Forwards to the GameObject, so an inactive object still receives the message; Unity does not
    /// send messages to inactive objects.
    /// </summary>
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);

    public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, null, options);
}

public class Behaviour : Component
{
    internal bool enabledFlag = true;

    public bool enabled
    {
        get { return enabledFlag; }
        set
        {
            if (value == enabledFlag)
            {
                return;
            }
            enabledFlag = value;
            if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy && !destroyed)
            {
                if (value)
                {
                    mb.CallEnable();
                }
                else
                {
                    mb.CallDisable();
                }
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, onEnabled, started;

    internal void Call(int index) => Host.Lifecycle(this, index);

    internal void CallEnable()
    {
        if (!onEnabled)
        {
            onEnabled = true;
            Call(Host.OnEnableIndex);
        }
    }

    internal void CallDisable()
    {
        if (onEnabled)
        {
            onEnabled = false;
            Call(Host.OnDisableIndex);
        }
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy || destroyed)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine(this, routine);
        Host.coroutines.Add(co);
        co.Advance();
        return co;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null)
        {
            routine.Stop();
        }
    }

    public void StopCoroutine(IEnumerator routine)
    {
        foreach (Coroutine co in Host.coroutines.Where(c => c.owner == (object)this && c.root == routine).ToArray())
        {
            co.Stop();
        }
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine co in Host.coroutines.Where(c => c.owner == (object)this).ToArray())
        {
            co.Stop();
        }
    }

    public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
}
