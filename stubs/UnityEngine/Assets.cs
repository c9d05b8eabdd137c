// Stand-in for the Unity engine (not Unity's code): Resources from the game's folder and the host's
// prefabs, plain renderers and audio that keep their state, and 2D circle overlap queries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        internal static string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "Resources");
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // 宿主登记预制体：搭建后移出场景
        internal static void AddPrefab(string path, Func<GameObject> build)
        {
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject prefab = build();
            Engine.building = wasBuilding;
            Engine.MakePrefab(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (prefabs.TryGetValue(path, out Object prefab) && systemTypeInstance.IsInstanceOfType(prefab))
                return prefab;
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir))
                return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                            .Select(LoadFile).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path.Trim('/'));
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                            .Select(LoadFile).OfType<T>().ToArray();
        }

        static Object LoadFile(string file)
        {
            if (assets.TryGetValue(file, out Object asset))
                return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".json":
                case ".txt":
                    asset = new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8) };
                    break;
                case ".png":
                    asset = new Sprite { name = name };
                    break;
                case ".wav":
                    byte[] wav = File.ReadAllBytes(file);
                    int byteRate = BitConverter.ToInt32(wav, 28), dataSize = BitConverter.ToInt32(wav, 40);
                    asset = new AudioClip { name = name, length = (float)dataSize / byteRate };
                    break;
            }
            assets[file] = asset;
            return asset;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetVector(string name, Vector4 value) => properties[name] = value;
        public void SetFloat(string name, float value) => properties[name] = value;
        public Vector4 GetVector(string name) => properties.TryGetValue(name, out object v) ? (Vector4)v : default;

        internal Material Copy()
        {
            var copy = new Material { name = name };
            foreach (var pair in properties)
                copy.properties[pair.Key] = pair.Value;
            return copy;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        public float widthMultiplier = 1, time = 5;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public enum FFTWindow { Blackman }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // 设备替身：按真实时间记录播放状态，频谱由宿主或测试提供
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, ignoreListenerVolume;
        public float volume = 1, pitch = 1;
        internal float[] spectrum;
        bool playing, paused;
        float startAt, pausedAt;

        public bool isPlaying => playing && !paused && clip != null && Time.unscaledTime >= startAt
                                 && (loop || (Time.unscaledTime - startAt) * pitch < clip.length);

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            playing = true;
            paused = false;
            startAt = Time.unscaledTime + delay;
        }

        public void Stop() => playing = false;

        public void Pause()
        {
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (paused)
                startAt += Time.unscaledTime - pausedAt;
            paused = false;
        }

        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            for (int i = 0; i < samples.Length; i++)
                samples[i] = isPlaying && spectrum != null && i < spectrum.Length ? spectrum[i] : 0;
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct LayerMask
    {
        // 宿主设定的层名
        internal static readonly string[] names = new string[32];
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.objects.Where(go => go.live && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                  .SelectMany(go => go.components.OfType<CircleCollider2D>())
                  .Where(c => c.enabled && Vector2.Distance(point, c.transform.position)
                              <= radius + c.radius * Mathf.Max(Mathf.Abs(c.transform.lossyScale.x), Mathf.Abs(c.transform.lossyScale.y)))
                  .ToArray<Collider2D>();
    }
}
