// Stand-in for RadPdfProcessing's PdfFormatProvider: writes a document as a real PDF file and reads one back, through PdfSharpCore.
using System.IO;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Telerik.Documents.Primitives;
using Telerik.Windows.Documents.Fixed.Model;

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf
{
    public class PdfFormatProvider
    {
        /// <summary>One PDF page for each page, of its size, with its rectangles and images drawn in order.</summary>
        public void Export(RadFixedDocument document, Stream output)
        {
            using (var pdf = new PdfDocument())
            {
                foreach (var page in document.Pages)
                {
                    var pdfPage = pdf.AddPage();
                    pdfPage.Width = XUnit.FromPresentation(page.Size.Width);
                    pdfPage.Height = XUnit.FromPresentation(page.Size.Height);
                    using (var graphics = XGraphics.FromPdfPage(pdfPage, XGraphicsUnit.Presentation))
                    {
                        foreach (var item in page.Content)
                        {
                            if (item is RectangleShape rectangle)
                            {
                                var pen = rectangle.IsStroked && rectangle.StrokeThickness > 0 ? new XPen(XColors.Black, rectangle.StrokeThickness) : null;
                                var brush = rectangle.Fill == null ? null : new XSolidBrush(XColor.FromArgb(rectangle.Fill.R, rectangle.Fill.G, rectangle.Fill.B));
                                graphics.DrawRectangle(pen, brush, Bounds(rectangle.Bounds));
                            }
                            else if (item is PlacedImage placed)
                            {
                                using (var image = XImage.FromStream(() => new MemoryStream(placed.Image.Data)))
                                    graphics.DrawImage(image, Bounds(placed.Bounds));
                            }
                        }
                    }
                }
                pdf.Save(output, false);
            }
        }

        /// <summary>A document with one page for each PDF page, of its size; what is drawn on the pages is not read.</summary>
        public RadFixedDocument Import(Stream input)
        {
            var document = new RadFixedDocument();
            using (var pdf = PdfReader.Open(input, PdfDocumentOpenMode.Import))
            {
                foreach (PdfPage pdfPage in pdf.Pages)
                    document.Pages.AddPage().Size = new Size(pdfPage.Width.Presentation, pdfPage.Height.Presentation);
            }
            return document;
        }

        static XRect Bounds(Rect rect) => new XRect(rect.X, rect.Y, rect.Width, rect.Height);
    }
}
