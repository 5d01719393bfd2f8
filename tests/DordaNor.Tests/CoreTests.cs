/*
 * Checks that a reply whose payload is encrypted with the mobile pass phrase decrypts to the whole
 * text after the JSON round trip, and that AppSettings are read from the store of the folder named
 * by DORDANOR_DATA. The tests run one at a time because they share that environment variable and
 * the static settings.
 */
using System;
using DordaNor.libs;
using DordaNor.libs.Helper;
using DordaNor.Models;
using DordaNor.Models.Dto;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DordaNor.Tests
{
    public class CoreTests
    {
        [Fact]
        public void EncryptedReplyDecryptsToTheWholeText()
        {
            // Five thousand two-byte characters make a long non-ASCII text, so a truncated or
            // mis-encoded decryption would show.
            var text = JsonConvert.SerializeObject(new string('ş', 5000));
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
            var data = TestDevice.NewData();
            AppSettings.USERNAME = "ali";
            AppSettings.TENANTID = 54;
            AppSettings.DEVICEDENSITY = 2.625f;
            AppSettings.ADD_DATA(AppConstants.SettingConstants.EnvSettingsCacheKey, new EnvSettings { FileRootPath = "https://files.example/" });

            // Another folder has an empty store, so TENANTID gives its default -1; the values live
            // in the folder's files, not in memory.
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data + "-other");
            Assert.Equal(-1, AppSettings.TENANTID);
            Environment.SetEnvironmentVariable("DORDANOR_DATA", data);

            Assert.Equal("ali", AppSettings.USERNAME);
            // The plain name is not what the shared store holds under USERNAME.
            Assert.NotEqual("ali", Plugin.Settings.CrossSettings.Current.GetValueOrDefault("USERNAME", ""));
            Assert.Equal(54, AppSettings.TENANTID);
            Assert.Equal(2.625f, AppSettings.DEVICEDENSITY);
            Assert.Equal("https://files.example/", AppConstants.EnvSettings.FileRootPath);
        }
    }
}
