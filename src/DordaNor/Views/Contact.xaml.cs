/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using DordaNor.libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contact : ContentPage
    {
        public Contact()
        {
            // Builds the XAML-declared controls; run this before touching them.
            InitializeComponent();
        }
    }
}
