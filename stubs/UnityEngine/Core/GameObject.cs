// Stand-in for UnityEngine.GameObject (Unity engine API).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal SceneData sceneData;
    internal bool selfActive = true;

    /// <summary>
    /// A plain field that takes any string, where Unity rejects a tag not defined in the project.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name) : this(name, false)
    {
    }

    public GameObject(string name, params Type[] components) : this(name, false)
    {
        foreach (Type t in components)
        {
            AddComponent(t);
        }
    }

    internal GameObject(string name, bool rect)
    {
        this.name = name;
        Transform t = rect ? new RectTransform() : new Transform();
        t.Init(this);
        components.Add(t);
        sceneData = Host.NewObjectScene();
        Host.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];

    public GameObject gameObject => this;

    public Scene scene => new Scene(transform.root.gameObject.sceneData);

    public bool activeSelf => selfActive;

    public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal bool IsPrefab => transform.root.gameObject.sceneData == Host.prefabScene;

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value)
    {
        if (value == selfActive)
        {
            return;
        }
        if (!value)
        {
            bool was = activeInHierarchy;
            if (was)
            {
                Host.Deactivate(this);
            }
            selfActive = false;
        }
        else
        {
            selfActive = true;
            if (activeInHierarchy)
            {
                Host.Wake(this);
            }
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
            {
                if (req != null && GetComponent(req) == null)
                {
                    AddComponent(req);
                }
            }
        }
        if (type == typeof(Transform))
        {
            return transform;
        }
        if (type == typeof(RectTransform))
        {
            return transform is RectTransform rt ? rt : transform.ToRect();
        }
        var c = (Component)Activator.CreateInstance(type, true);
        c.Init(this);
        components.Add(c);
        Host.WakeComponent(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
        {
            if (c is T t && !c.destroyed)
            {
                return t;
            }
        }
        return default(T);
    }

    public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

    public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

    public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        var list = new List<T>();
        Collect(this, includeInactive, list);
        return list.ToArray();
    }

    static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
    {
        if (!includeInactive && !go.activeInHierarchy)
        {
            return;
        }
        list.AddRange(go.GetComponents<T>());
        foreach (Transform child in go.transform.children)
        {
            Collect(child.gameObject, includeInactive, list);
        }
    }

    public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

    public T[] GetComponentsInParent<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (includeInactive || t.gameObject.activeInHierarchy)
            {
                list.AddRange(t.gameObject.GetComponents<T>());
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Matches whole names only; Unity also accepts a slash-separated hierarchy path.
    /// </summary>
    public static GameObject Find(string name) => Host.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

    /// <summary>
    /// Returns null for an unknown tag without complaint, whereas Unity throws when the tag is not
    /// defined in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Host.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

    /// <summary>
    /// Every MonoBehaviour on the object is tried even while the object is inactive, unlike Unity,
    /// which sends no messages to inactive objects.
    /// </summary>
    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool received = false;
        foreach (Component c in components.ToArray())
        {
            if (c is MonoBehaviour && !c.destroyed)
            {
                received |= Call(c, methodName, value);
            }
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    internal static bool Call(object target, string methodName, object value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return true;
                }
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    object arg = value;
                    if (arg == null)
                    {
                        arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    }
                    else if (!pt.IsInstanceOfType(arg))
                    {
                        if (!(arg is IConvertible) || !(pt.IsPrimitive || pt == typeof(string)))
                        {
                            continue;
                        }
                        arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { arg }, null);
                    return true;
                }
            }
        }
        return false;
    }
}
