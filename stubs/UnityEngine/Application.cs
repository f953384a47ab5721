// Stands in for UnityEngine.Application, Time, Input, KeyCode, Random, Screen, SystemInfo and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Unity gives a fixed per-app folder; here it is GAME_DATA_DIR or a save folder
                // under the working directory, created on each read.
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static NetworkReachability internetReachability
        {
            get
            {
                string off = Environment.GetEnvironmentVariable("GAME_OFFLINE");
                // Reachability comes only from GAME_OFFLINE, where any value but empty or "0"
                // means offline; a carrier data network is never reported, unlike Unity.
                return !string.IsNullOrEmpty(off) && off != "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }
        /// <summary>
        /// These are fixed here: always Android, never the editor, always playing and version 1.0,
        /// whatever the host, while Unity reports the real player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static void Quit() { Engine.applicationQuit(); }
        /// <summary>
        /// The URL is only printed; Unity opens it in the device's browser or matching app.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Time
    {
        static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixedStep;
        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void beginFrame(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * timeScale;
            time += s_deltaTime;
            unscaledTime += dt;
        }
        internal static void reset()
        {
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        internal static readonly bool[] s_mouseWanted = new bool[3];
        static readonly bool[] s_mouseHeld = new bool[3], s_mouseDown = new bool[3];

        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButton(int button) { return s_mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return s_mouseDown[button]; }

        internal static void beginFrame()
        {
            s_down.Clear();
            lock (s_pressed) { s_down.UnionWith(s_pressed); s_pressed.Clear(); }
            for (int i = 0; i < 3; i++)
            {
                bool want = s_mouseWanted[i];
                s_mouseDown[i] = want && !s_mouseHeld[i];
                s_mouseHeld[i] = want;
            }
        }
        internal static void reset()
        {
            lock (s_pressed) s_pressed.Clear();
            s_down.Clear();
            for (int i = 0; i < 3; i++) s_mouseWanted[i] = s_mouseHeld[i] = s_mouseDown[i] = false;
        }
    }

    public static class Random
    {
        static uint s_x, s_y, s_z, s_w;
        static int s_seed;
        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            s_seed = seed;
            s_x = (uint)seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }
        public static int seed { get { return s_seed; } set { InitState(value); } }

        static uint next()
        {
            uint t = s_x ^ (s_x << 11);
            s_x = s_y; s_y = s_z; s_z = s_w;
            return s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
        }
        public static float value { get { return (next() & 0x7FFFFF) / (float)0x7FFFFF; } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return (int)(min + (long)(next() % (ulong)((long)max - min)));
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size is fixed at 1600 by 960, unlike Unity, which reports the actual window or
        /// display size.
        /// </summary>
        public static int width { get { return 1600; } }
        public static int height { get { return 960; } }
    }

    public static class SystemInfo
    {
        public static int maxTextureSize { get { return 4096; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.Out.WriteLine(message ?? "Null"); }
        public static void LogError(object message) { Console.Error.WriteLine(message ?? "Null"); }
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}
