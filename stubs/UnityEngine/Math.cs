// Stand-in for the Unity engine's maths (Vector2, Vector3, Quaternion, Bounds, Mathf, Random), with
// only the members that src/ calls. The game is flat, so a Quaternion is a turn about z alone.
using System;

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

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Quaternion
    {
        //Degrees about z, from 0 up to 360
        public float angle;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        /// <summary>
        /// x and y are ignored, unlike Unity, which also turns about them.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { angle = ((z % 360f) + 360f) % 360f };
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        //Turns the shortest way round
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float turn = ((b.angle - a.angle + 540f) % 360f) - 180f;
            return Euler(0f, 0f, a.angle + turn * Math.Clamp(t, 0f, 1f));
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        //The max is left out
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // The result never reaches max, because NextDouble stays below 1; Unity's float Range
            // can return max itself.
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
