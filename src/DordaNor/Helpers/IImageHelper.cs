/*
 * Builds a ZXing BinaryBitmap, the decoder input, from image bytes or an image name.
 */
using ZXing;
using ZXing.Common;

namespace dordaNor.Helpers
{
    public interface IImageHelper
    {
        BinaryBitmap GetBinaryBitmap(byte[] image);
        BinaryBitmap GetBinaryBitmap(string imageName);
    }
}
