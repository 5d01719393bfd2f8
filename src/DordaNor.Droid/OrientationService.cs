/*
 * Sets MainActivity's requested orientation to lock the screen to landscape or portrait; the
 * setting stays until it is changed again.
 */
using Android.Content.PM;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;

[assembly: Dependency(typeof(DordaNor.Droid.OrientationService))]
namespace DordaNor.Droid
{
    public class OrientationService : IOrientationService
    {
        public void Landscape()
        {
            MainActivity.Instance.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void Portrait()
        {
            MainActivity.Instance.RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
