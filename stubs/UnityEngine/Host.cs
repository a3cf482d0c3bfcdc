// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The host's side of the engine: what the Unity player does around the scripts. Called by the
    // start program and the tests, never by the game.
    public static class Host
    {
        public static string RootPath = AppContext.BaseDirectory;
        public static float FrameTime = 1f / 30;
        public static event Action FrameUpdate;
        internal static bool s_Quit;
        public static bool QuitRequested => s_Quit;

        public static IEnumerable<GameObject> Roots =>
            Engine.s_Objects.FindAll(o => Object.Alive(o) && o.transform.m_Parent == null);

        public static void PressKey(KeyCode key) => Input.s_Pending.Add(key);

        public static void Step()
        {
            Time.s_FrameCount++;
            Time.s_DeltaTime = FrameTime;
            Time.s_Time += FrameTime;
            Input.s_Down.Clear();
            Input.s_Down.UnionWith(Input.s_Pending);
            Input.s_Pending.Clear();
            Engine.Frame(FrameUpdate);
            Input.s_Down.Clear();
        }

        public static void Advance(float seconds)
        {
            double end = Time.s_Time + seconds - FrameTime * 0.001;
            while (Time.s_Time < end) Step();
        }

        public static void Reset()
        {
            Engine.Reset();
            Input.s_Down.Clear();
            Input.s_Pending.Clear();
            s_Quit = false;
            Time.s_Time = 0;
            Time.s_DeltaTime = 0;
            Time.s_FrameCount = 0;
        }
    }

    public static class Time
    {
        internal static double s_Time;   // summed in double so waits end on the expected frame
        internal static float s_DeltaTime;
        internal static int s_FrameCount;
        public static float time => (float)s_Time;
        public static float deltaTime => s_DeltaTime;
        public static float smoothDeltaTime => s_DeltaTime;
        public static int frameCount => s_FrameCount;
    }

    // Keys pressed through Host.PressKey are down (and held) during the next frame only.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);
    }

    // Each message is one line on standard output, as given.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void Assert(bool condition) { if (!condition) Log("Assertion failed"); }
        internal static void LogException(Exception e) => Log(e?.ToString());
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static void Quit() => Host.s_Quit = true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
    }
}
