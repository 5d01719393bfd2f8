// Stand-in for RadPdfProcessing's document model (Telerik.Windows.Documents.Fixed.Model...): pages, the editor that draws on them, blocks, images and colours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace Telerik.Windows.Documents.Fixed.Model
{
    public class RadFixedDocument
    {
        public PageCollection Pages { get; } = new PageCollection();
    }

    public class PageCollection : IEnumerable<RadFixedPage>
    {
        readonly List<RadFixedPage> pages = new List<RadFixedPage>();

        public int Count => pages.Count;

        public RadFixedPage AddPage()
        {
            var page = new RadFixedPage();
            pages.Add(page);
            return page;
        }

        public IEnumerator<RadFixedPage> GetEnumerator() => pages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A page: its size and what was drawn on it, in order, at positions from its top left corner.</summary>
    public class RadFixedPage
    {
        public Size Size { get; set; }

        internal List<object> Content { get; } = new List<object>();
    }

    /// <summary>A rectangle as the editor drew it.</summary>
    class RectangleShape
    {
        public Rect Bounds;
        public RgbColor Fill;
        public bool IsStroked;
        public double StrokeThickness;
    }

    /// <summary>An image drawn into the given bounds.</summary>
    class PlacedImage
    {
        public ImageSource Image;
        public Rect Bounds;
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.ColorSpaces
{
    public class RgbColor
    {
        public RgbColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Data
{
    /// <summary>Where the editor draws next: an offset from the page's top left corner.</summary>
    public class SimplePosition
    {
        internal double X { get; private set; }
        internal double Y { get; private set; }

        public void Translate(double offsetX, double offsetY)
        {
            X += offsetX;
            Y += offsetY;
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
    /// <summary>An encoded image (JPEG, PNG ...) read from the stream, and its size in pixels.</summary>
    public class ImageSource
    {
        public ImageSource(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            Data = copy.ToArray();
            var info = SixLabors.ImageSharp.Image.Identify(Data) ?? throw new NotSupportedException("The stream holds no image of a known format.");
            Width = info.Width;
            Height = info.Height;
        }

        public int Width { get; }
        public int Height { get; }

        internal byte[] Data { get; }
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
    public enum HorizontalAlignment { Center }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    public class GraphicProperties
    {
        public double StrokeThickness { get; set; } = 1;
        public bool IsStroked { get; set; } = true;
        public RgbColor FillColor { get; set; } = new RgbColor(0, 0, 0);
    }

    /// <summary>A line of images, laid out side by side and centred in the width it is drawn in.</summary>
    public class Block
    {
        internal List<ImageSource> Images { get; } = new List<ImageSource>();

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public void InsertImage(ImageSource source) => Images.Add(source);
    }

    /// <summary>Draws on a page at its position, with its graphic properties; an image pixel is one device-independent pixel.</summary>
    public class FixedContentEditor
    {
        readonly RadFixedPage page;

        public FixedContentEditor(RadFixedPage page)
        {
            this.page = page;
        }

        public GraphicProperties GraphicProperties { get; } = new GraphicProperties();
        public SimplePosition Position { get; } = new SimplePosition();

        public void DrawRectangle(Rect rectangle)
        {
            page.Content.Add(new RectangleShape
            {
                Bounds = new Rect(Position.X + rectangle.X, Position.Y + rectangle.Y, rectangle.Width, rectangle.Height),
                Fill = GraphicProperties.FillColor,
                IsStroked = GraphicProperties.IsStroked,
                StrokeThickness = GraphicProperties.StrokeThickness
            });
        }

        public void DrawBlock(Block block, Size availableSize)
        {
            double width = 0;
            foreach (var image in block.Images)
                width += image.Width;
            var x = (availableSize.Width - width) / 2;
            foreach (var image in block.Images)
            {
                page.Content.Add(new PlacedImage { Image = image, Bounds = new Rect(Position.X + x, Position.Y, image.Width, image.Height) });
                x += image.Width;
            }
        }
    }
}
