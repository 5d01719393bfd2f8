// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanner: the camera sees the device's picture (DORDANOR_PICTURE), which ZXing.Net decodes.
using System.Threading.Tasks;
using SkiaSharp;
using StandIn;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>The stand-in's scanner opens no activity, so it needs nothing from the application.</summary>
        public static void Initialize(object application) { }

        /// <summary>The barcode in the picture; no picture or no barcode: null, as when the user leaves the scanner.</summary>
        public Task<Result> Scan()
        {
            return Task.Run(() =>
            {
                var path = DeviceSettings.Picture;
                if (path == null)
                    return null;
                using (var decoded = SKBitmap.Decode(path))
                {
                    if (decoded == null)
                        return null;
                    using (var picture = decoded.Copy(SKColorType.Bgra8888))
                    {
                        var luminance = new RGBLuminanceSource(picture.Bytes, picture.Width, picture.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                        // A user aims the camera until it reads; one picture gets the reader's harder search instead.
                        var reader = new BarcodeReaderGeneric { Options = { TryHarder = true } };
                        return reader.Decode(luminance);
                    }
                }
            });
        }
    }
}
