using System.IO;
using System.Threading.Tasks;

namespace DordaNor.libs.AppInterface
{
    public interface ICameraPicturePicker
    {
        /// <summary>
        /// The picture taken with the camera, or null when cancelled.
        /// </summary>
        Task<Stream> GetCameraStreamAsync();
    }
}
