// Stand-in for the phone's own settings (DORDANOR_DATA, DORDANOR_PICTURE, DORDANOR_OFFLINE), read from the environment; one file, compiled also into the stand-ins of Plugin.Settings, Plugin.Media, Plugin.Connectivity and ZXing.Net.Mobile.
using System;
using System.IO;

namespace StandIn
{
    static class DeviceSettings
    {
        /// <summary>The app's data folder: DORDANOR_DATA as it is now, default ~/.dordanor.</summary>
        public static string Data
        {
            get
            {
                var data = Environment.GetEnvironmentVariable("DORDANOR_DATA");
                return string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dordanor") : data;
            }
        }

        /// <summary>The picture the camera sees and the gallery holds (DORDANOR_PICTURE); null when there is none.</summary>
        public static string Picture
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("DORDANOR_PICTURE");
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
        }

        /// <summary>The phone has no network (DORDANOR_OFFLINE is 1, as it is now).</summary>
        public static bool Offline => Environment.GetEnvironmentVariable("DORDANOR_OFFLINE") == "1";
    }
}
