// Stand-in for UnityEngine.Matrix4x4: a 4x4 float matrix (row, column) kept in a System.Numerics matrix.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        private N.Matrix4x4 mM;

        private Matrix4x4(N.Matrix4x4 m)
        {
            mM = m;
        }

        public static Matrix4x4 identity { get { return new Matrix4x4(N.Matrix4x4.Identity); } }
        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public float this[int row, int column]
        {
            get { return mM[row, column]; }
            set { mM[row, column] = value; }
        }

        public float m00 { get { return mM.M11; } set { mM.M11 = value; } }
        public float m01 { get { return mM.M12; } set { mM.M12 = value; } }
        public float m02 { get { return mM.M13; } set { mM.M13 = value; } }
        public float m03 { get { return mM.M14; } set { mM.M14 = value; } }
        public float m10 { get { return mM.M21; } set { mM.M21 = value; } }
        public float m11 { get { return mM.M22; } set { mM.M22 = value; } }
        public float m12 { get { return mM.M23; } set { mM.M23 = value; } }
        public float m13 { get { return mM.M24; } set { mM.M24 = value; } }
        public float m20 { get { return mM.M31; } set { mM.M31 = value; } }
        public float m21 { get { return mM.M32; } set { mM.M32 = value; } }
        public float m22 { get { return mM.M33; } set { mM.M33 = value; } }
        public float m23 { get { return mM.M34; } set { mM.M34 = value; } }
        public float m30 { get { return mM.M41; } set { mM.M41 = value; } }
        public float m31 { get { return mM.M42; } set { mM.M42 = value; } }
        public float m32 { get { return mM.M43; } set { mM.M43 = value; } }
        public float m33 { get { return mM.M44; } set { mM.M44 = value; } }

        public bool isIdentity { get { return mM.IsIdentity; } }

        public Matrix4x4 inverse
        {
            get
            {
                N.Matrix4x4 inv;
                return N.Matrix4x4.Invert(mM, out inv) ? new Matrix4x4(inv) : zero;
            }
        }

        public Matrix4x4 transpose { get { return new Matrix4x4(N.Matrix4x4.Transpose(mM)); } }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 r = identity;
            Vector3 cx = q * new Vector3(s.x, 0f, 0f);
            Vector3 cy = q * new Vector3(0f, s.y, 0f);
            Vector3 cz = q * new Vector3(0f, 0f, s.z);
            for (int i = 0; i < 3; i++)
            {
                r[i, 0] = cx[i];
                r[i, 1] = cy[i];
                r[i, 2] = cz[i];
                r[i, 3] = pos[i];
            }
            return r;
        }

        public static Matrix4x4 Translate(Vector3 v) { return TRS(v, Quaternion.identity, Vector3.one); }
        public static Matrix4x4 Rotate(Quaternion q) { return TRS(Vector3.zero, q, Vector3.one); }
        public static Matrix4x4 Scale(Vector3 v) { return TRS(Vector3.zero, Quaternion.identity, v); }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            Vector3 r = MultiplyPoint3x4(p);
            float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
            // Unity always divides by w, so a w of 0 yields infinities or NaN there. Here the
            // point comes back undivided.
            return w == 0f || w == 1f ? r : r / w;
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4(a.mM * b.mM); }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            Vector4 r = new Vector4();
            for (int i = 0; i < 4; i++)
            {
                r[i] = m[i, 0] * v.x + m[i, 1] * v.y + m[i, 2] * v.z + m[i, 3] * v.w;
            }
            return r;
        }

        /// <summary>
        /// Unity compares the four columns as Vector4 values, which is approximate. This stub needs
        /// every element to be exactly equal.
        /// </summary>
        public static bool operator ==(Matrix4x4 a, Matrix4x4 b) { return a.mM == b.mM; }
        public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return a.mM != b.mM; }

        public bool Equals(Matrix4x4 other) { return mM.Equals(other.mM); }
        public override bool Equals(object obj) { return obj is Matrix4x4 m && Equals(m); }
        public override int GetHashCode() { return mM.GetHashCode(); }
        /// <summary>
        /// This prints the System.Numerics layout with M11..M44 labels, not Unity's four
        /// tab-separated rows.
        /// </summary>
        public override string ToString() { return mM.ToString(); }
    }
}
