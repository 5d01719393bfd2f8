/*
 * Hosts the document-capture Forms app. It sets the tab and toolbar layouts, then initialises
 * Forms, the ZXing scanner and the current-activity plugin before it loads the app. It passes
 * permission replies to the permissions plugin.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using ZXing.Mobile;

namespace DordaNor.Droid
{
    /// <summary>
    /// Starts the document-capture app (dordaNor.DordaNorApp) as MainActivity starts the learning
    /// app.
    /// </summary>
    [Activity(Label = "dordaNor", Icon = "@mipmap/icon", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class DocCaptureActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The layouts must be set before base.OnCreate, which reads them when it builds the
            // activity.
            TabLayoutResource = Resource.Layout.TabLayout;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // ZXing's MobileBarcodeScanner needs this before any scan, such as the one
            // QrScanningService starts.
            MobileBarcodeScanner.Initialize(Application);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // The app loads last, once every library it may use at start is ready.
            LoadApplication(new dordaNor.DordaNorApp());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // The plugin first resolves the permission request it is waiting on, and the base call
            // then passes the reply on to Forms.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
