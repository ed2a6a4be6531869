// Stand-in for the Unity engine's runtime services that the scripts call: Debug, Random, Mathf,
// Vector2Int, PlayerPrefs (a file under Application.persistentDataPath), Resources (the Resources
// folder that the build copies beside the program), Sprite, TextAsset and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
        public static void LogException(Exception exception) => Console.WriteLine("EXCEPTION " + exception);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is excluded, as Unity's int Range.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The setting GAME_DATA_DIR, else the folder "data" under the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Directory.CreateDirectory(string.IsNullOrEmpty(path) ? "data" : path).FullName;
            }
        }

        /// <summary>
        /// A settable field fixed at local-network reach, whereas Unity's is a read-only property
        /// reporting the device's connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var value) ? value : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            // Writes the file on every set, whereas Unity keeps changes in memory until Save or
            // quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        private static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        private static T Make<T>(string file) where T : Object
        {
            // Every type but TextAsset becomes an empty Sprite, so loading any other asset type
            // yields null here, unlike Unity.
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new Sprite();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset as T;
        }

        /// <summary>Every asset of the folder, in name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Path.Combine(Folder, path)).OrderBy(f => f, StringComparer.Ordinal).Select(Make<T>).ToArray();

        public static T Load<T>(string path) where T : Object =>
            LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(a => a.name == Path.GetFileName(path));
    }
}
