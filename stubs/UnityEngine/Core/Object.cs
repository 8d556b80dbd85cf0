// Stand-in for UnityEngine.Object and UnityEngine.ScriptableObject (Unity engine API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    static int nextId;
    int id = ++nextId;
    internal bool destroyed;
    string objName;

    public virtual string name { get => objName; set => objName = value; }

    public override string ToString() => name + " (" + GetType().Name + ")";

    internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = !Alive(a), bn = !Alive(b);
        if (an || bn)
        {
            return an && bn;
        }
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => Alive(o);

    public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

    public override int GetHashCode() => id;

    public static void Destroy(Object obj, float t = 0f)
    {
        if (Alive(obj))
        {
            Host.destroyQueue.Add((obj, Time.time + t));
        }
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target is Component c ? c.gameObject : target as GameObject;
        if (Alive(go))
        {
            go = go.transform.root.gameObject;
            go.sceneData = Host.dontDestroyScene;
        }
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var list = new List<T>();
        foreach (GameObject go in Host.LiveObjects())
        {
            if (go.activeInHierarchy)
            {
                if (go is T g)
                {
                    list.Add(g);
                }
                list.AddRange(go.components.OfType<T>());
            }
        }
        return list.ToArray();
    }

    public static Object Instantiate(Object original) => Clone(original, null, false, default(Vector3), default(Quaternion));

    public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, default(Vector3), default(Quaternion));

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

    // Deep copy of a GameObject hierarchy (or a plain Object), references inside the copy remapped.
    static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
    {
        if (!Alive(original))
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
        if (srcGo == null)
        {
            Object o = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            new Cloner(new Dictionary<object, object>(ReferenceEqualityComparer.Instance)).CopyFields(original, o, original.GetType());
            o.id = ++nextId;
            o.name = original.name + "(Clone)";
            return o;
        }
        Host.deferDepth++;
        try
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copies = new List<(GameObject, GameObject)>();
            GameObject root = CopyTree(srcGo, parent, map, copies);
            root.name = srcGo.name + "(Clone)";
            Transform t = root.transform;
            if (placed)
            {
                t.position = pos;
                t.rotation = rot;
            }
            var cloner = new Cloner(map);
            foreach (var (src, dst) in copies)
            {
                for (int i = 1; i < src.components.Count; i++)
                {
                    Component sc = src.components[i];
                    cloner.CopyFields(sc, (Component)map[sc], sc.GetType());
                }
            }
            foreach (var (src, dst) in copies)
            {
                Host.pendingWake.Add(dst);
            }
            return (Object)map[original];
        }
        finally
        {
            Host.EndDefer();
        }
    }

    static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> copies)
    {
        var go = new GameObject(src.name, src.transform is RectTransform);
        go.tag = src.tag;
        go.layer = src.layer;
        go.selfActive = src.selfActive;
        Transform st = src.transform, t = go.transform;
        if (st is RectTransform srt)
        {
            ((RectTransform)t).sizeDelta = srt.sizeDelta;
        }
        if (parent != null)
        {
            t.SetParent(parent, false);
        }
        t.localPosition = st.localPosition;
        t.localRotation = st.localRotation;
        t.localScale = st.localScale;
        map[src] = go;
        map[st] = t;
        copies.Add((src, go));
        for (int i = 1; i < src.components.Count; i++)
        {
            Component sc = src.components[i];
            var c = (Component)RuntimeHelpers.GetUninitializedObject(sc.GetType());
            c.Init(go);
            if (c is Behaviour b)
            {
                b.enabledFlag = ((Behaviour)sc).enabledFlag;
            }
            go.components.Add(c);
            map[sc] = c;
        }
        foreach (Transform child in st.children.ToArray())
        {
            CopyTree(child.gameObject, t, map, copies);
        }
        return go;
    }

    class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
        readonly Dictionary<object, object> map;

        public Cloner(Dictionary<object, object> map) => this.map = map;

        static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                // Every instance field, public or private, of the type and its bases down to the
                // engine base classes is collected, so clones carry over fields that are not
                // serialized; Unity's Instantiate copies only serialized fields, and other fields
                // start again from their defaults there.
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        public void CopyFields(object src, object dst, Type type)
        {
            foreach (FieldInfo f in Fields(type))
            {
                f.SetValue(dst, Copy(f.GetValue(src)));
            }
        }

        object Copy(object v)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            Type type = v.GetType();
            if (v is Object)
            {
                return v;
            }
            // Delegates are carried into the copy, rebound to a copied target where their target
            // was cloned too; Unity serializes no delegates, so its copies do not carry them over.
            if (v is Delegate d)
            {
                return Rebind(d);
            }
            if (type.IsValueType)
            {
                if (!HasRefs(type))
                {
                    return v;
                }
                object box = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, box, type);
                return box;
            }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(Copy(a.GetValue(i)), i);
                }
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (object e in (IList)v)
                {
                    nl.Add(Copy(e));
                }
                return nl;
            }
            if (v is UnityEventBase ev)
            {
                var ne = (UnityEventBase)Activator.CreateInstance(type);
                map[v] = ne;
                foreach (Delegate call in ev.calls)
                {
                    ne.calls.Add(Rebind(call));
                }
                return ne;
            }
            if (Attribute.IsDefined(type, typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
            {
                object o = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = o;
                CopyFields(v, o, type);
                return o;
            }
            // Instances of other classes, including System types such as Dictionary, are shared by
            // reference between the original and the copy, while Unity does not serialize such
            // fields into its clones.
            return v;
        }

        static readonly Dictionary<Type, bool> refsCache = new();

        static bool HasRefs(Type t)
        {
            if (!refsCache.TryGetValue(t, out bool r))
            {
                refsCache[t] = r = !t.IsPrimitive && !t.IsEnum && t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType || HasRefs(f.FieldType));
            }
            return r;
        }

        Delegate Rebind(Delegate d)
        {
            Delegate result = null;
            foreach (Delegate one in d.GetInvocationList())
            {
                Delegate n = one;
                if (one.Target != null && map.TryGetValue(one.Target, out object target))
                {
                    n = Delegate.CreateDelegate(one.GetType(), target, one.Method);
                }
                result = Delegate.Combine(result, n);
            }
            return result;
        }
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
        var o = (ScriptableObject)Activator.CreateInstance(type, true);
        o.name = "";
        return o;
    }
}
