// Stand-in for the Unity engine's legacy Input: the key releases and typed text that the host feeds a frame at a
// time (Release and Type take effect in the next frame), the mouse where the host puts it and axes at zero.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Backslash = 92, Alpha1 = 49, B = 98, G = 103, N = 110, R = 114, V = 118, X = 120
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static string typed = "";
        static int fedFrame = -1;

        static bool Fresh => Time.frameCount == fedFrame;

        public static string inputString => Fresh ? typed : "";
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyUp(KeyCode key) => Fresh && up.Contains(key);
        public static float GetAxis(string axisName) => 0f;

        /// <summary>The host's feed: the key comes up in the next frame.</summary>
        public static void Release(KeyCode key)
        {
            NextFrame();
            up.Add(key);
        }

        /// <summary>The host's feed: the text typed in the next frame.</summary>
        public static void Type(string text)
        {
            NextFrame();
            typed += text;
        }

        static void NextFrame()
        {
            if (fedFrame == Time.frameCount + 1) return;
            fedFrame = Time.frameCount + 1;
            up.Clear();
            typed = "";
        }
    }
}
