using System;
using System.IO;
using System.Threading.Tasks;
using dordaNor.Services.Interfaces;
using Flurl;
using Flurl.Http;

namespace dordaNor
{
    /// <summary>
    /// The app's client of its document portal. Every route is relative to Settings.PortalUrl,
    /// read at each call, since the account page stores a new address before it pings; the
    /// sender is named by the login passed, with no token.
    /// </summary>
    public class EnvServiceAgent : IEnvServiceAgent
    {
        static Url Route(string route)
        {
            return Settings.PortalUrl.AppendPathSegment(route);
        }

        /// <summary>
        /// False, rather than an exception, for a portal that is not there.
        /// </summary>
        public async Task<bool> Ping()
        {
            try
            {
                return await Route("Ping").GetJsonAsync<bool>();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<ValidateUserResponse> LoginUser(User user)
        {
            try
            {
                return await Route("LoginUser").PostJsonAsync(user).ReceiveJson<ValidateUserResponse>();
            }
            catch (FlurlHttpException)
            {
                return null;
            }
        }

        public async Task<SendFormResponse> SendForm(string fileName, string xmlData)
        {
            try
            {
                return await Route("SendForm").PostJsonAsync(new { FileName = fileName, XmlData = xmlData }).ReceiveJson<SendFormResponse>();
            }
            catch (FlurlHttpException)
            {
                return null;
            }
        }

        public async Task<bool> SendDoc(string fileName, string docGuid, Stream stream)
        {
            try
            {
                return await Route("SendDoc").PostMultipartAsync(mp => mp
                    .AddString("fileName", fileName)
                    .AddString("docGuid", docGuid)
                    .AddFile("file", stream, docGuid + ".pdf", "application/pdf")).ReceiveJson<bool>();
            }
            catch (FlurlHttpException)
            {
                return false;
            }
        }

        public async Task<bool> UploadFile(Stream stream, string filename, Guid docGuid)
        {
            try
            {
                return await Route("UploadFile").PostMultipartAsync(mp => mp
                    .AddString("fileName", filename)
                    .AddString("guid", docGuid.ToString())
                    .AddFile("file", stream, filename)).ReceiveJson<bool>();
            }
            catch (FlurlHttpException)
            {
                return false;
            }
        }

        /// <summary>
        /// The body of GET {PortalUrl}/{apiMethod}; apiMethod keeps its '&amp;' as written.
        /// </summary>
        public Task<Stream> GetData<T>(string apiMethod)
        {
            return Route(apiMethod).GetStreamAsync();
        }
    }
}
