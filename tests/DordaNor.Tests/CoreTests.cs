using System;
using System.Globalization;
using System.IO;
using DordaNor.libs;
using DordaNor.libs.Helper;
using DordaNor.Localization;
using DordaNor.Models;
using DordaNor.Models.Dto;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DordaNor.Tests
{
    public class CoreTests
    {
        [Theory]
        [InlineData(16)]
        [InlineData(5000)]
        public void EncryptedReplyDecryptsToTheWholeText(int length)
        {
            var text = JsonConvert.SerializeObject(new string('ş', length));
            var reply = JsonConvert.SerializeObject(new IdeaResponseDto<RequestModel>
            {
                success = true,
                result = new RequestModel { Data = Cryptography.Encrypt(text, AppConstants.MobilePassPhrase) }
            });

            var received = JsonConvert.DeserializeObject<IdeaResponseDto<RequestModel>>(reply);

            Assert.Equal(text, Cryptography.Decrypt(received.result.Data, AppConstants.MobilePassPhrase));
        }

        [Fact]
        public void SettingsSurviveANewStore()
        {
            var data = Path.Combine(Path.GetTempPath(), "dordanor-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);
            AppSettings.USERNAME = "ali";
            AppSettings.TENANTID = 54;
            AppSettings.DEVICEDENSITY = 2.625f;
            AppSettings.ADD_DATA(AppConstants.SettingConstants.EnvSettingsCacheKey, new EnvSettings { FileRootPath = "https://files.example/" });

            Environment.SetEnvironmentVariable("DORDANOR_DATA", data + "-other");
            Assert.Equal(-1, AppSettings.TENANTID);
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);

            Assert.Equal("ali", AppSettings.USERNAME);
            Assert.NotEqual("ali", Plugin.Settings.CrossSettings.Current.GetValueOrDefault("USERNAME", ""));
            Assert.Equal(54, AppSettings.TENANTID);
            Assert.Equal(2.625f, AppSettings.DEVICEDENSITY);
            Assert.Equal("https://files.example/", AppConstants.EnvSettings.FileRootPath);
        }

        [Fact]
        public void MobileResourceGivesTurkishTexts()
        {
            MobileResource.Culture = new CultureInfo("tr-TR");
            Assert.Equal("Giriş Yap", MobileResource.GirisYap);
            Assert.Equal("Uygulamadan Çık", MobileResource.UygulamadanCik);
            Assert.Equal("Devam Etmek İçin--\r\nLütfen Kullanıcı Bilgilerinizi Giriniz", MobileResource.DevamEtmekIcinLutfenKullaniciBilgileriniziGiriniz);
        }
    }
}
