// A plain stand-in for Unity's value types and small services (UnityEngine), not Unity itself: vectors, rotations,
// colours, Random, Debug (written to Player.log, as a player keeps its log) and PlayerPrefs (kept in a text file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion About(float degrees, float ax, float ay, float az)
            {
                double half = degrees * Math.PI / 360;
                float s = (float)Math.Sin(half);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
            }
            return About(y, 0, 1, 0) * About(x, 1, 0, 0) * About(z, 0, 0, 1);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        static StreamWriter log;
        public static void Log(object message) => Write(message);
        /// <summary>
        /// LogError writes the same plain line as Log in this stub, unlike Unity, which records the
        /// entry as an error.
        /// </summary>
        public static void LogError(object message) => Write(message);

        static void Write(object message)
        {
            log ??= new StreamWriter("Player.log") { AutoFlush = true };
            log.WriteLine(message);
        }
    }

    // Kept in the file that PLAYERPREFS names, else PlayerPrefs.txt in the working folder, saved on each change.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        internal static void Reload() => store = null;

        public static int GetInt(string key) => Data.ints.TryGetValue(key, out var value) ? value : 0;
        public static string GetString(string key) => Data.strings.TryGetValue(key, out var value) ? value : "";

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            // Every set writes the whole store to disk at once in this stub, unlike Unity, which
            // keeps changes in memory until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }
}
