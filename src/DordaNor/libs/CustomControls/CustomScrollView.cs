/*
 * Empty subclass of ScrollView; adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace DordaNor.libs.CustomControls
{
    public class CustomScrollView : ScrollView
    {
    }
}
