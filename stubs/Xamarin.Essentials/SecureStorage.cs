// Stand-in for Xamarin.Essentials.SecureStorage: the device's key store, kept as JSON in securestorage.json in the phone's data folder, apart from the app's preferences (settings.json).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using StandIn;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string StorePath => Path.Combine(DeviceSettings.Data, "securestorage.json");

        static Dictionary<string, string> Read()
        {
            return File.Exists(StorePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(StorePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        /// <summary>The value stored under key; null when there is none.</summary>
        public static Task<string> GetAsync(string key)
        {
            lock (typeof(SecureStorage))
                return Task.FromResult(Read().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (typeof(SecureStorage))
            {
                var values = Read();
                values[key] = value;
                Directory.CreateDirectory(DeviceSettings.Data);
                File.WriteAllText(StorePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
            return Task.CompletedTask;
        }
    }
}
