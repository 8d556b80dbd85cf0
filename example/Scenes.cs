// The scenes the host can load, with the project's layers, and the small helpers the scene builders share
// (the objects and wiring a Unity scene file would hold).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// These four names are the ones the usage message offers; WorldPuzzle 1 is registered below
    /// but is not listed here.
    /// </summary>
    public static readonly string[] Names = { "runner", "store", "map", "monsters" };

    public static void Register()
    {
        // LayerMask.NameToLayer resolves these names to these numbers; RunnerPickups sets layers 8
        // and 10 by number.
        Host.RegisterLayer("Player", 8);
        Host.RegisterLayer("Ground", 9);
        Host.RegisterLayer("Monster", 10);
        Host.RegisterLayer("Enemy", 11);
        // Each scene gets a build index and the method that builds its objects.
        Host.RegisterScene("runner", 0, RunnerScene.Build);
        Host.RegisterScene("store", 1, StoreScene.Build);
        Host.RegisterScene("map", 2, MapScene.Build);
        Host.RegisterScene("monsters", 3, MonstersScene.Build);
        Host.RegisterScene("WorldPuzzle 1", 4, MonstersScene.BuildQuest);
    }
}

public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the child keeps its local position, rotation and scale
            // under the new parent.
            go.transform.SetParent(parent, false);
        }
        // Components added to an object made inactive here do not run Awake until the object is
        // activated.
        go.SetActive(active);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var b = Obj(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    public static GameObject[] Objs(string name, Transform parent, int count, bool active = true)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names are numbered from 1, so Objs("Tier", root, 3) gives Tier1, Tier2 and Tier3.
            list[i] = Obj(name + (i + 1), parent, active);
        }
        return list;
    }

    // a trigger that raises its enter and exit events
    public static InvokeEventOnEnter Zone(GameObject go)
    {
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var zone = go.AddComponent<InvokeEventOnEnter>();
        // Fresh events are put in place so the listeners added later are the only ones the zone
        // raises.
        zone.enter = new UnityEvent();
        zone.exit = new UnityEvent();
        return zone;
    }

    // the three abilities of the store, as the project's Unlockable assets
    public static UnlockManager UnlockManager()
    {
        var manager = Obj("UnlockManager").AddComponent<UnlockManager>();
        manager.doubleJump = Unlockable("DoubleJump", "doubleJump");
        manager.firstSpell = Unlockable("FirstSpell", "firstSpell");
        manager.teleport = Unlockable("Teleport", "teleport");
        return manager;
    }

    static Unlockable Unlockable(string name, string id)
    {
        // Each Unlockable is a runtime ScriptableObject instance, and uniqueID is the string that
        // identifies it.
        var u = ScriptableObject.CreateInstance<Unlockable>();
        u.name = name;
        u.uniqueID = id;
        return u;
    }
}
