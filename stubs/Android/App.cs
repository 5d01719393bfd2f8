// Stand-in for Android.App, Android.Content, Android.OS, Android.Net, Android.Runtime, Android.Util and Android.Provider of Mono.Android.
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using StandIn;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        internal static readonly Application Instance = new Application();

        /// <summary>The application's context.</summary>
        public static Context Context => Instance;
    }

    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public Application Application => Application.Instance;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>Back on the first activity ends it.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// In this stub, Finish only sets IsFinishing. On Android the activity would then be paused
        /// and destroyed.
        /// </summary>
        public void Finish() => IsFinishing = true;

        /// <summary>
        /// The camera and the gallery answer with the device's picture (DORDANOR_PICTURE); without one the user has cancelled.
        /// The gallery gives its address; the camera, asked for no output file, gives the photo as a bitmap in the extras' "data".
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            var picture = DeviceSettings.Picture;
            var answer = picture == null ? null : intent.Action == Android.Provider.MediaStore.ActionImageCapture
                ? new Intent { Extras = new Bundle { ["data"] = Android.Graphics.BitmapFactory.DecodeFile(picture) } }
                : new Intent { Data = Android.Net.Uri.Parse(new System.Uri(Path.GetFullPath(picture)).AbsoluteUri) };
            Phone.Post(() => OnActivityResult(requestCode, answer == null ? Result.Canceled : Result.Ok, answer));
        }

        /// <summary>The device grants every permission asked for.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Phone.Post(() => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, p => Permission.Granted)));
        }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
        internal void PerformResume() => OnResume();
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public abstract class Context : Java.Lang.Object
    {
        public Resources Resources => Resources.Device;
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>The address of the intent (an ACTION_VIEW) opens in the device app that handles it (browser, phone, mail).</summary>
        public virtual void StartActivity(Intent intent) => Phone.Open(intent.Data.ToString());
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";

        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// This stub keeps the uri but drops the action, unlike Android's Intent, which stores
        /// both.
        /// </summary>
        public Intent(string action, Android.Net.Uri uri) { Data = uri; }

        /// <summary>The device reads an intent's address (a view opens it) and its action (the camera's); the camera and the gallery answer with the device's picture.</summary>
        public string Action { get; }
        public Android.Net.Uri Data { get; set; }
        public Bundle Extras { get; internal set; }
        /// <summary>
        /// AddFlags and SetType return the intent unchanged in this stub, whereas Android records
        /// the flags and the MIME type.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent SetType(string type) => this;
        /// <summary>
        /// SetAction leaves Action as it was in this stub, unlike Android, which replaces it.
        /// </summary>
        public Intent SetAction(string action) => this;
        /// <summary>
        /// CreateChooser returns the target itself in this stub, whereas Android wraps it in a new
        /// ACTION_CHOOSER intent.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => target;
    }

    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleTop = 1 }
    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum Permission { Granted = 0 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>The stand-in phone's screen: 1080 x 2340 pixels at density 2.625.</summary>
        internal static readonly Resources Device = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 2340, Density = 2.625f };
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly System.Collections.Generic.Dictionary<string, Java.Lang.Object> values = new System.Collections.Generic.Dictionary<string, Java.Lang.Object>();

        internal Java.Lang.Object this[string key] { set => values[key] = value; }

        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var value) ? value : null;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }

        public static Uri Parse(string text) => new Uri(text);
        public string Path => new System.Uri(text).LocalPath;
        public override string ToString() => text;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
    }
}
