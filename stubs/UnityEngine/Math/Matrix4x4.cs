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

        public float this[int row, int column] => m == null ? 0f : m[row + column * 4];

        public static Matrix4x4 zero => new Matrix4x4(new float[16]);
        public static Matrix4x4 identity => Scale(Vector3.one);

        public static Matrix4x4 Translate(Vector3 v) => new Matrix4x4(new[] { 1f, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, v.x, v.y, v.z, 1 });
        public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4(new[] { v.x, 0, 0, 0, 0, v.y, 0, 0, 0, 0, v.z, 0, 0, 0, 0, 1f });

        public static Matrix4x4 Rotate(Quaternion q)
        {
            Vector3 r = q * Vector3.right, u = q * Vector3.up, f = q * Vector3.forward;
            return new Matrix4x4(new[] { r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1f });
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => Translate(pos) * Rotate(q) * Scale(s);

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

        public Vector3 MultiplyPoint(Vector3 p)
        {
            float w = this[3, 0] * p.x + this[3, 1] * p.y + this[3, 2] * p.z + this[3, 3];
            return w != 0f ? MultiplyPoint3x4(p) / w : MultiplyPoint3x4(p);
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(this[0, 3], this[1, 3], this[2, 3]);

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z,
                this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z,
                this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z);
        }

        // Gauss-Jordan elimination with partial pivoting; zero if singular (as Unity).
        public Matrix4x4 inverse
        {
            get
            {
                var a = new float[4, 8];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        a[r, c] = this[r, c];
                    }
                    a[r, r + 4] = 1f;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++)
                    {
                        p = Math.Abs(a[r, c]) > Math.Abs(a[p, c]) ? r : p;
                    }
                    if (Math.Abs(a[p, c]) < 1e-12f)
                    {
                        return zero;
                    }
                    float d = a[p, c];
                    for (int k = 0; k < 8; k++)
                    {
                        (a[c, k], a[p, k]) = (a[p, k], a[c, k]);
                        a[c, k] /= d;
                    }
                    for (int r = 0; r < 4; r++)
                    {
                        float f = r == c ? 0f : a[r, c];
                        for (int k = 0; k < 8; k++)
                        {
                            a[r, k] -= f * a[c, k];
                        }
                    }
                }
                var v = new float[16];
                for (int i = 0; i < 16; i++)
                {
                    v[i] = a[i % 4, i / 4 + 4];
                }
                return new Matrix4x4(v);
            }
        }
    }
}
