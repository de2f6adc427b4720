// A plain stand-in for the Unity engine, not Unity itself: vectors, time, input and random numbers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude == 0 ? this : this * (1 / magnitude);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var toTarget = target - current;
            return toTarget.magnitude <= maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public static class Time
    {
        internal static int frame;
        /// <summary>
        /// A fixed sixtieth of a second, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => frame / 60f;
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();

        // The host holds these keys (left, right, up, down, jump) from the next frame on; they
        // count as pressed on that frame only.
        public static void Hold(params string[] keys)
        {
            held = new HashSet<string>(keys);
            pressed = new HashSet<string>(keys);
        }

        internal static void EndFrame() => pressed.Clear();

        /// <summary>
        /// Any axis other than Horizontal reads up and down, where Unity throws for an axis missing
        /// from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axis) =>
            axis == "Horizontal" ? Key("right") - Key("left") : Key("up") - Key("down");

        static float Key(string key) => held.Contains(key) ? 1 : 0;

        /// <summary>
        /// Buttons are matched by lowercased key name, whereas Unity takes button names from its
        /// input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => pressed.Contains(button.ToLowerInvariant());
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
