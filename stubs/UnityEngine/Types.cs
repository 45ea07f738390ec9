// Stand-in for Unity's engine (not rebuilt): values, input, time, settings and the components
// the game's scripts use, with only the members they call and the host part reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum KeyCode { Space, A, D }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 left => new(-1, 0, 0);
        public static Vector3 right => new(1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Only its Euler angles: no device turns it here.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public override string ToString() => $"({x:0.###}, {y:0.###}, {width:0.###}, {height:0.###})";
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color gray => new(0.5f, 0.5f, 0.5f, 1);
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random source = new();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame counts as exactly 1/30 s times timeScale: about 0.0333 s at timeScale 1, and
        /// 0 when paused. Unity measures how long the last frame really took.
        /// </summary>
        public static float deltaTime => timeScale / 30f;
    }

    public static class Screen
    {
        public static int width = 960, height = 540;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => false;
    }

    /// <summary>Kept in memory for the run; a missing key reads 0 or "".</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        public static int GetInt(string key) => values.GetValueOrDefault(key) as int? ?? 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude;
    }

    /// <summary>The host sets what is pressed for the frames it runs, and clears it after.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> down = new(), held = new();
        public static bool mouseDown, mouseUp;
        public static readonly List<Touch> touches = new();
        public static Gyroscope gyro { get; } = new();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Orthographic: its view is 2 × orthographicSize high, centred on it.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new(0, 0, 1, 1);
        public float orthographicSize = 5;

        public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// The camera's rect and rotation are ignored, and the full screen maps to a view 2 ×
        /// orthographicSize high. Unity maps into the rect's part of the screen.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            var offset = position - transform.position;
            return new(offset.x / width * Screen.width + Screen.width / 2f,
                offset.y / height * Screen.height + Screen.height / 2f, offset.z);
        }
    }

    /// <summary>No sound: it only knows whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Playing never stops on its own here; in Unity, isPlaying turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayScheduled(double time) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioSettings
    {
        /// <summary>The audio clock in seconds; it runs in real time.</summary>
        public static double dspTime => System.Environment.TickCount64 / 1000.0;
    }

    /// <summary>No animation: it keeps the state last played.</summary>
    public class Animator : Behaviour
    {
        public string state = "";
        public float speed = 1;
        public void Play(string stateName) => state = stateName;
    }

    public struct AnimatorStateInfo { }

    /// <summary>Mass 1: a force is applied over one fixed step of 0.02 s; the engine adds gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void Sleep() => velocity = default;
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Collision { }

    public class GUIStyle
    {
        public int fontSize;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load asked for is carried out at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.Pending = Engine.Scenes.FindIndex(s => s.name == sceneName);
        /// <summary>
        /// The index is ignored and the loaded scene comes back; Unity returns the scene at that
        /// index among those loaded.
        /// </summary>
        public static Scene GetSceneAt(int index) => new() { name = Engine.Scenes[Engine.Loaded].name };
    }
}
