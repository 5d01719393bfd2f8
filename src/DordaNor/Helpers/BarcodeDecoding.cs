/*
 * Reads an image file into memory, turns its bytes into a ZXing binary bitmap through a platform
 * image helper, and decodes any barcode in it with a MultiFormatReader, returning the decoded text
 * or an empty string when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace dordaNor.Helpers
{
    public class BarcodeDecoding
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService in the constructor; GetImage depends
        /// on it to build the bitmap.
        /// </summary>
        private IImageHelper _imageHelper;

         public BarcodeDecoding()
        {
            _imageHelper = Xamarin.Forms.DependencyService.Get<IImageHelper>();
        }
        /// <summary>
        /// Builds a fresh instance on each call, so the image helper is resolved again every time.
        /// </summary>
        public static string BgCode(string filename)
        {
            return new BarcodeDecoding().Decode(filename);
        }
        /// <summary>
        /// Returns an empty string, not null, when the reader finds no barcode.
        /// </summary>
        public string Decode(string file) { 
            var reader = GetReader(); var bitmap = GetImage(file); 
            var result = reader.decode(bitmap); 
            if (result != null) { 
             return result.Text; }
            else 
            return ""; }

        private MultiFormatReader GetReader(BarcodeFormat? format = null, KeyValuePair<DecodeHintType, object>[] aditionalHints = null)
        {

           MultiFormatReader reader = new MultiFormatReader();


            var decodingOptions = new Dictionary<DecodeHintType, object>();

            // With no format given, no POSSIBLE_FORMATS hint is set and the reader uses its
            // default set of formats.
            if (format.HasValue)
            {
                decodingOptions.Add(DecodeHintType.POSSIBLE_FORMATS, new List<BarcodeFormat> { format.Value });
            }

            if (aditionalHints != null)
                foreach (var hint in aditionalHints)
                {
                    // Dictionary.Add throws on a duplicate key, for example an extra
                    // POSSIBLE_FORMATS hint passed together with a format.
                    decodingOptions.Add(hint.Key, hint.Value);
                }

            reader.Hints = decodingOptions;

            return reader;
        }


        BinaryBitmap GetImage(string fileName)
        {
            using FileStream fs = File.OpenRead(fileName);
            MemoryStream ms = new MemoryStream();
            fs.CopyTo(ms);
            byte[] data = ms.ToArray();
            return _imageHelper.GetBinaryBitmap(data);

        }

    }
}
