/*
 * Asynchronous service contract with a boolean ping, user login, sending form XML or document
 * streams, and a generic GetData whose result is a raw, unparsed Stream.
 */
using System.IO;
using System.Threading.Tasks;
using dordaNor.Model;

namespace dordaNor.Services.Interfaces
{
    public interface IEnvServiceAgent
    {
        Task<bool> Ping();
        Task<ValidateUserResponse> LoginUser(User user);
        Task<SendFormResponse> SendForm(string fileName, string xmlData);
        Task<bool> SendDoc(string fileName, string docGuid, Stream stream);
        Task<bool> UploadFile(Stream stream, string filename, System.Guid docGuid);
        Task<Stream> GetData<T>(string apiMethod);
    }
}
