// Stand-in for Unity's platform services (Application, PlayerPrefs, Debug, Screen, Input, audio, assets, scenes, Android bridge): files and console, no device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else one under the user's home; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                // The environment variable is this stub's own, while Unity's path depends only on
                // the platform and the company and product names.
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only logs the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit() => Host.Quit();
    }

    /// <summary>Kept in PlayerPrefs.json in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string _path;
        static Dictionary<string, object> _prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != _path)
                {
                    _path = path;
                    _prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new();
                }
                return _prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Writes the file on every set, where Unity writes to disk only on Save or when the
            // application quits.
            Save();
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is long or int ? Convert.ToInt32(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is double or float ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void Save()
        {
            var prefs = Prefs;
            File.WriteAllText(_path, JsonConvert.SerializeObject(prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Console.Out.Flush();
        }

        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a portrait 1080 by 1920 in this stub, while Unity reports the real screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>The touches that the host put in Host.Touches for this frame.</summary>
    public static class Input
    {
        public static int touchCount => Host.Touches.Count;
        public static Touch GetTouch(int index) => Host.Touches[index];
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>Makes no sound: it plays for the clip's length (or on, when looping) in game time.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time, volume = 1;
        bool _playing;
        float _end;

        public bool isPlaying => _playing && (loop || Time.time < _end);

        public void Play()
        {
            _playing = clip != null;
            _end = Time.time + (clip?.length ?? 0);
        }

        public void Stop() => _playing = false;
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>A folder whose files are the assets, named by their file name without extension.</summary>
    public class AssetBundle : Object
    {
        string _folder;

        public static AssetBundle LoadFromFile(string path) => Directory.Exists(path) ? new AssetBundle { _folder = path, name = Path.GetFileName(path) } : null;

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var file = Directory.EnumerateFiles(_folder).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
            // T is ignored, so any file found comes back as a TextAsset of its text, where Unity
            // loads an asset of the type asked for.
            return new AssetBundleRequest(file == null ? null : new TextAsset(name, File.ReadAllText(file)));
        }

        /// <summary>
        /// Does nothing in this stub, where Unity unloads the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    /// <summary>Done, with its asset, from the next frame.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object _asset;

        internal AssetBundleRequest(Object asset) : base(Host.frame + 1) => _asset = asset;

        public Object asset => isDone ? _asset : null;
    }

    /// <summary>There is no Java: calls do nothing and give the default, or a new stand-in where an AndroidJavaObject is asked for.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        static T Default<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default;

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Default<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Default<T>();
        public T GetStatic<T>(string fieldName) => Default<T>();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes are the ones the host registered; a load builds one on the next frame, adding it to the open ones.</summary>
    public static class SceneManager
    {
        /// <summary>
        /// The mode is not passed on, so Single also leaves the open scenes, where Unity's Single
        /// closes them.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadScene(sceneName);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Host.UnloadScene(sceneName);
    }
}
