/*
 * Platform service that switches the screen to landscape or portrait.
 */
namespace DordaNor.libs.AppInterface
{
    public interface IOrientationService
    {
        void Landscape();

        void Portrait();
    }
}
