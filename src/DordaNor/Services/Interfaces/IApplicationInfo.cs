/*
 * Contract for a single call that reports the application version as a string.
 */
namespace dordaNor.Services.Interfaces
{
    public interface IApplicationInfo
    {
        string GetApplicationVersion();
    }
}
