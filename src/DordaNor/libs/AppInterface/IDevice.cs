using System.Threading.Tasks;

namespace DordaNor.libs.AppInterface
{
    public interface IDevice
    {
        /// <summary>
        /// The device's language as a two-letter code, e.g. "tr".
        /// </summary>
        string GetDeviceCulture();

        void CloseXamarinApp();

        /// <summary>
        /// Opens a tel:, sms: or mailto: link in the device app that handles it.
        /// </summary>
        Task LaunchApp(string url);
    }
}
