// Stand-in for the Unity engine (UnityEngine): transforms, saved preferences, JSON, resources, the
// application, the log, the markers, sprites, sound and the 2D bodies. No rendering and no physics:
// a host moves a thrown body where it lies, sends its collision and puts it to sleep.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);

        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        // The scripts move in world space only.
        public void Translate(float x, float y, float z, Space relativeTo) => position += new Vector3(x, y, z);
    }

    // Every object here carries one, so a UI graphic's rectTransform is its object's transform.
    public class RectTransform : Transform
    {
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue) => _values.TryGetValue(key, out var value) && value is T found ? found : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
    }

    public static class JsonUtility
    {
        private static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), _options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }

    public static class Resources
    {
        // An asset named after the file, when Resources/<path>.png stands beside the build.
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName(path) } : null;
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // No browser or store app here: the address goes to the log.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    // AddComponent adds the required component first, as Unity does.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    public enum Space { World, Self }

    public enum KeyCode { Escape }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer }

    public class AsyncOperation
    {
        internal string scene;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private float _playingUntil = -1;

        public float spatialBlend { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        public bool isPlaying => Time.time < _playingUntil;

        // No clip is set on a source here, so Play sounds for no time.
        public void Play() => PlayOneShot(null);

        public void PlayOneShot(AudioClip clip) => _playingUntil = Math.Max(_playingUntil, Time.time + (clip?.length ?? 0));

        public void Stop() => _playingUntil = -1;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime;

        public bool IsSleeping() => velocity.x == 0 && velocity.y == 0 && angularVelocity == 0;

        public void Sleep()
        {
            velocity = new Vector2(0, 0);
            angularVelocity = 0;
        }
    }

    public class Collision2D
    {
    }
}
