// Stand-in for Telerik's RadImageEditor: holds the picture of its Source file, rotates it with SkiaSharp and saves it; the screen shows the picture's file.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace Telerik.XamarinForms.ImageEditor
{
    public enum ImageFormat { Jpeg }

    public class RadImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(RadImageEditor), null,
            propertyChanged: (editor, oldValue, newValue) => ((RadImageEditor)editor).Load((ImageSource)newValue));

        SKBitmap picture;

        public RadImageEditor()
        {
            Content = new Image();
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>Writes the picture as it is now, rotated; no picture writes nothing. The quality is a percentage.</summary>
        public Task SaveAsync(Stream outputStream, ImageFormat format, double imageQuality)
        {
            if (picture != null)
            {
                using (var image = SKImage.FromBitmap(picture))
                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, (int)Math.Max(0, Math.Min(100, imageQuality))))
                    data.SaveTo(outputStream);
                outputStream.Flush();
            }
            return Task.CompletedTask;
        }

        /// <summary>Turns the picture a quarter, clockwise or not: its width and height swap.</summary>
        internal void Rotate(bool clockwise)
        {
            if (picture == null)
                return;
            var rotated = new SKBitmap(picture.Height, picture.Width);
            using (var canvas = new SKCanvas(rotated))
            {
                canvas.Translate(clockwise ? rotated.Width : 0, clockwise ? 0 : rotated.Height);
                canvas.RotateDegrees(clockwise ? 90 : -90);
                canvas.DrawBitmap(picture, 0, 0);
            }
            picture.Dispose();
            picture = rotated;
        }

        void Load(ImageSource source)
        {
            ((Image)Content).Source = source;
            picture?.Dispose();
            picture = source is FileImageSource file && File.Exists(file.File) ? SKBitmap.Decode(file.File) : null;
        }
    }
}
