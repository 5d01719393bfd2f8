using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using dordaNor;
using dordaNor.Helpers;
using dordaNor.ViewModels;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>The rules the document-capture app rests on: its field configuration, translations, PDF, document store and portal client.</summary>
    public class DocCaptureRuleTests
    {
        public DocCaptureRuleTests()
        {
            Environment.SetEnvironmentVariable("DORDANOR_DATA", Path.Combine(Path.GetTempPath(), "dordanor-" + Guid.NewGuid()));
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
            Settings.LangId = 0;
            Assert.Equal("ZRÓB ZDJĘCIE DOKUMENTU", ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE"));
            Settings.LangId = 1;
            Assert.Equal("TAKE PICTURE", ResourceHelper.GetResource("TAKE_SCAN", "TAKE PICTURE"));
        }

        [Fact]
        public void TwoPicturesMakeAPdfOfTwoPagesOfTheirSizes()
        {
            DordaNorApp.FieldsConfig = EmbeddedSettings();
            var scan = new CropImageViewModel(null);
            foreach (var (width, height) in new[] { (640, 480), (300, 500) })
            {
                var picture = new MemoryStream();
                using (var image = new Image<Rgb24>(width, height, new Rgb24(250, 120, 0)))
                    image.SaveAsJpeg(picture);
                DordaNorApp.ImgStream.Add(picture);
            }
            scan.CurrentScanedDoc.DocName = "scan-" + Guid.NewGuid();
            var pdf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), scan.CurrentScanedDoc.DocName + ".pdf");
            try
            {
                scan.SavePdf();

                var doc = new DocViewModel(scan.CurrentScanedDoc, false);
                doc.DocumentPreviewCommand.Execute(null);

                Assert.Equal(new[] { (640.0, 480.0), (300.0, 500.0) }, doc.DocPreview.Pages.Select(p => (Math.Round(p.Size.Width, 3), Math.Round(p.Size.Height, 3))));
            }
            finally
            {
                File.Delete(pdf);
            }
        }
    
        [Fact]
        public void StoredDocumentsSurviveARestartAndAreListedBySentState()
        {
            var data = Environment.GetEnvironmentVariable("DORDANOR_DATA");
            SettingHelper.SetProperties(new ScannedDoc { DocName = "a", TypeId = 1, Fields = new List<Field> { new Field { Name = "Number", Type = TypeEnum.Text, Value = "FV/1" } } });
            SettingHelper.SetProperties(new ScannedDoc { DocName = "b" });
            SettingHelper.SetProperties(new ScannedDoc { DocName = "b", State = true });

            Environment.SetEnvironmentVariable("DORDANOR_DATA", data + "-other");
            Assert.Empty(SettingHelper.GetPropertyList(false));
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);

            Assert.Equal(new[] { "a" }, SettingHelper.GetPropertyList(false));
            Assert.Equal(new[] { "b" }, SettingHelper.GetPropertyList(true));
            var a = SettingHelper.GetProperties("a").Result;
            Assert.Equal(("Number", TypeEnum.Text, "FV/1"), (a.Fields[0].Name, a.Fields[0].Type, a.Fields[0].Value));
        }

        [Fact]
        public async Task ADeadPortalGivesFalseAndNullInsteadOfThrowing()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Settings.PortalUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            var agent = new EnvServiceAgent();

            Assert.False(await agent.Ping());
            Assert.Null(await agent.LoginUser(new User { Login = "jan", Pass = "secret" }));
            Assert.Null(await agent.SendForm("jan", "<form/>"));
        }
    }
}
