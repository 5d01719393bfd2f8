using System.Threading.Tasks;

namespace DordaNor.libs.AppInterface
{
    public interface IQrScanningService
    {
        /// <summary>
        /// The text of the scanned code, or null when cancelled.
        /// </summary>
        Task<string> ScanAsync();
    }
}
