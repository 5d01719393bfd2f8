/*
 * Typed static accessors over persisted key-value preferences taken from CrossSettings.Current.
 * Each property reads its own constant key and falls back to a fixed default when the key has
 * never been written, and it writes with AddOrUpdateValue. UserP is the exception: it goes through
 * Xamarin.Essentials SecureStorage and blocks the caller on each read and write. No value is
 * cached, so every get reads the store again.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace dordaNor
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The store is looked up on every access rather than being kept in a field.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        #region Setting Constants

        private const string SettingsKey = "settings_key";
        /// <summary>
        /// This is the shared fallback for several string settings, so a missing key reads as an
        /// empty string, not null.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #endregion

        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }



        const string PortalUrlKey = "PortalUrl";
        public static string PortalUrl
        {
            get
            {
                return AppSettings.GetValueOrDefault(PortalUrlKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PortalUrlKey, value);
            }
        }
        const string UserNKey = "UserN";
        public static string UserN
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserNKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserNKey, value);
            }
        }
    
      
        const string UserPKey = "UserP";
        public static string UserP
        {
            // The .Result call blocks the calling thread until the asynchronous read finishes. A
            // key that was never stored returns null, which the ?? turns into the empty default.
            get
            {
                // The password is kept in the device's secure storage, apart from the preferences.
                return SecureStorage.GetAsync(UserPKey).Result ?? SettingsDefault;
            }
            set
            {
                // The .Wait() call blocks until the write completes, so the value is stored by the
                // time the setter returns.
                SecureStorage.SetAsync(UserPKey, value).Wait();
            }
        }


        const string RememberMeKey = "RememberMe";
        public static bool RememberMe
        {
            get
            {
                // Reads false until a value has been saved.
                return AppSettings.GetValueOrDefault(RememberMeKey, false);
            }
            set
            {
                AppSettings.AddOrUpdateValue(RememberMeKey, value);
            }
        }

        const string UserIdKey = "UserId";
        public static int UserID
        {
            get
            {
                // Reads 0 when no user id has been stored.
                return AppSettings.GetValueOrDefault(UserIdKey, 0);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserIdKey, value);
            }
        }

        const string CultureInfoKey = "CultureInfo";
        public static string CultureInfo
        {
            get
            {
                // When no culture has been saved, the culture name falls back to "en-US".
                return AppSettings.GetValueOrDefault(CultureInfoKey, "en-US");
            }
            set
            {
                AppSettings.AddOrUpdateValue(CultureInfoKey, value);
            }
        }

        const string JsonFieldsVersionKey = "JsonFieldsVersion";
        public static string JsonFieldsVersion
        {
            get
            {
                // The version is stored as text, and "0" is returned before any version has been
                // saved.
                return AppSettings.GetValueOrDefault(JsonFieldsVersionKey, "0");
            }
            set
            {
                AppSettings.AddOrUpdateValue(JsonFieldsVersionKey, value);
            }
        }
        const string FieldsConfigurationKey = "FieldsConfiguration";
        public static string FieldsConfiguration
        {
            get
            {
                // This empty-string literal matches SettingsDefault, so an unsaved configuration
                // reads as "".
                return AppSettings.GetValueOrDefault(FieldsConfigurationKey, "");
            }
            set
            {
                AppSettings.AddOrUpdateValue(FieldsConfigurationKey, value);
            }
        }
        const string MinApkVersionKey = "MinApkVersion";
        const string LangIdKey="LangId";
        public static int LangId
        {
            get
            {
                // The language id falls back to 1 when none has been stored.
                return AppSettings.GetValueOrDefault(LangIdKey, 1);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LangIdKey, value);
            }
        }
    }
}
