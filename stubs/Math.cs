// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core math): real math, as the names say.
using System;

namespace Sce.PlayStation.Core
{
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public float Dot(Vector3 b) { return X * b.X + Y * b.Y + Z * b.Z; }
        public Vector3 Cross(Vector3 b) { return new Vector3(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X); }
        public Vector3 Normalize() { float l = (float)Math.Sqrt(Dot(this)); return new Vector3(X / l, Y / l, Z / l); }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public static readonly Vector4 One = new Vector4(1, 1, 1, 1);
        public float R { get { return X; } set { X = value; } }
        public float G { get { return Y; } set { Y = value; } }
        public float B { get { return Z; } set { Z = value; } }
        public float A { get { return W; } set { W = value; } }
    }

    /// <summary>Column vectors: M41..M43 hold the translation, and a * b applies b first.</summary>
    public struct Matrix4
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public Matrix4(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                       float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14; M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34; M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        // Element (row r, column c) of the column-major layout: column c is M(c+1)1..M(c+1)4.
        float Get(int r, int c)
        {
            switch (c * 4 + r)
            {
                case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
                case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
                case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
                case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
            }
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            float[] m = new float[16];
            for (int c = 0; c < 4; c++)
                for (int r = 0; r < 4; r++)
                    m[c * 4 + r] = a.Get(r, 0) * b.Get(0, c) + a.Get(r, 1) * b.Get(1, c) + a.Get(r, 2) * b.Get(2, c) + a.Get(r, 3) * b.Get(3, c);
            return new Matrix4(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        public static Matrix4 RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix4(c, s, 0, 0, -s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
        }

        public static Matrix4 Translation(float x, float y, float z) { return new Matrix4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1); }
        public static Matrix4 Translation(Vector3 v) { return Translation(v.X, v.Y, v.Z); }
        public static Matrix4 Scale(float x, float y, float z) { return new Matrix4(x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1); }
        public static Matrix4 Scale(Vector3 v) { return Scale(v.X, v.Y, v.Z); }

        public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
        {
            return new Matrix4(2 / (right - left), 0, 0, 0, 0, 2 / (top - bottom), 0, 0, 0, 0, -2 / (far - near), 0,
                               -(right + left) / (right - left), -(top + bottom) / (top - bottom), -(far + near) / (far - near), 1);
        }

        public static Matrix4 Perspective(float fovy, float aspect, float near, float far)
        {
            float f = 1 / (float)Math.Tan(fovy / 2);
            return new Matrix4(f / aspect, 0, 0, 0, 0, f, 0, 0, 0, 0, (far + near) / (near - far), -1, 0, 0, 2 * far * near / (near - far), 0);
        }

        public static Matrix4 LookAt(Vector3 eye, Vector3 center, Vector3 up)
        {
            Vector3 f = (center - eye).Normalize();
            Vector3 s = f.Cross(up).Normalize();
            Vector3 u = s.Cross(f);
            return new Matrix4(s.X, u.X, -f.X, 0, s.Y, u.Y, -f.Y, 0, s.Z, u.Z, -f.Z, 0, -s.Dot(eye), -u.Dot(eye), f.Dot(eye), 1);
        }
    }

    public static class FMath
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float x) { return (float)Math.Sin(x); }
        public static float Cos(float x) { return (float)Math.Cos(x); }
        public static float Abs(float x) { return Math.Abs(x); }
        public static float Radians(float degrees) { return degrees * PI / 180f; }
    }
}
