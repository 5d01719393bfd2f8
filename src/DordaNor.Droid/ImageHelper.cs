using System;
using Android.Graphics;
using dordaNor.Helpers;
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

[assembly: Dependency(typeof(DordaNor.Droid.ImageHelper))]
namespace DordaNor.Droid
{
    /// <summary>
    /// The document-capture app's pictures for ZXing: decoded by Android, their pixels read as
    /// luminance.
    /// </summary>
    public class ImageHelper : IImageHelper
    {
        public BinaryBitmap GetBinaryBitmap(byte[] image)
        {
            return ToBinaryBitmap(BitmapFactory.DecodeByteArray(image, 0, image.Length));
        }

        public BinaryBitmap GetBinaryBitmap(string imageName)
        {
            return ToBinaryBitmap(BitmapFactory.DecodeFile(imageName));
        }

        static BinaryBitmap ToBinaryBitmap(Bitmap bitmap)
        {
            using (bitmap)
            {
                int[] pixels = new int[bitmap.Width * bitmap.Height];
                bitmap.GetPixels(pixels, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);

                // Each ARGB int lies in memory as the bytes B, G, R, A.
                byte[] bytes = new byte[pixels.Length * 4];
                Buffer.BlockCopy(pixels, 0, bytes, 0, bytes.Length);

                var source = new RGBLuminanceSource(bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                return new BinaryBitmap(new HybridBinarizer(source));
            }
        }
    }
}
