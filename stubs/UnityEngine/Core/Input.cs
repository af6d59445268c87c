// Stand-in of Unity's Input (mouse, touches, axes, gyroscope), fed by the host, for running the scripts outside Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
    }

    public static class Input
    {
        static bool button, down;
        static Touch[] current = new Touch[0];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked, so any other index gives false, unlike Unity, which reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && button;
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < current.Length ? current[index] : throw new System.ArgumentException("Index out of bounds.");
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool anyKey => button || current.Length > 0;
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        static void SetMouse(Vector3 position, bool button0)
        {
            mousePosition = position;
            down = button0 && !button;
            button = button0;
        }
        public static void SetTouches(params Touch[] touches)
        {
            current = touches;
            if (current.Length == 1)
                SetMouse(current[0].position, current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled);
            else if (current.Length == 0 && button) SetMouse(mousePosition, false);
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetGyroAttitude(Quaternion q) => gyro.attitude = q;

        // After a frame: edges clear, mouse deltas end, touches age (ended ones go, the rest stand still).
        internal static void EndFrame()
        {
            down = false;
            axes.Remove("Mouse X"); axes.Remove("Mouse Y"); axes.Remove("Mouse ScrollWheel");
            current = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }

        internal static void Reset()
        {
            button = down = false;
            current = new Touch[0];
            axes.Clear();
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
