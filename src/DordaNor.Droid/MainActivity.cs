/*
 * Launcher activity that starts the Forms app, stores the screen size in pixels and in dp in
 * AppSettings, initialises the barcode scanner and current-activity plugins, and hands gallery and
 * camera results back to awaiting code. Anyone launching one of those intents sets
 * PickImageTaskCompletionSource first and uses PickImageId or CameraCode as the request code;
 * OnActivityResult then completes that source with a stream or with null. The static Instance and
 * Context expose this activity to shared code.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZXing.Mobile;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using DordaNor.libs;
using Xamarin.Forms;
using Android.Graphics;
using Xamarin.Essentials;
using Google.Android.Material.Tabs;
using Android.Graphics.Drawables;
using DordaNor.Views;
using Google.Android.Material.BottomNavigation;

namespace DordaNor.Droid
{
    [Activity(Label = "Lumen Campus", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity Instance;

        /// <summary>
        /// Request codes that tell gallery results apart from camera results in OnActivityResult.
        /// </summary>
        public static readonly int PickImageId = 1000;
        public static readonly int CameraCode = 1;

        /// <summary>
        /// Can be completed only once, so each gallery or camera request needs a new source; a
        /// second SetResult on the same one throws.
        /// </summary>
        public TaskCompletionSource<Stream> PickImageTaskCompletionSource { set; get; }

        public MainActivity()
        {

            // Set in the constructor, so Context is available before OnCreate runs.
            Context = this;

        }

        ImageView _imageView;

        public static Context Context;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both layouts must be assigned before base.OnCreate so the Forms activity inflates
            // them.
            TabLayoutResource = Resource.Layout.TabLayout;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            MainActivity.Instance = this;

            DordaNor.libs.AppSettings.DEVICEWIDTHREALPIXEL = Resources.DisplayMetrics.WidthPixels;
            DordaNor.libs.AppSettings.DEVICEHEIGHTREALPIXEL = Resources.DisplayMetrics.HeightPixels;
            DordaNor.libs.AppSettings.DEVICEDENSITY = Resources.DisplayMetrics.Density;
            // Width in dp, truncated; 1080 px at density 2.75 is 392.7, which gives 392.
            DordaNor.libs.AppSettings.DEVICEWIDTH = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
            DordaNor.libs.AppSettings.DEVICEHEIGHT = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
            MobileBarcodeScanner.Initialize(Application);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // Loaded last, after Forms and the plugins are initialised.
            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);

            if (requestCode == PickImageId)
            {
                // A cancelled pick or missing data completes the task with null, so the awaiting
                // caller always gets a result.
                if ((resultCode == Result.Ok) && (intent != null))
                {
                    Android.Net.Uri uri = intent.Data;
                    Stream stream = ContentResolver.OpenInputStream(uri);
                    PickImageTaskCompletionSource.SetResult(stream);
                }
                else
                {
                    PickImageTaskCompletionSource.SetResult(null);
                }
            }

            if (requestCode == CameraCode)
            {
                if ((resultCode == Result.Ok) && (intent != null))
                {
                    Android.Net.Uri uri = intent.Data;
                    Stream stream;
                    // Without an address the camera hands the photo back as a bitmap in the extras.
                    if (uri == null)
                    {
                        stream = new MemoryStream();
                        ((Bitmap)intent.Extras.Get("data")).Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                        // Compress leaves the position at the end; rewinding lets the reader start
                        // at the first byte of the JPEG.
                        stream.Position = 0;
                    }
                    else
                    {
                        stream = ContentResolver.OpenInputStream(uri);
                    }
                    PickImageTaskCompletionSource.SetResult(stream);

                }
                else
                {
                    PickImageTaskCompletionSource.SetResult(null);
                }
            }

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwards the result to Plugin.Permissions so its pending permission requests can
            // complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }


    }
}
