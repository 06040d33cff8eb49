// Stand-in for the Unity engine (not the engine): value types, time, input, random and attributes.
using System;
using System.Collections.Generic;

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

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>
        /// Unity prints a fixed number of decimals, while this drops trailing zeros, giving (0,
        /// -100, 0).
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// Holds nothing, unlike Unity's four components, so a rotation carries no information here.
    /// </summary>
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 and reseeded by Engine.Reset, so every run repeats, unlike Unity.
        /// </summary>
        internal static System.Random rng = new System.Random(0);

        /// <summary>
        /// From min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max) => rng.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(rng.NextSingle() * 2 - 1, rng.NextSingle() * 2 - 1, rng.NextSingle() * 2 - 1);
                    if (v.magnitude <= 1)
                        return v;
                }
            }
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 1/60 second, while Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime = 1 / 60f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The start sets touches, as the touch screen would.
    /// </summary>
    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing: there is no renderer here.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
