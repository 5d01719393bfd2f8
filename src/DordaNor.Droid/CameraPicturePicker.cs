/*
 * Opens the device camera through an image-capture intent and returns a task that MainActivity
 * completes with the photo stream when the camera activity returns under CameraCode.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;

[assembly: Dependency(typeof(DordaNor.Droid.CameraPicturePicker))]
namespace DordaNor.Droid
{
    public class CameraPicturePicker : ICameraPicturePicker
    {
        public Task<Stream> GetCameraStreamAsync()
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);

            // MainActivity.OnActivityResult completes this source with the photo.
            MainActivity.Instance.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();
            MainActivity.Instance.StartActivityForResult(intent, MainActivity.CameraCode);
            // The task is returned before the camera opens, and the caller waits on it until the
            // activity result arrives.
            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }
    }
}
