// Stand-in for Unity's value types, maths, random numbers, screen and input: the members the game
// calls. Rotations turn about z alone, as the game's do.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>A turn about z, in degrees.</summary>
    public struct Quaternion
    {
        float z;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Only z is kept, wrapped into 0 to 360, so -90 gives 270. Unlike Unity, x and y are
        /// dropped.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = (z % 360 + 360) % 360 };
        public static Quaternion Inverse(Quaternion q) => Euler(0, 0, -q.z);
        public Vector3 eulerAngles => new Vector3(0, 0, z);
        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.z + b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.z * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color red => new Color(1, 0, 0);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        /// <summary>
        /// For a negative t, the C# remainder stays negative and is returned as is: t = -0.25 with
        /// length 1 gives -0.25, where Unity gives 0.25.
        /// </summary>
        public static float PingPong(float t, float length)
        {
            float k = t % (2 * length);
            return k < length ? k : 2 * length - k;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>max excluded</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>both ends included</summary>
        public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 720 by 1280 until SetResolution is called, which ignores
        /// fullscreen. Unity reports the real display instead.
        /// </summary>
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>Touches, set by the host, with the mouse simulated from the first one as on a phone.</summary>
    public static class Input
    {
        internal static bool down, held, up;
        internal static TouchPhase phase;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => held || up ? 1 : 0;
        /// <summary>
        /// The index is ignored here, even when touchCount is 0, whereas Unity throws for an index
        /// outside the touches.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = phase };
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }
}
