// Stand-in for the Unity engine (not Unity's code): time, input, logging, saved settings, device and
// application facts, and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameLength = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = frameLength;
            deltaTime = frameLength * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Space, Mouse0, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        // 宿主在每帧前设定按住的键
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;

        internal static void Advance()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => current.Contains(key);
        public static bool GetKeyDown(KeyCode key) => current.Contains(key) && !previous.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && current.Contains(KeyCode.Mouse0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    // 存档保存在一个文本文件里，一行一项
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        internal static string path
        {
            get => file ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StarSeason", "PlayerPrefs.txt");
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split(new[] { '\t' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        static string Get(string key) => Values.TryGetValue(key, out string value) ? value : null;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static float GetFloat(string key) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
        public static string GetString(string key) => Get(key) ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }
    }

    public static class SystemInfo
    {
        // 每台机器固定：由 machine-id（或机器名）得出
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                using (SHA1 sha = SHA1.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2")));
            }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        internal static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public class WWWForm { }

    public enum RuntimePlatform { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // 宿主按构建顺序登记场景的搭建函数
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active;
        internal static string pending;

        internal static void AddScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => LoadScene(scenes[sceneBuildIndex].Key);

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame)
                Load(sceneName);
        }

        internal static void Load(string sceneName)
        {
            pending = null;
            int index = scenes.FindIndex(s => s.Key == sceneName);
            Engine.Clear();
            active = new Scene { name = sceneName, buildIndex = index };
            Engine.building = true;
            scenes[index].Value();
            Engine.building = false;
            foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null).ToList())
                Engine.Activate(go);
        }
    }
}
