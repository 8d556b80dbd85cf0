// Stand-in for UnityEngine.U2D SpriteShape (Unity 2D SpriteShape package): controller, shape, and the spline's control points.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public enum ShapeTangentMode { Linear = 0, Continuous = 1, Broken = 2 }

    [Serializable]
    public struct ShapeControlPoint
    {
        public Vector3 position;
        public Vector3 leftTangent;
        public Vector3 rightTangent;
        public int mode;
    }

    [Serializable]
    public class AngleRange
    {
        public List<Sprite> sprites = new List<Sprite>();
    }

    public class SpriteShape : Object
    {
        public List<AngleRange> angleRanges = new List<AngleRange>();
    }

    public class SpriteShapeController : MonoBehaviour
    {
        public SpriteShape spriteShape;
        Spline m_Spline = new Spline();

        public Spline spline
        {
            get { return m_Spline ?? (m_Spline = new Spline()); }
        }

        /// <summary>
        /// Copies only the control point positions into a PolygonCollider2D and returns when there
        /// is none; the SpriteShape package samples the curved outline and can also fill an
        /// EdgeCollider2D.
        /// </summary>
        public void BakeCollider()
        {
            PolygonCollider2D polygon = GetComponent<PolygonCollider2D>();
            if (polygon == null)
            {
                return;
            }
            Vector2[] points = new Vector2[spline.GetPointCount()];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = spline.GetPosition(i);
            }
            polygon.points = points;
        }
    }

    [Serializable]
    public class Spline
    {
        [Serializable]
        struct Point
        {
            public Vector3 position, leftTangent, rightTangent;
            public ShapeTangentMode mode;
            public float bevelSize, bevelCutoff;
            public bool corner;
            public int spriteIndex;
        }

        List<Point> points = new List<Point>();

        public void Clear() { points.Clear(); }
        public int GetPointCount() { return points.Count; }
        /// <summary>
        /// Inserts without checking the distance to neighbouring points, which the SpriteShape
        /// package rejects by throwing when a point is too close.
        /// </summary>
        public void InsertPointAt(int index, Vector3 point) { points.Insert(index, new Point { position = point, corner = true }); }
        public void RemovePointAt(int index) { points.RemoveAt(index); }

        public Vector3 GetPosition(int index) { return points[index].position; }
        public void SetPosition(int index, Vector3 point) { Point p = points[index]; p.position = point; points[index] = p; }
        public ShapeTangentMode GetTangentMode(int index) { return points[index].mode; }
        public void SetTangentMode(int index, ShapeTangentMode mode) { Point p = points[index]; p.mode = mode; points[index] = p; }
        public float GetBevelSize(int index) { return points[index].bevelSize; }
        public void SetBevelSize(int index, float size) { Point p = points[index]; p.bevelSize = size; points[index] = p; }
        public float GetBevelCutoff(int index) { return points[index].bevelCutoff; }
        public void SetBevelCutoff(int index, float cutoff) { Point p = points[index]; p.bevelCutoff = cutoff; points[index] = p; }
        public bool GetCorner(int index) { return points[index].corner; }
        public void SetCorner(int index, bool corner) { Point p = points[index]; p.corner = corner; points[index] = p; }
        public Vector3 GetLeftTangent(int index) { return points[index].leftTangent; }
        public void SetLeftTangent(int index, Vector3 tangent) { Point p = points[index]; p.leftTangent = tangent; points[index] = p; }
        public Vector3 GetRightTangent(int index) { return points[index].rightTangent; }
        public void SetRightTangent(int index, Vector3 tangent) { Point p = points[index]; p.rightTangent = tangent; points[index] = p; }
        public void SetSpriteIndex(int index, int spriteIndex) { Point p = points[index]; p.spriteIndex = spriteIndex; points[index] = p; }
    }
}
