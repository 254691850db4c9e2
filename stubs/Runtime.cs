// Stand-in for the Unity engine (time, screen, input, log, files, JSON, coroutines): not Unity's
// code, a plain replacement that lets the game's scripts run here.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;

        public static float time
        {
            get { return frameCount * deltaTime; }
        }

        // A frame is 1/60 s, during GUI events too.
        public static float deltaTime
        {
            get { return 1f / 60; }
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 2280;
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

        // Draws nothing: it is an editor aid.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        // There is no browser here.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    // The public fields of a [Serializable] class; broken JSON throws ArgumentException.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    public static class Input
    {
        // Pixels, origin bottom left.
        public static Vector3 mousePosition { get; internal set; }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3
    }

    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; internal set; }

        // GUI pixels, origin top left.
        public Vector2 mousePosition { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
    }
}
