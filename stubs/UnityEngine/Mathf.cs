// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        internal const float Deg2Rad = MathF.PI / 180f;
        internal const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        internal static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
    }

    public static class Random
    {
        static readonly System.Random s_Rng = new System.Random();
        // The int form never returns max; the float form may return either end.
        public static int Range(int min, int max) => min < max ? s_Rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
    }
}
