// Stand-in for the Android parts of ZXing.Net.Mobile, Plugin.CurrentActivity and Plugin.Permissions (none is served here).
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        internal static Application Application { get; private set; }

        public static void Initialize(Application application) => Application = application;
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The last answer the device gave for each permission.</summary>
        internal Dictionary<string, Permission> Answers { get; } = new Dictionary<string, Permission>();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
                Answers[permissions[i]] = grantResults[i];
        }
    }
}
