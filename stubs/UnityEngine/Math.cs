// A stand-in for the Unity engine, not the engine: the vectors, matrices and numbers that this game's scripts use.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right { get { return new Vector3(1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1); } }
        public static Vector3 down { get { return new Vector3(0, -1); } }

        public Vector3 normalized
        {
            get
            {
                float length = Distance(this, new Vector3());
                return length > 1e-5f ? this * (1 / length) : new Vector3();
            }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Compares exactly, unlike Unity, whose == counts vectors within a tiny distance of each
        /// other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity
        {
            get { return new Quaternion { w = 1 }; }
        }
    }

    // Kept as the transpose in System.Numerics, which puts the translation in its fourth row.
    public struct Matrix4x4
    {
        private N.Matrix4x4 m;

        public float m03 { get { return m.M41; } set { m.M41 = value; } }
        public float m13 { get { return m.M42; } set { m.M42 = value; } }
        public float m23 { get { return m.M43; } set { m.M43 = value; } }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            N.Matrix4x4 r = N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w));
            return new Matrix4x4 { m = Scale(s).m * r * N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z) };
        }

        public static Matrix4x4 Scale(Vector3 s)
        {
            return new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.x, s.y, s.z) };
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            return new Matrix4x4 { m = b.m * a.m };
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public Vector2 position, size;

        public Rect(float x, float y, float width, float height)
        {
            position = new Vector2(x, y);
            size = new Vector2(width, height);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // The max is left out, as in the engine.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    /// <summary>
    /// smoothDeltaTime here is a plain field that stays 0.02 until assigned, unlike Unity, where it
    /// is a read-only property smoothed from measured frame times.
    /// </summary>
    public static class Time
    {
        // The frame's step, set by the host.
        public static float smoothDeltaTime = 0.02f;
    }
}
