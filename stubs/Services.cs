// Stand-in for Unity's static services: Time, Input, Screen, Application, Debug, PlayerPrefs, the
// main Camera, SceneManager and the Inspector attributes. The device is an Android phone of
// 1080x1920 with the internet reachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.inFixedStep ? Engine.FixedTime : Engine.FrameTime * Engine.timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float time => Engine.time;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    public enum KeyCode { Escape, R }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tapped;
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        /// <summary>
        /// Only raises a flag for the engine loop to read, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    // Kept in memory and written through to the host's file, one "key=value" a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Every SetInt rewrites the whole file at once, whereas Unity writes PlayerPrefs to disk
        /// only on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    // Orthographic, looking down the z axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Only the camera's position and orthographic size are used; unlike Unity, rotation and
        /// the camera's viewport rect play no part.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var offset = position - transform.position;
            float height = orthographicSize * 2;
            return new Vector3(offset.x / (height * Screen.width / Screen.height) + 0.5f, offset.y / height + 0.5f, offset.z);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
