/*
 * Opens ZXing's camera scanner and returns the decoded text, or null when the scan gives no
 * result, for example when the user cancels.
 */
using System.Threading.Tasks;
using DordaNor.libs.AppInterface;
using Xamarin.Forms;
using ZXing.Mobile;

[assembly: Dependency(typeof(DordaNor.Droid.QrScanningService))]
namespace DordaNor.Droid
{
    public class QrScanningService : IQrScanningService
    {
        public async Task<string> ScanAsync()
        {
            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();
            return result?.Text;
        }
    }
}
