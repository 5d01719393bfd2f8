/*
 * Stores app, tenant, user and device settings as key-value pairs in the cross-platform settings
 * plugin. Each static property reads its key with a default on every get and writes straight
 * through on every set. Most getters return the stored value or a fixed fallback, but DEVICETYPE,
 * DEVICENAME and LANGUAGE work a value out from the device on their first read and store it, so
 * later reads reuse it. USERNAME and USERPASSWORD go through Cryptography and are kept as Base64
 * ciphertext under a local pass phrase. ADD_DATA, GET_DATA and REMOVE_DATA keep arbitrary objects
 * as JSON text in the same store. IsProcessing, RefreshList and SelectedTrainingId are plain
 * static fields that live only in memory.
 */
using System;
using System.Globalization;
using DordaNor.libs.Helper;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;

namespace DordaNor.libs
{
    public class AppSettings
    {
        /// <summary>
        /// This is an expression-bodied property, so it is evaluated on every access and each
        /// property uses whatever CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings PluginAppSettings => Plugin.Settings.CrossSettings.Current;

        /// <summary>
        /// Scratch field used by several getters, one per thread, so a getter never returns a value
        /// that another thread has just read. It carries no meaning between calls.
        /// </summary>
        [ThreadStatic]
        private static string _tempValue;

        /// <summary>
        /// These are in-memory flags, unlike the properties below. They are never written to the
        /// settings store and start as false on every launch.
        /// </summary>
        public static bool IsProcessing = false;
        public static bool RefreshList = false;

        /// <summary>
        /// The getter returns "1" when nothing, or an empty string, has been stored. The fallback
        /// is not written back, so it keeps being returned until the setter stores a value.
        /// </summary>
        public static string APPVERSION
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("APPVERSION", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "1";
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("APPVERSION", value);
            }
        }

