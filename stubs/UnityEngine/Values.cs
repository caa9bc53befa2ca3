// Stand-in for the Unity engine, written for this game: values, input and plain components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    // the game is 2D: a turn about z, in degrees
    public struct Quaternion
    {
        internal float z;
        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { z = euler.z };
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int height = 1080;
        public static bool autorotateToLandscapeRight;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int width, int height, bool fullscreen) => Screen.height = height;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Unity's Quit also ends the player; this stub only raises quitting, so the program keeps
        /// running unless a handler acts.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // kept while the program runs
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> _ints = new();

        public static int GetInt(string key) => _ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => _ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random _random = new();

        /// <summary>
        /// Unity's float Range can return max; NextDouble is below 1, so this stub never returns
        /// it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Space }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // set each frame by the example
    public static class Input
    {
        public static Touch[] touches = { };
        public static KeyCode[] keys = { }, keysUp = { };
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new();

        public bool GetBool(string name) => _bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => _bools[name] = value;
    }

    // no sound output: it only says whether it plays
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size, offset;

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // Unlike Unity, this test ignores rotation and scale and compares axis-aligned boxes
            // at their offsets.
            return Math.Abs(a.x + offset.x - b.x - other.offset.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y + offset.y - b.y - other.offset.y) * 2 < size.y + other.size.y;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public struct JointAngleLimits2D
    {
        public float min, max;
    }

    public class HingeJoint2D : Behaviour
    {
        public JointMotor2D motor;
        public bool useMotor;
        public JointAngleLimits2D limits;
        public bool useLimits;
        public float jointAngle;
    }
}
