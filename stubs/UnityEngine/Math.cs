// A stand-in for the Unity engine, which can't be had here: the value types and maths that src/
// calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : new Vector2(0, 0);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        /// <summary>
        /// Steps from current towards target by at most maxDistanceDelta, stopping on the target.
        /// </summary>
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            // If current equals target and maxDistanceDelta is negative, this stub divides by zero
            // and gives NaN, unlike Unity, which returns target whenever the two are equal.
            return distance <= maxDistanceDelta ? target : current + (target - current) / distance * maxDistanceDelta;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Vector3Int(int x, int y, int z)
    {
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;
    }

    /// <summary>
    /// A box of cells from position, size cells along each axis.
    /// </summary>
    public struct BoundsInt
    {
        public Vector3Int position;
        public Vector3Int size;

        public IEnumerable<Vector3Int> allPositionsWithin
        {
            get
            {
                for (int z = position.z; z < position.z + size.z; z++)
                    for (int y = position.y; y < position.y + size.y; y++)
                        for (int x = position.x; x < position.x + size.x; x++)
                            yield return new Vector3Int(x, y, z);
            }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        /// <summary>
        /// Holds value between min and max: below min gives min, else above max gives max.
        /// </summary>
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so this stub never returns maxInclusive, unlike Unity's float
        /// Range, which can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
    }
}
