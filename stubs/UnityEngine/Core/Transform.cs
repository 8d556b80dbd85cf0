// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity engine API).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal List<Transform> children = new();
    Vector3 localPos = Vector3.zero;
    Quaternion localRot = Quaternion.identity;
    Vector3 localScl = Vector3.one;

    public Vector3 localPosition { get => localPos; set => localPos = value; }

    public Quaternion localRotation { get => localRot; set => localRot = value; }

    public Vector3 localScale { get => localScl; set => localScl = value; }

    public Transform parent { get => parentT; set => SetParent(value, true); }

    public Transform root => parentT == null ? this : parentT.root;

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, parentT))
        {
            return;
        }
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool wasActive = Host.LiveActive(gameObject);
        GameObject oldRoot = root.gameObject;
        if (parentT != null)
        {
            parentT.children.Remove(this);
        }
        parentT = p;
        if (p != null)
        {
            p.children.Add(this);
        }
        else
        {
            gameObject.sceneData = oldRoot.sceneData;
        }
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }
        bool isActive = Host.LiveActive(gameObject);
        if (isActive && !wasActive)
        {
            Host.Wake(gameObject);
        }
        else if (wasActive && !isActive)
        {
            Host.Deactivate(gameObject);
        }
    }

    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    public Vector3 position { get => parentT == null ? localPos : parentT.TransformPoint(localPos); set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }

    public Quaternion rotation { get => parentT == null ? localRot : parentT.rotation * localRot; set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

    public Vector3 up => rotation * Vector3.up;

    public Vector3 right => rotation * Vector3.right;

    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
        return parentT == null ? v : parentT.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
        return Div(Quaternion.Inverse(localRot) * (v - localPos), localScl);
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        position = point + q * (position - point);
        rotation = q * rotation;
    }

    internal RectTransform ToRect()
    {
        var rt = new RectTransform();
        rt.Init(gameObject);
        rt.parentT = parentT;
        rt.children = children;
        rt.localPos = localPos;
        rt.localRot = localRot;
        rt.localScl = localScl;
        if (parentT != null)
        {
            parentT.children[parentT.children.IndexOf(this)] = rt;
        }
        foreach (Transform c in children)
        {
            c.parentT = rt;
        }
        gameObject.components[0] = rt;
        destroyed = true;
        return rt;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100f, 100f);

    /// <summary>
    /// The rect is always sizeDelta centred on the origin, as if the pivot sat in the middle and
    /// the anchors met at one point; Unity also takes anchors and pivot into account.
    /// </summary>
    public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
}
