using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using dordaNor;
using DordaNor.Droid;
using PdfSharpCore.Pdf.IO;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Jobs D4-D6 from the start: DocCaptureActivity on the stand-in phone, signed in on My account, the portal in-process.</summary>
    public class DocScanTests : PortalBackend
    {
        static (double, double)[] PdfPages(string path)
        {
            using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                return pdf.Pages.Cast<PdfSharpCore.Pdf.PdfPage>().Select(p => (Math.Round(p.Width.Presentation), Math.Round(p.Height.Presentation))).ToArray();
        }

        /// <summary>
        /// A 700×1000 picture without a barcode, taken and accepted in the editor unchanged; the
        /// form page comes next.
        /// </summary>
        static void ScanOnePage()
        {
            TestDevice.Camera(700, 1000);
            Screen.Tap("TAKE PICTURE OF DOCUMENT");
            Screen.Tap("OK");
        }

        [Fact]
        public void AMultiPageScanReadsTheFirstPagesBarcodeAndWritesAPdfPagePerEditedPicture()
        {
            // Synchronizing loads this user's portal settings before the scan; the embedded ones
            // do not ask for the barcode.
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn("anna", "anna123");
            Screen.Menu();
            Screen.Tap("Synchronize");
            Screen.Tap("OK");

            // A 1000×700 landscape picture rotated right becomes 700×1000, the first PDF page's
            // size, so the page follows the edited picture rather than the camera's.
            TestDevice.Camera(1000, 700, "FV/2024/117");
            Screen.Tap("TAKE MULTIPAGE SCAN");
            Screen.Tap("Rotate right");
            Screen.Tap("OK");
            // The barcode is shown in an alert once the first page is accepted; alerts render as
            // "!! text [OK]".
            Assert.Contains("!! FV/2024/117 [OK]", Screen.Render());
            Screen.Tap("OK");
            TestDevice.Camera(600, 800);
            Screen.Tap("Scan another document >>>");
            Screen.Tap("OK");
            Screen.Tap("Finish multipage scanning");

            Assert.StartsWith("== DocView ==", Screen.Render());
            // One unsent document exists, so Single names it; its barcode is the first page's, and
            // the second, unrotated 600×800 page keeps its size.
            var doc = SettingHelper.GetProperties(SettingHelper.GetPropertyList(false).Single()).Result;
            Assert.Equal("FV/2024/117", doc.BarCode);
            Assert.Equal(new[] { (700.0, 1000.0), (600.0, 800.0) }, PdfPages(Path.Combine(Data, "Documents", doc.DocName + ".pdf")));
        }

        [Fact]
        public void TheFormIsRefusedWithARequiredFieldEmptyThenSentWithThePdf()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();
            ScanOnePage();
            Screen.Pick("DocTypes", 0);
            Screen.Type("entNumber", "FV/7");
            Screen.Tap("SAVE AND SEND");
            Assert.Contains("!! Error Select a Currency. [OK]", Screen.Render());
            // Nothing is uploaded while a required field is empty: the check comes before sending.
            Assert.Empty(Server.State.Received);

            Screen.Tap("OK");
            Screen.Pick("selCurrency", 1);
            Screen.Tap("SAVE AND SEND");

            Assert.Contains("!! Scanned doc was send. [OK]", Screen.Render());
            Screen.Tap("OK");
            // The form XML arrives first, then the PDF, stored under the user's folder by the
            // document's DocGuid; the untouched sum is sent empty.
            var form = XElement.Load(Server.State.Received[0]);
            Assert.Equal(("Invoice", "jan"), ((string)form.Attribute("FormType"), (string)form.Attribute("UserName")));
            Assert.Equal(new[] { "FV/7", "", "EUR" }, form.Elements().Select(e => e.Value));
            Assert.Equal(Path.Combine(Server.State.Folder, "jan", form.Attribute("DocGuid").Value + ".pdf"), Server.State.Received[1]);
            Assert.Equal(new[] { (700.0, 1000.0) }, PdfPages(Server.State.Received[1]));
        }

        [Fact]
        public void TwoFieldsWhoseNamesBeginAlikeAreSentWithTheirOwnValues()
        {
            var jan = Server.State.Find("jan");
            // Swaps the Total sum field for a ShopAddress text field, whose name begins with that
            // of the existing Shop field; the string must match the settings' raw text exactly,
            // spacing included, or nothing is replaced.
            jan.Settings = JsonDocument.Parse(jan.Settings.GetRawText().Replace("\"name\": \"Total\", \"desc\": \"Total\", \"type\": \"sum\"", "\"name\": \"ShopAddress\", \"desc\": \"Shop address\", \"type\": \"text\"")).RootElement;
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();
            Screen.Menu();
            // Synchronizing brings the changed form to the phone before the scan.
            Screen.Tap("Synchronize");
            Screen.Tap("OK");
            ScanOnePage();
            Screen.Pick("DocTypes", 1);
            Screen.Type("entShop", "Corner shop");
            Screen.Type("entShopAddress", "Long St 5");
            Screen.Tap("SAVE AND SEND");
            Screen.Tap("OK");

            var form = XElement.Load(Server.State.Received[0]);
            // Each element carries its own field's value, so the two fields are not mixed up by
            // their shared name prefix.
            Assert.Equal(new[] { ("Shop", "Corner shop"), ("ShopAddress", "Long St 5") }, form.Elements().Select(e => (e.Name.LocalName, e.Value)));
        }

        [Fact]
        public void ASavedDocumentIsListedAsTemporaryAndEditableThenAsSentAndReadOnly()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            SignIn();
            ScanOnePage();
            Screen.Pick("DocTypes", 0);
            Screen.Type("entNumber", "FV/8");
            Screen.Pick("selCurrency", 0);
            Screen.Tap("SAVE");
            Screen.Tap("HOME");

            Screen.Tap("TEMPORARY");
            // The only unsent document's name is the list item to tap.
            var name = SettingHelper.GetPropertyList(false).Single();
            Screen.Tap(name);
            var screen = Screen.Render();
            Assert.Contains("entNumber: FV/8", screen);
            // Reopened from TEMPORARY, the form is editable with its values, and the chosen option
            // renders between stars.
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
