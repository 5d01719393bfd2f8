using Newtonsoft.Json;

namespace DordaNor.libs.Helper
{
    public static class SecurityHelper
    {
        /// <summary>
        /// The object as JSON, encrypted with the pass phrase (Cryptography's layout), e.g. the
        /// SCORM player's token.
        /// </summary>
        public static string GenerateEncryptedToken<T>(T obj, string passPhrase)
        {
            return Cryptography.Encrypt(JsonConvert.SerializeObject(obj), passPhrase);
        }
    }
}
