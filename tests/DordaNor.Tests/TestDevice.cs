using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SkiaSharp;
using ZXing;
using ZXing.Common;

namespace DordaNor.Tests
{
    /// <summary>What the tests give the stand-in phone: an empty data folder, an address where nothing listens, the camera's picture.</summary>
    static class TestDevice
    {
        /// <summary>Points DORDANOR_DATA at a new empty folder, and DORDANOR_PICTURE at camera.jpg in it (no picture yet); returns the folder.</summary>
        public static string NewData()
        {
            var data = Path.Combine(Path.GetTempPath(), "dordanor-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);
            Environment.SetEnvironmentVariable("DORDANOR_PICTURE", Path.Combine(data, "camera.jpg"));
            return data;
        }

        /// <summary>A local address on a free port: nothing answers there.</summary>
        public static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// The camera's and the gallery's next picture (DORDANOR_PICTURE): a JPEG page with grey lines, and a QR code holding
        /// barcode when given, padded with zeros to size bytes when given; returns the file's bytes.
        /// </summary>
        public static byte[] Camera(int width, int height, string barcode = null, int size = 0)
        {
            using (var page = new SKBitmap(width, height))
            {
                using (var canvas = new SKCanvas(page))
                using (var ink = new SKPaint { Color = SKColors.Gray })
                {
                    canvas.Clear(SKColors.White);
                    for (int y = height / 2; y < height - 40; y += 40)
                        canvas.DrawRect(40, y, width - 80, 12, ink);
                    if (barcode != null)
                    {
                        var code = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 240, Height = 240 } }.Write(barcode);
                        using (var image = SKImage.FromPixelCopy(new SKImageInfo(code.Width, code.Height, SKColorType.Bgra8888), code.Pixels))
                            canvas.DrawImage(image, 40, 40);
                    }
                }
                var jpeg = page.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray();
                var bytes = jpeg.Concat(new byte[Math.Max(0, size - jpeg.Length)]).ToArray();
                var path = Environment.GetEnvironmentVariable("DORDANOR_PICTURE");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
                return bytes;
            }
        }
    }
}
