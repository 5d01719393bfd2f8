// Stand-in for Xam.Plugins.Settings: the app's key/value store, kept as a JSON file in the device's data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using StandIn;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string, bool, int, long and float values are offered here, whereas the library's
    /// ISettings also has Remove, Clear, Contains and overloads for more value types.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        float GetValueOrDefault(string key, float defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, float value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>The store of the data folder that DORDANOR_DATA names now (default: ~/.dordanor).</summary>
        public static ISettings Current
        {
            get
            {
                var path = Path.Combine(DeviceSettings.Data, "settings.json");
                lock (typeof(CrossSettings))
                {
                    if (current == null || current.Path != path)
                        current = new FileSettings(path);
                    return current;
                }
            }
        }

        static FileSettings current;
    }

    /// <summary>
    /// Each value is held as its JSON text, and every write rewrites the whole settings.json,
    /// whereas the library keeps values in the platform's preferences store (SharedPreferences on
    /// Android).
    /// </summary>
    class FileSettings : ISettings
    {
        public readonly string Path;
        readonly Dictionary<string, string> values;

        public FileSettings(string path)
        {
            Path = path;
            values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        T Get<T>(string key, T defaultValue)
        {
            lock (values)
                return values.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;
        }

        bool Set<T>(string key, T value)
        {
            lock (values)
            {
                values[key] = JsonConvert.SerializeObject(value);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
                File.WriteAllText(Path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
            return true;
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);
        public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue);
        public float GetValueOrDefault(string key, float defaultValue) => Get(key, defaultValue);
        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value);
        public bool AddOrUpdateValue(string key, int value) => Set(key, value);
        public bool AddOrUpdateValue(string key, long value) => Set(key, value);
        public bool AddOrUpdateValue(string key, float value) => Set(key, value);
    }
}
