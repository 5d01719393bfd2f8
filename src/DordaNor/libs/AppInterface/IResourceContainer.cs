/*
 * Platform service that returns the string stored under a given key.
 */
namespace DordaNor.libs.AppInterface
{
    public interface IResourceContainer
    {
        string GetString(string key);
    }
}
