/*
 * Android side of the device service: it reports the language code of the default locale, ends the
 * app by finishing MainActivity, and opens an address in whichever app handles it.
 */
using System.Threading.Tasks;
using Android.Content;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;

[assembly: Dependency(typeof(DordaNor.Droid.DeviceAndroid))]
namespace DordaNor.Droid
{
    public class DeviceAndroid : IDevice
    {
        public string GetDeviceCulture()
        {
            return Java.Util.Locale.Default.Language;
        }

        public void CloseXamarinApp()
        {
            MainActivity.Instance.Finish();
        }

        public Task LaunchApp(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            // NewTask is set because the intent starts from the application context, not from an
            // activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
