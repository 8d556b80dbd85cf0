// The level map scene: a canvas where a recursive tree grows from three gates and turns into a map of level nodes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class MapScene
{
    public static void Build()
    {
        var node = Host.CreatePrefab("Node");
        var rn = Rect(node, 40).AddComponent<RTNode>();
        // The Node prefab names itself as its only node type, so every node it spawns again spawns
        // 1 or 2 nodes of the same kind, 10 to 20 degrees off and 120 to 200 units away.
        Grow(rn, 1, 2, 10, 20, rn);
        Host.RegisterPrefab("Node Types/Node", node);

        var level = Host.CreatePrefab("LevelNode");
        var image = Rect(level, 80).AddComponent<Image>();
        var ln = level.AddComponent<LevelNode>();
        // Set writes the private serialized field, so the LevelNode draws on the Image added just
        // above.
        Set(ln, "image", image);
        // Each material is a new, empty Material named after the field it fills, so the fields can
        // be told apart by name.
        foreach (string mat in new[] { "lineEnabledMat", "lineDisabledMat", "enabledMat", "disabledMat", "clearedMat", "hoverMat" })
        {
            Set(ln, mat, new Material { name = mat });
        }
        Host.RegisterPrefab("LevelNode", level);

        var spline = Host.CreatePrefab("Spline");
        spline.AddComponent<BezierCurveLineRenderer>().lineRenderer = spline.GetComponent<LineRenderer>();
        Host.RegisterPrefab("Spline", spline);

        // landscape, so the map reads left to right
        var canvas = Rect(Make.Obj("Canvas"), 1920, 1080);
        canvas.AddComponent<Canvas>();
        var map = Rect(Make.Obj("LevelNodeMap", canvas.transform), 1920, 1080).AddComponent<LevelNodeMap>();
        var selector = Make.Obj("MapLevelSelector", canvas.transform).AddComponent<MapLevelSelector>();
        for (int i = 0; i < 3; i++)
        {
            // Three selector levels, each with an empty Sprite.
            selector.levels.Add(new MapLevelSelector.Level { image = new Sprite() });
        }
        var converter = canvas.AddComponent<NodeLevelMapConverter>();
        Set(converter, "_levelNodeMap", map);
        converter.MLS = selector;
        var master = canvas.AddComponent<RecursiveTreeMaster>();
        // RTSettings is read back from the canvas, not added here, so it must already be on the
        // canvas once RecursiveTreeMaster is added.
        var settings = canvas.GetComponent<RTSettings>();
        settings.recursiveIterations = 6;
        settings.mergeDistance = 40;
        canvas.AddComponent<SaveLoadScript>();

        // each gate sits in a holder, turned so its children grow to the right
        var gates = new List<RTGate>();
        for (int i = 0; i < 3; i++)
        {
            var holder = Make.Obj("GateHolder" + (i + 1), canvas.transform);
            // The holders sit at x = -800, 0 and 800, all inside the ±960 half width of the 1920
            // wide canvas.
            holder.transform.localPosition = new Vector3(-800 + 800 * i, 0, 0);
            var gate = Make.Obj("Gate" + (i + 1));
            Rect(gate, 40).transform.SetParent(holder.transform, false);
            gate.transform.localRotation = Quaternion.Euler(0, 0, -90);
            var rt = gate.AddComponent<RTGate>();
            // Gates spawn 2 or 3 Node children at 20 to 35 degrees, so each gate gets more and
            // wider branches than the nodes themselves.
            Grow(rt, 2, 3, 20, 35, rn);
            gates.Add(rt);
        }
        // The three gates are handed to the master's private list only after all of them are
        // built.
        Set(master, "_gateNodes", gates);
    }

    // narrow angles, so no branch bends back left of its gate
    static void Grow(RecursiveTreeNode n, int min, int max, float minAngle, float maxAngle, RTNode type)
    {
        n.randomAngle = new Vector2(minAngle, maxAngle);
        n.randomDistance = new Vector2(120, 200);
        Set(n, "minNumberToSpawn", min);
        Set(n, "maxNumberToSpawn", max);
        Set(n, "nodeTypes", new[] { type });
    }

    static GameObject Rect(GameObject go, float w, float h = 0)
    {
        // A zero height makes the rect square: Rect(node, 40) gives 40 by 40, and Rect(canvas,
        // 1920, 1080) gives 1920 by 1080.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h > 0 ? h : w);
        return go;
    }

    // private serialized fields, as the inspector sets them
    static void Set(object o, string field, object value)
    {
        // The field is looked up on the object's runtime type; if no non-public instance field has
        // that name, GetField returns null and the SetValue call throws.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }
}