        /// <summary>
        /// A value of -1 is returned until a tenant ID is stored. Convert.ToInt64 makes the default
        /// a long, so the long overload of GetValueOrDefault is the one chosen.
        /// </summary>
        public static long TENANTID
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTID", Convert.ToInt64(-1));
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTID", value);
            }
        }

        /// <summary>
        /// The tenant text fields below all default to the empty string when nothing has been
        /// stored.
        /// </summary>
        public static string TENANTNAME
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTNAME", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTNAME", value);
            }
        }

        public static string TENANTABOUT
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTABOUT", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTABOUT", value);
            }
        }

        public static string TENANTCONTACT
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTCONTACT", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTCONTACT", value);
            }
        }

        public static string TENANTLOGO
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTLOGO", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTLOGO", value);
            }
        }

        public static string TENANTAPIBASEURL
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTAPIBASEURL", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTAPIBASEURL", value);
            }
        }

        /// <summary>
        /// Each tenant feature flag defaults to false, so a module counts as off until true is
        /// stored for it.
        /// </summary>
        public static bool TENANTHASLMS
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASLMS", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASLMS", value);
            }
        }

        public static bool TENANTHASMES
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASMES", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASMES", value);
            }
        }

        public static bool TENANTHASSURVEY
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASSURVEY", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASSURVEY", value);
            }
        }

        public static bool TENANTHASTASK
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASTASK", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASTASK", value);
            }
        }

        public static bool TENANTHASGIFT
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASGIFT", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASGIFT", value);
            }
        }


        public static bool TENANTHASVIRTUALCLASS
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASVIRTUALCLASS", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASVIRTUALCLASS", value);
            }
        }
        public static bool TENANTHASAPPLICATIONMODULE
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASAPPLICATIONMODULE", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASAPPLICATIONMODULE", value);
            }
        }

        public static bool TENANTHASREGISTERFORM
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TENANTHASREGISTERFORM", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TENANTHASREGISTERFORM", value);
            }
        }

        /// <summary>
        /// The value is stored under the key "IDEAUSERID", not "USERID", so any direct read of the
        /// store must use that key. The default -1 is what isLoggedIn treats as logged out.
        /// </summary>
        public static long USERID
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("IDEAUSERID", Convert.ToInt64(-1));
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("IDEAUSERID", value);
            }
        }

        /// <summary>
        /// Name of the query parameter that carries USERID on GET service calls.
        /// </summary>
        public const string USERID_Key = "input.UserId";

        public static string USERPROFILEIMAGEBASE64STRING
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("USERPROFILEIMAGEBASE64STRING", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERPROFILEIMAGEBASE64STRING", value);
            }
        }

        /// <summary>
        /// Null and empty both come back as "", so callers always get a non-null string. FULLNAME,
        /// USERPHONENUMBER and USEREMAILADDRESS follow the same pattern.
        /// </summary>
        public static string USERACCESSTOKEN
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("USERACCESSTOKEN", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERACCESSTOKEN", value);
            }
        }

        public static string FULLNAME
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("FULLNAME", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("FULLNAME", value);
            }
        }

        public static string USERPHONENUMBER
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("USERPHONENUMBER", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERPHONENUMBER", value);
            }
        }

        public static string USEREMAILADDRESS
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("USEREMAILADDRESS", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USEREMAILADDRESS", value);
            }
        }

        /// <summary>
        /// Both scores read as 0 until a value has been stored.
        /// </summary>
        public static float USERGAMIFICATIONSCORE
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("USERGAMIFICATIONSCORE", 0f);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERGAMIFICATIONSCORE", value);
            }
        }

        public static float USERPROFILEPOWERSCORE
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("USERPROFILEPOWERSCORE", 0f);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERPROFILEPOWERSCORE", value);
            }
        }

        /// <summary>
        /// The stored text is the output of Cryptography.Encrypt under AppConstants.PassPhraseLocal
        /// and is decrypted on each read. It changes on every write, even for the same name,
        /// because Encrypt draws a new salt and IV each time.
        /// </summary>
        public static string USERNAME
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("USERNAME", string.Empty);
                // An empty stored value skips Decrypt, so a name that was never set reads as ""
                // without any Base64 decoding.
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                return Cryptography.Decrypt(_tempValue, AppConstants.PassPhraseLocal);
            }
            set
            {
                // Even "" gets encrypted: 16 salt bytes, 16 IV bytes and one padded 16-byte block
                // make 48 bytes, a 64-character string that reads back as "". A null value reaches
                // Encoding.UTF8.GetBytes inside Encrypt and throws there.
                PluginAppSettings.AddOrUpdateValue("USERNAME", Cryptography.Encrypt(value, AppConstants.PassPhraseLocal));
            }
        }

        /// <summary>
        /// This uses the same scheme as USERNAME: encrypted on write, decrypted on read, and ""
        /// when nothing is stored.
        /// </summary>
        public static string USERPASSWORD
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("USERPASSWORD", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    return "";
                }
                // Decrypt needs the same pass phrase the setter used, so both sides must keep
                // using AppConstants.PassPhraseLocal.
                return Cryptography.Decrypt(_tempValue, AppConstants.PassPhraseLocal);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("USERPASSWORD", Cryptography.Encrypt(value, AppConstants.PassPhraseLocal));
            }
        }

        /// <summary>
        /// This property is read-only. The platform name is detected on the first read and cached
        /// in the store, so later reads never query the device again.
        /// </summary>
        public static string DEVICETYPE
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("DEVICETYPE", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    // The value starts as "unknown", which is kept for any Platform value not
                    // listed below and is cached just like the others.
                    string _type = "unknown";
                    switch (CrossDeviceInfo.Current.Platform)
                    {
                        case Plugin.DeviceInfo.Abstractions.Platform.Android:
                            _type = "android";
                            break;
                        case Plugin.DeviceInfo.Abstractions.Platform.iOS:
                            _type = "ios";
                            break;
                        // All three Windows variants map to "winrt" and watchOS maps to "ios", so
                        // the stored value is always one of android, ios, winrt or unknown.
                        case Plugin.DeviceInfo.Abstractions.Platform.WindowsPhone:
                            _type = "winrt";
                            break;
                        case Plugin.DeviceInfo.Abstractions.Platform.Windows:
                            _type = "winrt";
                            break;
                        case Plugin.DeviceInfo.Abstractions.Platform.WindowsTablet:
                            _type = "winrt";
                            break;
                        case Plugin.DeviceInfo.Abstractions.Platform.watchOS:
                            _type = "ios";
                            break;
                    }

                    // Writing the result here is what makes the next read take the early return at
                    // the end.
                    PluginAppSettings.AddOrUpdateValue("DEVICETYPE", _type);
                    return _type;
                }
                return _tempValue;
            }
        }

        public static string DEVICENAME
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("DEVICENAME", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    // The model is cached the same way as DEVICETYPE. If Model is empty, an empty
                    // string is stored, so the next read queries the device again.
                    string _devicename = CrossDeviceInfo.Current.Model;

                    PluginAppSettings.AddOrUpdateValue("DEVICENAME", _devicename);
                    return _devicename;
                }
                return _tempValue;
            }
        }

        public static string LANGUAGE
        {
            get
            {
                _tempValue = PluginAppSettings.GetValueOrDefault("LANGUAGE", string.Empty);
                if (string.IsNullOrEmpty(_tempValue))
                {
                    // The language comes from the UI culture on the first read. For example,
                    // "tr-TR" lowercases to "tr-tr" and becomes "tr", while "en-US", "de-DE" or
                    // any other name, including Turkish regions such as "tr-cy", becomes "en".
                    string _lang = CultureInfo.CurrentUICulture.Name.ToLower();
                    if (_lang == "tr" || _lang == "tr-tr")
                        _lang = "tr";
                    else
                        _lang = "en";

                    // Once stored, the language no longer follows changes to the device culture.
                    // Setting "" through the setter makes the next read work it out again.
                    PluginAppSettings.AddOrUpdateValue("LANGUAGE", _lang);
                    return _lang;
                }
                return _tempValue;
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("LANGUAGE", value);
            }
        }

        /// <summary>
        /// A user counts as logged in only when the stored USERID is above zero; the default -1 and
        /// an ID of 0 both count as logged out.
        /// </summary>
        public static bool isLoggedIn()
        {
            if (USERID > 0)
                return true;
            else
                return false;
        }

        public static string DEVICETOKEN
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICETOKEN", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICETOKEN", value);
            }
        }

        public static bool ISDEVICEREGISTERED
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("ISDEVICEREGISTERED", false);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("ISDEVICEREGISTERED", value);
            }
        }

        /// <summary>
        /// The screen sizes read -1 until a value has been stored, so a negative result means
        /// nothing was recorded yet.
        /// </summary>
        public static int DEVICEWIDTHREALPIXEL
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICEWIDTHREALPIXEL", -1);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICEWIDTHREALPIXEL", value);
            }
        }

        public static int DEVICEHEIGHTREALPIXEL
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICEHEIGHTREALPIXEL", -1);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICEHEIGHTREALPIXEL", value);
            }
        }

        public static int DEVICEWIDTH
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICEWIDTH", -1);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICEWIDTH", value);
            }
        }

        public static int DEVICEHEIGHT
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICEHEIGHT", -1);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICEHEIGHT", value);
            }
        }

        /// <summary>
        /// Density defaults to 1, so scaling by it leaves sizes unchanged before a real density is
        /// stored.
        /// </summary>
        public static float DEVICEDENSITY
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("DEVICEDENSITY", 1f);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("DEVICEDENSITY", value);
            }
        }

        /// <summary>
        /// This is a single persisted string slot, and each write replaces whatever it held before.
        /// </summary>
        public static string TEMPDATA
        {
            get
            {
                return PluginAppSettings.GetValueOrDefault("TEMPDATA", string.Empty);
            }
            set
            {
                PluginAppSettings.AddOrUpdateValue("TEMPDATA", value);
            }
        }

        /// <summary>
        /// Like IsProcessing, this lives only in memory: it is 0 at each launch and is never saved.
        /// </summary>
        public static long SelectedTrainingId;

        /// <summary>
        /// Serializes any object to JSON with Json.NET and stores the text under the given key.
        /// These keys share the store with the properties above, so passing one of their key names
        /// overwrites that setting.
        /// </summary>
        public static void ADD_DATA(string _KEY, object _obj)
        {
            PluginAppSettings.AddOrUpdateValue(_KEY, JsonConvert.SerializeObject(_obj));
        }

        public static T GET_DATA<T>(string _KEY) where T : new()
        {
            // A key that was never written, or that REMOVE_DATA cleared, gives the empty string
            // here.
            string tempStr = PluginAppSettings.GetValueOrDefault(_KEY, string.Empty);

            try
            {
                return JsonConvert.DeserializeObject<T>(tempStr);
            }
            catch (Exception ex)
            {
                Logger.AddLog(ex);
                // When the stored text cannot be deserialized as T, the exception goes to
                // Logger.AddLog and a fresh new T(), allowed by the new() constraint, is returned.
                // Callers get an empty object instead of an exception.
                return new T();
            }
        }

        /// <summary>
        /// This clears a value by storing an empty string rather than deleting the key, so GET_DATA
        /// then reads empty input for it.
        /// </summary>
        public static void REMOVE_DATA(string _KEY)
        {
            PluginAppSettings.AddOrUpdateValue(_KEY, string.Empty);
        }
    }
}
