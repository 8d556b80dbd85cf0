// Stand-in for UnityEngine.Matrix4x4 (Unity engine API).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4
    {
        // Column-major as in Unity (index = row + column * 4); never changed once made, so copies stay values.
        readonly float[] m;

        Matrix4x4(float[] values)
        {
            m = values;
        }

        /// <summary>
        /// A default matrix reads 0 for any row and column with no range check, while Unity throws
        /// for an index outside 0 to 15.
        /// </summary>
        public float this[int row, int column] => m == null ? 0f : m[row + column * 4];

        public static Matrix4x4 identity => new Matrix4x4(new[] { 1f, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public static Matrix4x4 Translate(Vector3 v) => new Matrix4x4(new[] { 1f, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, v.x, v.y, v.z, 1 });

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            float w = right - left, h = top - bottom, d = zFar - zNear;
            return new Matrix4x4(new[] { 2f / w, 0, 0, 0, 0, 2f / h, 0, 0, 0, 0, -2f / d, 0, -(right + left) / w, -(top + bottom) / h, -(zFar + zNear) / d, 1f });
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var v = new float[16];
            for (int i = 0; i < 16; i++)
            {
                int r = i % 4, c = i / 4;
                v[i] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            }
            return new Matrix4x4(v);
        }
    }
}
