// Stand-in for Plugin.CurrentActivity (not served here); Plugin.Permissions and ZXing.Net.Mobile have their own stand-ins beside this one.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
