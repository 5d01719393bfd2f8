/*
 * Empty subclass of TabbedPage; adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace DordaNor.libs.CustomControls
{
    public class CustomTabbedPage : TabbedPage
    {
    }
}
