/*
 * Shows a message as an Android toast, long or short, using the application context instead of an
 * activity.
 */
using Android.App;
using Android.Widget;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;

[assembly: Dependency(typeof(DordaNor.Droid.MessageAndroid))]
namespace DordaNor.Droid
{
    public class MessageAndroid : IMessage
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }
    }
}
