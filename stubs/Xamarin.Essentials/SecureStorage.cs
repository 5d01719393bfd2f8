// Stand-in for Xamarin.Essentials.SecureStorage: the device's key store, a file of its own (securestorage.json) in the phone's data folder, apart from the app's preferences (settings.json), kept by the Plugin.Settings stand-in's file store.
using System.IO;
using System.Threading.Tasks;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using StandIn;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static ISettings Store => new FileSettings(Path.Combine(DeviceSettings.Data, "securestorage.json"));

        /// <summary>The value stored under key; null when there is none.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Store.GetValueOrDefault(key, (string)null));

        public static Task SetAsync(string key, string value)
        {
            Store.AddOrUpdateValue(key, value);
            return Task.CompletedTask;
        }
    }
}
