// Stand-in for the Unity player loop: the host registers scenes, layers and prefabs, and steps frames (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Host
{
    internal const int FixedPhase = 2, UpdatePhase = 3, CoroutinePhase = 4, EndPhase = 6;
    internal const int AwakeIndex = 0, OnEnableIndex = 1, StartIndex = 2, OnDisableIndex = 6, OnDestroyIndex = 7;
    static readonly string[] lifecycleNames = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
    static readonly Dictionary<Type, MethodInfo[]> lifecycleCache = new();

    internal static int phase, deferDepth;
    internal static bool quit;
    internal static List<GameObject> objects = new();
    internal static List<MonoBehaviour> behaviours = new();
    internal static List<Coroutine> coroutines = new();
    internal static List<(MonoBehaviour, string, float)> invokes = new();
    internal static List<(Object, float)> destroyQueue = new();
    internal static List<object> pendingWake = new();
    internal static HashSet<KeyCode> keysDown = new();
    static HashSet<KeyCode> keysNext = new();
    internal static Dictionary<string, float> axes = new();
    internal static List<(string, Object)> assets = new();
    internal static Dictionary<string, int> layers;
    internal static List<SceneData> scenes;
    internal static SceneData activeScene, buildScene;
    internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
    internal static readonly SceneData prefabScene = new SceneData { name = "Prefabs" };
    static Dictionary<string, (int, Action)> registered = new();
    static List<(int, Action)> asyncOps = new();

    static Host() => Reset();

    public static bool QuitRequested => quit;

    public static void Reset()
    {
        // destroying may create objects (an OnDestroy asking for a singleton): repeat until none is left
        while (objects != null && objects.Any(g => !g.destroyed))
        {
            foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
        }
        foreach (IList list in new IList[] { objects, behaviours, coroutines, invokes, destroyQueue, pendingWake, assets, asyncOps })
        {
            list.Clear();
        }
        keysDown.Clear();
        keysNext.Clear();
        axes.Clear();
        registered.Clear();
        layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        activeScene = new SceneData { name = "", loaded = true };
        scenes = new List<SceneData> { activeScene };
        buildScene = null;
        phase = deferDepth = 0;
        quit = false;
        Time.now = Time.real = Time.dt = Time.frame = 0;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        SceneManager.ClearEvents();
    }

    public static void RegisterScene(string name, int buildIndex, Action build) => registered[name] = (buildIndex, build);

    public static void RegisterLayer(string name, int layer) => layers[name] = layer;

    public static void RegisterPrefab(string path, Object asset)
    {
        assets.RemoveAll(a => a.Item1 == path);
        assets.Add((path, asset));
    }

    public static GameObject CreatePrefab(string name)
    {
        var go = new GameObject(name);
        go.sceneData = prefabScene;
        return go;
    }

    public static void LoadScene(string name) => SceneManager.LoadScene(name);

    public static void PressKeys(params KeyCode[] keys) => keysNext.UnionWith(keys);

    public static void SetAxis(string name, float value) => axes[name] = value;

    public static GameObject Find(string name) => LiveObjects().FirstOrDefault(g => g.name == name);

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }

    /// <summary>
    /// Every frame lasts exactly 0.02 s scaled by timeScale and runs FixedUpdate and one physics
    /// step once with that scaled time, or not at all at timeScale 0; Unity measures real frame
    /// time and runs as many fixedDeltaTime steps as have built up, so at timeScale 0.5 this stub
    /// steps 0.01 s every frame while Unity steps 0.02 s about every other frame.
    /// </summary>
    static void Frame()
    {
        Time.frame++;
        Time.dt = 0.02f * Time.timeScale;
        Time.now += Time.dt;
        Time.real += 0.02;
        (keysDown, keysNext) = (keysNext, keysDown);
        keysNext.Clear();
        phase = 1;
        for (int n = 0; n < 10; n++)
        {
            MonoBehaviour[] starting = behaviours.Where(b => !b.started && b.enabledFlag && LiveActive(b.gameObject)).ToArray();
            if (starting.Length == 0)
            {
                break;
            }
            foreach (MonoBehaviour b in starting)
            {
                if (!b.started && !b.destroyed)
                {
                    b.started = true;
                    Lifecycle(b, StartIndex);
                }
            }
        }
        if (Time.timeScale > 0)
        {
            phase = FixedPhase;
            RunAll(3);
            Physics2D.StepBodies(Time.dt);
            RunCoroutines(FixedPhase);
        }
        phase = UpdatePhase;
        RunAll(4);
        phase = CoroutinePhase;
        RunCoroutines(CoroutinePhase);
        foreach (var inv in invokes.Where(i => i.Item3 <= Time.now + 1e-4).ToArray())
        {
            invokes.Remove(inv);
            if (!inv.Item1.destroyed)
            {
                Guard(inv.Item1, inv.Item2, () => GameObject.Call(inv.Item1, inv.Item2, null));
            }
        }
        phase = 5;
        RunAll(5);
        phase = EndPhase;
        RunCoroutines(EndPhase);
        foreach (var d in destroyQueue.Where(d => d.Item2 <= Time.now + 1e-4).ToArray())
        {
            destroyQueue.Remove(d);
            DestroyNow(d.Item1);
        }
        foreach (var op in asyncOps.Where(o => o.Item1 < Time.frame).ToArray())
        {
            asyncOps.Remove(op);
            op.Item2();
        }
        keysDown.Clear();
        phase = 0;
        objects.RemoveAll(g => g.destroyed);
        behaviours.RemoveAll(b => b.destroyed);
    }

    static void RunAll(int index)
    {
        foreach (MonoBehaviour b in behaviours.ToArray())
        {
            if (b.started && b.enabledFlag && !b.destroyed && LiveActive(b.gameObject))
            {
                Lifecycle(b, index);
            }
        }
    }

    static void RunCoroutines(int phase)
    {
        foreach (Coroutine co in coroutines.ToArray())
        {
            if (co.done)
            {
                continue;
            }
            if (co.owner.destroyed || !LiveActive(co.owner.gameObject))
            {
                co.Stop();
            }
            else if (co.Ready(phase))
            {
                Guard(co.owner, "coroutine", () => co.Advance(), co.Stop);
            }
        }
    }

    /// <summary>
    /// Prints only the exception type and message to standard output and carries on, running
    /// onError if given; Unity logs the exception with its stack trace to its own log.
    /// </summary>
    static void Guard(Object owner, string what, Action action, Action onError = null)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.Out.WriteLine("Exception in " + owner.GetType().Name + "." + what + " (" + owner.name + "): " + e.GetType().Name + ": " + e.Message);
            onError?.Invoke();
        }
    }

    internal static void Lifecycle(MonoBehaviour b, int index)
    {
        Type type = b.GetType();
        if (!lifecycleCache.TryGetValue(type, out MethodInfo[] methods))
        {
            methods = new MethodInfo[lifecycleNames.Length];
            for (int i = 0; i < methods.Length; i++)
            {
                for (Type t = type; t != typeof(MonoBehaviour) && methods[i] == null; t = t.BaseType)
                {
                    methods[i] = t.GetMethod(lifecycleNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
            }
            lifecycleCache[type] = methods;
        }
        MethodInfo m = methods[index];
        if (m != null)
        {
            Guard(b, m.Name, () =>
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                // Any lifecycle method returning IEnumerator, Awake and Update included, starts a
                // coroutine here; Unity allows this for Start but not for Awake or Update.
                if (r is IEnumerator e)
                {
                    b.StartCoroutine(e);
                }
            });
        }
    }

    internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.IsPrefab).ToArray();

    internal static bool LiveActive(GameObject go) => !go.destroyed && go.activeInHierarchy && !go.IsPrefab;

    internal static SceneData NewObjectScene() => buildScene ?? activeScene;

    internal static void Wake(GameObject go)
    {
        if (deferDepth > 0)
        {
            pendingWake.Add(go);
            return;
        }
        if (!LiveActive(go))
        {
            return;
        }
        foreach (Component c in go.components.ToArray())
        {
            WakeComponent(c);
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            if (child.gameObject.selfActive)
            {
                Wake(child.gameObject);
            }
        }
    }

    internal static void WakeComponent(Component c)
    {
        if (deferDepth > 0)
        {
            pendingWake.Add(c);
            return;
        }
        if (c is MonoBehaviour b && !b.destroyed && LiveActive(b.gameObject))
        {
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Lifecycle(b, AwakeIndex);
            }
            if (b.enabledFlag && !b.destroyed && LiveActive(b.gameObject))
            {
                b.CallEnable();
            }
        }
    }

    internal static void EndDefer()
    {
        if (--deferDepth > 0)
        {
            return;
        }
        while (pendingWake.Count > 0)
        {
            object[] items = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (object o in items)
            {
                if (o is GameObject go)
                {
                    Wake(go);
                }
                else
                {
                    WakeComponent((Component)o);
                }
            }
        }
    }

    static void Subtree(GameObject go, List<GameObject> list)
    {
        list.Add(go);
        foreach (Transform child in go.transform.children)
        {
            Subtree(child.gameObject, list);
        }
    }

    internal static void Deactivate(GameObject go)
    {
        var list = new List<GameObject>();
        Subtree(go, list);
        Disable(list);
    }

    static void Disable(List<GameObject> list)
    {
        foreach (GameObject g in list)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                Disable(b);
            }
        }
    }

    static void Disable(MonoBehaviour b)
    {
        b.CallDisable();
        b.StopAllCoroutines();
    }

    /// <summary>
    /// A Transform passed here is skipped silently, where Unity logs an error for destroying a
    /// Transform and asks for the game object instead.
    /// </summary>
    internal static void DestroyNow(Object obj)
    {
        if (!Object.Alive(obj))
        {
            return;
        }
        if (obj is GameObject go)
        {
            var list = new List<GameObject>();
            Subtree(go, list);
            Disable(list);
            foreach (GameObject g in list)
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.awoken && !b.destroyed)
                    {
                        Lifecycle(b, OnDestroyIndex);
                    }
                }
            }
            foreach (GameObject g in list)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
            go.transform.parentT?.children.Remove(go.transform);
        }
        else if (obj is Component c && !(obj is Transform))
        {
            if (c is MonoBehaviour b)
            {
                Disable(b);
                if (b.awoken)
                {
                    Lifecycle(b, OnDestroyIndex);
                }
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
        else if (!(obj is Transform))
        {
            obj.destroyed = true;
        }
    }

    internal static string SceneName(string name)
    {
        if (!registered.ContainsKey(name))
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
        return name;
    }

    internal static string SceneName(int buildIndex)
    {
        string name = registered.FirstOrDefault(r => r.Value.Item1 == buildIndex).Key;
        if (name == null)
        {
            Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
        }
        return name;
    }

    static SceneData Build(string name, bool makeActive)
    {
        var d = new SceneData { name = name, buildIndex = registered[name].Item1 };
        scenes.Add(d);
        if (makeActive)
        {
            activeScene = d;
        }
        SceneData prev = buildScene;
        buildScene = d;
        deferDepth++;
        try
        {
            registered[name].Item2?.Invoke();
        }
        finally
        {
            buildScene = prev;
            d.loaded = true;
            EndDefer();
        }
        return d;
    }

    internal static void LoadSceneNow(string name, LoadSceneMode mode)
    {
        if (name == null)
        {
            return;
        }
        if (mode == LoadSceneMode.Single)
        {
            foreach (SceneData s in scenes.ToArray())
            {
                UnloadNow(s);
            }
            destroyQueue.RemoveAll(d => !Object.Alive(d.Item1));
        }
        SceneData sd = Build(name, mode == LoadSceneMode.Single);
        SceneManager.RaiseLoaded(sd, mode);
    }

    /// <summary>
    /// Additive loads build the scene's objects at once and only mark completion and raise the
    /// loaded event at the end of the next frame, or the one after if called mid-frame; Unity
    /// creates the objects during later frames.
    /// </summary>
    internal static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
    {
        if (name == null)
        {
            return null;
        }
        var op = new AsyncOperation();
        if (mode == LoadSceneMode.Additive)
        {
            SceneData d = Build(name, false);
            asyncOps.Add((Time.frame, () =>
            {
                op.isDone = true;
                SceneManager.RaiseLoaded(d, mode);
            }));
        }
        else
        {
            asyncOps.Add((Time.frame, () =>
            {
                LoadSceneNow(name, mode);
                op.isDone = true;
            }));
        }
        return op;
    }

    internal static AsyncOperation UnloadSceneAsync(SceneData d)
    {
        if (d == null || !scenes.Contains(d))
        {
            Debug.LogError("Scene to unload is invalid");
            return null;
        }
        var op = new AsyncOperation();
        asyncOps.Add((Time.frame, () =>
        {
            UnloadNow(d);
            op.isDone = true;
        }));
        return op;
    }

    static void UnloadNow(SceneData d)
    {
        if (!scenes.Contains(d))
        {
            return;
        }
        foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && g.sceneData == d))
        {
            DestroyNow(go);
        }
        d.loaded = false;
        scenes.Remove(d);
        if (activeScene == d)
        {
            activeScene = scenes.FirstOrDefault();
        }
        SceneManager.RaiseUnloaded(d);
    }
}
