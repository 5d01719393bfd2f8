using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dordaNor.ViewModels;
using dordaNor.Controls;

namespace dordaNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[DesignTimeVisible(false)]
	public partial class MyAccountPage : ContentPage
	{
		public MyAccountPage ()
		{
            // The view model receives this page's Navigation and is set before
            // InitializeComponent, so XAML bindings resolve against it as the markup loads.
            BindingContext = new MyAccountViewModel(Navigation);

			InitializeComponent();

            // When Settings.UserN is null or empty, every toolbar item from the markup is removed.
            if (string.IsNullOrEmpty(Settings.UserN))
            {
                ToolbarItems.Clear();
            }
        }

        public void BackToHomePage_Clicked(object sender, EventArgs e)
        {
            // Replaces the application's root page instead of popping, discarding the current
            // navigation stack.
            Application.Current.MainPage = new MainPage();
        }

    }
}
