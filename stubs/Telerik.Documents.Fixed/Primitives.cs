// Stand-in for Telerik Document Processing's primitives (Telerik.Documents.Primitives, Telerik.Windows.Documents.Media): sizes in device-independent pixels (1/96 inch).
namespace Telerik.Documents.Primitives
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}

namespace Telerik.Windows.Documents.Media
{
    public static class Unit
    {
        public static double MmToDip(double millimeters) => millimeters * 96 / 25.4;
    }
}
