// Stand-in for the Unity engine: time, yield instructions, logging, the application and input.
// Time is the host's simulated clock; input is what the host sets.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Host.frameTime; }
        }

        /// <summary>
        /// Follows the same simulated clock as the frames, so runs repeat.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)Host.time; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only logs here and the program goes on running, whereas Unity closes the player.
            Debug.Log("Application.Quit");
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// The mouse as the host sets it; this machine has no touch screen.
    /// </summary>
    public static class Input
    {
        private static bool held;
        private static bool heldLastFrame;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) is ever reported here; Unity also reports buttons 1 and 2.
            return button == 0 && held && !heldLastFrame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && heldLastFrame;
        }

        internal static void setMouse(bool isHeld, Vector3 position)
        {
            held = isHeld;
            mousePosition = position;
        }

        internal static void endFrame()
        {
            heldLastFrame = held;
        }
    }
}
