// Engine stand-in: Application, Time, Input, Screen, Debug and Resources. Screen size, the save
// folder and the scenes are settings of the host; RunFrame is the host's one call a frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string persistentDataPath { get; set; } = Path.GetTempPath();
        public static int loadedLevel { get; internal set; }
        public static bool isQuit { get; private set; }

        /// <summary>The host registers the scene that LoadLevel(index) swaps in.</summary>
        public static void RegisterScene(int index, Action build)
        {
            Engine.scenes[index] = build;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        public static void Quit()
        {
            isQuit = true;
        }

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Engine.Frame();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
    }

    public enum KeyCode
    {
        Escape,
        Space,
        Mouse0
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();

        /// <summary>The host presses a key: down for this frame.</summary>
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        /// <summary>The host holds or releases a key or touch (Mouse0).</summary>
        public static void HoldKey(KeyCode key, bool held)
        {
            if (held)
                _held.Add(key);
            else
                _held.Remove(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return _held.Contains(KeyCode.Mouse0 + button);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Loads the data files of Resources/ beside the build, by name without extension.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string full = Path.Combine(dir, path);
            string parent = Path.GetDirectoryName(full);
            if (!Directory.Exists(parent))
                return null;
            foreach (string file in Directory.GetFiles(parent, Path.GetFileName(full) + ".*"))
                return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
            return null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
