// Stand-in for the Unity engine (not Unity's code): resources, player prefs kept in a file, scenes,
// the application and the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A file under Resources/ beside the program, by its path without extension: a PNG as a
        /// Texture2D, anything else as a TextAsset; null when there is none.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var bytes = File.ReadAllBytes(file);
            // Only a PNG's size is read from its header; no pixels are loaded, unlike a Unity
            // texture.
            Object asset = Path.GetExtension(file).ToLowerInvariant() == ".png"
                ? new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20))
                : new TextAsset(bytes);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        private static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> Read() => File.Exists(Engine.PrefsPath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath))
            : new Dictionary<string, string>();

        private static void Write(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath)));
            File.WriteAllText(Engine.PrefsPath, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetString(string key, string value) => Write(key, value);

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Write(key, value.ToString());
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static bool isPlaying { get; } = true;

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void Quit() => Engine.QuitRequested = true;

        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.Scenes?.Invoke(levelName) != null;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };

        /// <summary>Takes effect at the end of the frame; only Single loading is offered.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.pendingScene = sceneName;
    }
}
