// Stand-in for Android.Graphics' BitmapFactory and Bitmap of Mono.Android: pictures decoded with SkiaSharp, their pixels as Android's ARGB ints.
using System;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        /// <summary>Null when the bytes are not a picture, as on Android.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Bitmap.From(SKBitmap.Decode(bytes));
        }

        public static Bitmap DecodeFile(string pathName) => Bitmap.From(SKBitmap.Decode(pathName));
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly int[] argb;

        Bitmap(int width, int height, int[] argb)
        {
            Width = width;
            Height = height;
            this.argb = argb;
        }

        public int Width { get; }
        public int Height { get; }

        public enum CompressFormat { Jpeg }

        /// <summary>Writes the picture to stream, encoded with SkiaSharp.</summary>
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            using (var bitmap = new SKBitmap(Width, Height, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                Marshal.Copy(argb, 0, bitmap.GetPixels(), argb.Length);
                return bitmap.Encode(stream, SKEncodedImageFormat.Jpeg, quality);
            }
        }

        internal static Bitmap From(SKBitmap decoded)
        {
            if (decoded == null)
                return null;
            using (decoded)
            using (var copy = decoded.Copy(SKColorType.Bgra8888))
            {
                // B, G, R, A bytes are the int 0xAARRGGBB on a little-endian device.
                var argb = new int[copy.Width * copy.Height];
                Marshal.Copy(copy.GetPixels(), argb, 0, argb.Length);
                return new Bitmap(copy.Width, copy.Height, argb);
            }
        }

        /// <summary>Copies the pixels of the rectangle (x, y, width, height) into pixels, a row every stride ints from offset.</summary>
        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                Array.Copy(argb, (y + row) * Width + x, pixels, offset + row * stride, width);
        }
    }
}
