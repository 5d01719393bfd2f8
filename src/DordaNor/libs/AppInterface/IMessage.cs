/*
 * Platform service that shows a message as a long or short alert.
 */
namespace DordaNor.libs.AppInterface
{
    public interface IMessage
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
