/*
 * Lets the user pick a picture from a chooser listing every app that serves image content. It
 * returns a task that MainActivity completes with the picked picture's stream under PickImageId.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;

[assembly: Dependency(typeof(DordaNor.Droid.PicturePicker))]
namespace DordaNor.Droid
{
    public class PicturePicker : IPicturePicker
    {
        public Task<Stream> GetImageStreamAsync()
        {
            Intent intent = new Intent();
            // The wildcard accepts any image format the providers offer.
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);

            // MainActivity.OnActivityResult completes this source with the picked picture.
            MainActivity.Instance.PickImageTaskCompletionSource = new TaskCompletionSource<Stream>();
            MainActivity.Instance.StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), MainActivity.PickImageId);
            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }
    }
}
