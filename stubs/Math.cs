// Stand-in for the Unity engine's math types (not Unity's code): only what the game and its host
// call.
namespace UnityEngine {
    public record struct Vector2(float x, float y) {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public record struct Vector3(float x, float y, float z = 0) {
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion {
        /// <summary>
        /// This identity is the all-zero default struct, unlike Unity, where Quaternion.identity is
        /// (0, 0, 0, 1).
        /// </summary>
        public static readonly Quaternion identity = new Quaternion();
    }

    public record struct Color(float r, float g, float b, float a = 1) {
        public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf {
        public static float Abs(float value) => System.Math.Abs(value);
        public static float Ceil(float value) => (float)System.Math.Ceiling(value);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The maximum is exclusive; a maximum at or below the minimum gives the minimum.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }
}
