using System.IO;
using System.Threading.Tasks;

namespace DordaNor.libs.AppInterface
{
    public interface IPicturePicker
    {
        /// <summary>
        /// The picture chosen from the gallery, or null when cancelled.
        /// </summary>
        Task<Stream> GetImageStreamAsync();
    }
}
