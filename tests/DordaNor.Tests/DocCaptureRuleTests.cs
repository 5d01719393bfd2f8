using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using dordaNor;
using dordaNor.Helpers;
using dordaNor.ViewModels;
using dordaNor.Views;
using DordaNor.Droid;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>The rules the document-capture app rests on: its field configuration, translations, form XML, barcode read, lists and portal client.</summary>
    public class DocCaptureRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with its own data folder
        /// and no settings or documents left by another.
        /// </summary>
        public DocCaptureRuleTests()
        {
            TestDevice.NewData();
        }

        static FieldsConfiguration EmbeddedSettings()
        {
            using (var reader = new StreamReader(typeof(DordaNorApp).Assembly.GetManifestResourceStream("dordaNor.Data.settings.json")))
                return FieldsConfiguration.FromJson(reader.ReadToEnd());
        }

        [Fact]
        public void EmbeddedSettingsGiveTheLanguagesAndTheFormFields()
        {
            var config = EmbeddedSettings();

            Assert.Equal("1.0", config.Version);
            // ScanBarcode is text, and the shipped value parses as false, so by default no barcode
            // is read from pictures.
            Assert.False(bool.Parse(config.ScanBarcode));
            Assert.Equal(new[] { "Polski", "English" }, config.Langs.Select(l => l.Desc));
            var form = Assert.Single(config.Forms);
            Assert.Equal("Invoice", form.Name);
            Assert.Equal(new[] { TypeEnum.Text, TypeEnum.Sum, TypeEnum.Select }, form.Fields.Select(f => f.Type));
            Assert.Equal(new[] { true, false, true }, form.Fields.Select(f => f.FieldRequired));
            Assert.Equal(new[] { "PLN", "EUR" }, form.Fields[2].Selectoptions.Select(o => o.Desc));
        }

        [Fact]
        public void ResourcesComeFromTheChosenLanguageElseTheDefault()
        {
            DordaNorApp.FieldsConfig = null;
            Assert.Equal("TAKE PICTURE", ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE"));

            DordaNorApp.FieldsConfig = EmbeddedSettings();
            // LangId picks an entry of Langs by position: 0 is Polski, whose translation differs,
            // and 1 is English, which gives the same text as the fallback.
            Settings.LangId = 0;
            Assert.Equal("ZRÓB ZDJĘCIE DOKUMENTU", ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE"));
            Settings.LangId = 1;
            Assert.Equal("TAKE PICTURE", ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE"));
        }

        [Fact]
        public void TheFormXmlHoldsTheTypeTheFieldsInOrderAndTheBarcodeEscaped()
        {
            Settings.UserN = "jan";
            // The form name and the typed value hold & and <, which the XML has to escape; the
            // Barcode element is not one of the configured fields.
            Settings.FieldsConfiguration = "{'version':'1.0','langs':[{'desc':'Polski','translations':{}},{'desc':'English','translations':{}}],'forms':[{'id':4,'name':'Order & Co','fields':["
                + "{'name':'Number','desc':'Number','type':'text','required':true},{'name':'Amount','desc':'Amount','type':'sum'},"
                + "{'name':'Kind','desc':'Kind','type':'select','selectoptions':[{'desc':'Sale'}]}]}]}";
            // Launch comes first, because the push below goes through the app's MasterDetailPage.
            Phone.Launch(typeof(DocCaptureActivity));
            var doc = new ScannedDoc { DocName = "d", BarCode = "A&B" };
            Phone.Run(() => ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(new DocView(doc, true)));

            Screen.Pick("DocTypes", 0);
            Screen.Type("entNumber", "R&D <1>");
            Screen.Tap("SAVE");

            // XElement.Parse throws on an unescaped & or <, so parsing alone checks the escaping.
            var form = XElement.Parse(Phone.Read(() => ((DocViewModel)Phone.VisiblePages().Last().BindingContext).docXml));
            Assert.Equal(("Order & Co", "jan", doc.DocGuid.ToString()), ((string)form.Attribute("FormType"), (string)form.Attribute("UserName"), (string)form.Attribute("DocGuid")));
            // Elements follow the configured field order with Barcode appended last; fields left
            // untouched are written as empty elements.
            Assert.Equal(new[] { ("Number", "R&D <1>"), ("Amount", ""), ("Kind", ""), ("Barcode", "A&B") }, form.Elements().Select(e => (e.Name.LocalName, e.Value)));
            // The copy saved under the document name starts with the form name and keeps one
            // untouched field as null, though the XML writes it empty.
            Assert.Equal(new[] { "Order & Co", "R&D <1>", null, "" }, SettingHelper.GetProperties("d").Result.Fields.Select(f => f.Value));
        }

        [Fact]
        public void TheBarcodeIsReadFromThePictureOnlyWhenTheSettingsAskForIt()
        {
            Phone.Launch(typeof(DocCaptureActivity));
            // Each call makes a new 800×600 camera picture, holding the barcode when one is given,
            // and runs FindBarCode on the phone.
            string Read(string scanBarCode, string barcode)
            {
                TestDevice.Camera(800, 600, barcode);
                DordaNorApp.FieldsConfig.ScanBarcode = scanBarCode;
                var scan = Phone.Read(() => new CropImageViewModel(null));
                DordaNorApp.FilePath = Environment.GetEnvironmentVariable("DORDANOR_PICTURE");
                DordaNorApp.ImgStream.Add(new MemoryStream());
                // A sentinel, so a result that never arrives fails the assertions instead of
                // reading as null.
                string code = "not read";
                Phone.Run(async () => code = await scan.FindBarCode());
                return code;
            }

            // Off in the settings gives null with no alert; on with no barcode in the picture
            // gives an empty string; on with a barcode gives its text and an alert showing it,
            // which has to be dismissed.
            Assert.Null(Read("false", "FV/2024/117"));
            Assert.Null(Phone.Alert);
            Assert.Equal("", Read("true", null));
            Assert.Equal("FV/2024/117", Read("true", "FV/2024/117"));
            Assert.Equal("FV/2024/117", Phone.Alert.Message);
            Screen.Tap("OK");
        }

        [Fact]
        public void TheListsShowTheSentOrTheUnsentDocumentsOnceEach()
        {
            // One unsent and one sent document; each list is loaded twice, and Assert.Single shows
            // the second load does not add the items again.
            SettingHelper.SetProperties(new ScannedDoc { DocName = "saved" });
            SettingHelper.SetProperties(new ScannedDoc { DocName = "sent", State = true });
            foreach (var (state, title, name) in new[] { (true, "SENT", "sent"), (false, "TEMPORARY", "saved") })
            {
                var list = new DocsListViewModel { State = state };
                list.LoadItemsCommand.Execute(null);
                list.LoadItemsCommand.Execute(null);
                Assert.Equal((title, name), (list.Title, Assert.Single(list.Items).DocName));
            }
        }

        [Fact]
        public async Task ADeadPortalGivesFalseAndNullInsteadOfThrowing()
        {
            // FreeAddress gives an address where nothing listens; the agent's calls must return
            // false and null rather than throw.
            Settings.PortalUrl = TestDevice.FreeAddress() + "/";
            var agent = new EnvServiceAgent();

            Assert.False(await agent.Ping());
            Assert.Null(await agent.LoginUser(new User { Login = "jan", Pass = "secret" }));
            Assert.Null(await agent.SendForm("jan", "<form/>"));
        }
    }
}
