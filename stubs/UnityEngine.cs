// Stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Truthiness here only checks for null, whereas Unity's operator also returns false for
    /// objects that have been destroyed.
    /// </summary>
    public class Object { public static implicit operator bool(Object o) => o != null; }
    public class GameObject : Object { }
    public class Transform : Object { public Vector3 position, localScale = new(1, 1, 1); }
    public class MonoBehaviour : Object { public Transform transform = new(); public bool enabled = true; }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        private Vector3 axis;
        private float w;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new() { axis = axis * (float)Math.Sin(angle * Math.PI / 360), w = (float)Math.Cos(angle * Math.PI / 360) };
        public static Vector3 operator *(Quaternion q, Vector3 v) => v + Cross(q.axis, v) * (2 * q.w) + Cross(q.axis, Cross(q.axis, v)) * 2;
        private static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static class Random { public static int Range(int min, int max) => new System.Random().Next(min, max); }
}

namespace UnityEngine.Networking
{
    public static class NetworkServer { public static bool active; }
}

namespace UnityEngine.Events
{
    class Placeholder { }
}
