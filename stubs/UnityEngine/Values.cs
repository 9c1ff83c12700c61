// A plain stand-in for the Unity engine's values and services: vectors, rotations, time, random
// numbers, saved preferences, scene loading, the log, sound, sprites and 2D collisions. There is no
// sound device and no renderer: sounds and sprites are only recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees about z, then x, then y, as in the engine.
        public static Quaternion Euler(float x, float y, float z) {
            return About(y, 0, 1, 0) * About(x, 1, 0, 0) * About(z, 0, 0, 1);
        }

        static Quaternion About(float degrees, float x, float y, float z) {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the vector.
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        // The max is excluded.
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }

        // The max is included.
        public static float Range(float min, float max) {
            return min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
        }
    }

    public static class Time {
        // Each frame is PlayerLoop.Step seconds long, times timeScale.
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    // Kept for the life of the process.
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) {
            return prefs.TryGetValue(key, out object value) && value is T found ? found : defaultValue;
        }

        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application {
        // The scene changes once the current frame is over, before the next frame's scripts run.
        public static void LoadLevel(string name) {
            PlayerLoop.pending = name;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public class AudioSource : Component {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        // There is no sound device: this only records that the sound played.
        public void Play() {
            isPlaying = true;
        }
    }

    // A named blank placeholder for the game's art.
    public class Sprite : Object {
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    public class Canvas : Behaviour {
    }

    public class CircleCollider2D : Component {
        public float radius = 0.5f;
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }
}
