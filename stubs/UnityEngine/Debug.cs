// Stand-in for the Unity engine's Debug: the log goes to standard output; drawing is the renderer's and is not done.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where the log goes; host/ and tests may redirect it.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>A development build: the environment variable GAME_DEV_BUILD is 1.</summary>
        public static bool isDebugBuild => Environment.GetEnvironmentVariable("GAME_DEV_BUILD") == "1";

        public static void Log(object message) => Output("" + message);
        public static void LogWarning(object message) => Output("Warning: " + message);
        public static void LogError(object message) => Output("Error: " + message);
        public static void LogException(Exception exception) => Output("Exception: " + exception);

        public static void Assert(bool condition, object message = null)
        {
            if (!condition) LogError("Assertion failed" + (message == null ? "" : ": " + message));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
