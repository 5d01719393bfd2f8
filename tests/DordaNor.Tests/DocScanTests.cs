using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using dordaNor;
using DordaNor.Droid;
using PdfSharpCore.Pdf.IO;
using Portal;
using SkiaSharp;
using StandIn;
using Xunit;
using ZXing;
using ZXing.Common;

namespace DordaNor.Tests
{
    /// <summary>Jobs D4-D6 from the start: DocCaptureActivity on the stand-in phone, signed in on My account, the portal in-process.</summary>
    public class DocScanTests : IDisposable
    {
        readonly string data = Path.Combine(Path.GetTempPath(), "dordanor-" + Guid.NewGuid());
        readonly PortalServer portal;

        public DocScanTests()
        {
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);
            Environment.SetEnvironmentVariable("DORDANOR_PICTURE", Path.Combine(data, "camera.jpg"));
            portal = PortalServer.Start("http://127.0.0.1:0", Path.Combine(data, "portal"));
        }

        public void Dispose() => portal.Dispose();

        /// <summary>The camera's next picture (DORDANOR_PICTURE): a page with grey lines, and a QR code holding barcode when given.</summary>
        internal static void Camera(int width, int height, string barcode = null)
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
                Directory.CreateDirectory(Path.GetDirectoryName(Environment.GetEnvironmentVariable("DORDANOR_PICTURE")));
                using (var file = File.Create(Environment.GetEnvironmentVariable("DORDANOR_PICTURE")))
                    page.Encode(file, SKEncodedImageFormat.Jpeg, 90);
            }
        }

        static (double, double)[] PdfPages(string path)
        {
            using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                return pdf.Pages.Cast<PdfSharpCore.Pdf.PdfPage>().Select(p => (Math.Round(p.Width.Presentation), Math.Round(p.Height.Presentation))).ToArray();
        }

        void SignIn(string login, string password)
        {
            Phone.Launch(typeof(DocCaptureActivity));
            Screen.Type("#1", login);
            Screen.Type("#2", password);
            Screen.Type("#3", portal.Url);
            Screen.Tap("LOGIN");
        }

        void ScanOnePage(int width, int height)
        {
            Camera(width, height);
            Screen.Tap("TAKE PICTURE OF DOCUMENT");
            Screen.Tap("OK");
        }

        [Fact]
        public void AMultiPageScanReadsTheFirstPagesBarcodeAndWritesAPdfPagePerEditedPicture()
        {
            SignIn("anna", "anna123");
            Screen.Menu();
            Screen.Tap("Synchronize");
            Screen.Tap("OK");

            Camera(1000, 700, "FV/2024/117");
            Screen.Tap("TAKE MULTIPAGE SCAN");
            Screen.Tap("Rotate right");
            Screen.Tap("OK");
            Assert.Contains("!! FV/2024/117 [OK]", Screen.Render());
            Screen.Tap("OK");
            Camera(600, 800);
            Screen.Tap("Scan another document >>>");
            Screen.Tap("OK");
            Screen.Tap("Finish multipage scanning");

            Assert.StartsWith("== DocView ==", Screen.Render());
            var doc = SettingHelper.GetProperties(SettingHelper.GetPropertyList(false).Single()).Result;
            Assert.Equal("FV/2024/117", doc.BarCode);
            Assert.Equal(new[] { (700.0, 1000.0), (600.0, 800.0) }, PdfPages(Path.Combine(data, "Documents", doc.DocName + ".pdf")));
        }

        [Fact]
        public void TheFormIsRefusedWithARequiredFieldEmptyThenSentWithThePdf()
        {
            SignIn("jan", "jan123");
            ScanOnePage(700, 1000);
            Screen.Pick("DocTypes", 0);
            Screen.Type("entNumber", "FV/7");
            Screen.Tap("SAVE AND SEND");
            Assert.Contains("!! Error Select a Currency. [OK]", Screen.Render());
            Assert.Empty(portal.State.Received);

            Screen.Tap("OK");
            Screen.Pick("selCurrency", 1);
            Screen.Tap("SAVE AND SEND");

            Assert.Contains("!! Scanned doc was send. [OK]", Screen.Render());
            Screen.Tap("OK");
            var form = XElement.Load(portal.State.Received[0]);
            Assert.Equal(("Invoice", "jan"), ((string)form.Attribute("FormType"), (string)form.Attribute("UserName")));
            Assert.Equal(new[] { "FV/7", "", "EUR" }, form.Elements().Select(e => e.Value));
            Assert.Equal(Path.Combine(portal.State.Folder, "jan", form.Attribute("DocGuid").Value + ".pdf"), portal.State.Received[1]);
            Assert.Equal(new[] { (700.0, 1000.0) }, PdfPages(portal.State.Received[1]));
        }

        [Fact]
        public void ASavedDocumentIsListedAsTemporaryAndEditableThenAsSentAndReadOnly()
        {
            SignIn("jan", "jan123");
            ScanOnePage(700, 1000);
            Screen.Pick("DocTypes", 0);
            Screen.Type("entNumber", "FV/8");
            Screen.Pick("selCurrency", 0);
            Screen.Tap("SAVE");
            Screen.Tap("HOME");

            Screen.Tap("TEMPORARY");
            var name = SettingHelper.GetPropertyList(false).Single();
            Screen.Tap(name);
            var screen = Screen.Render();
            Assert.Contains("entNumber: FV/8", screen);
            Assert.Contains("selCurrency: *PLN* | EUR", screen);

            Screen.Tap("SAVE AND SEND");
            Screen.Tap("OK");
            Screen.Tap("TEMPORARY");
            Assert.DoesNotContain(name, Screen.Render());
            Screen.Tap("HOME");
            Screen.Tap("SENT");
            Screen.Tap(name);
            screen = Screen.Render();
            Assert.Contains("\nFV/8\n", screen);
            Assert.DoesNotContain("entNumber", screen);
            Assert.DoesNotContain("SAVE", screen);
            Screen.Tap("Show document");
            Assert.Contains("1 pages, page 1", Screen.Render());
        }
    }
}
