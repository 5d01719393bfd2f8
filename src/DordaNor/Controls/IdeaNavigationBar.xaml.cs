/*
 * Reusable navigation bar view whose button handlers each push a newly created page onto the
 * host's navigation stack with animation. Pages are never reused, so every tap adds another page
 * to the stack.
 */
using System;
using DordaNor.libs.EnvController;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdeaNavigationBar : ContentView
    {
        public IdeaNavigationBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Navigation comes from the page hosting this view, so that page must sit inside a
        /// NavigationPage for PushAsync to work.
        /// </summary>
        private void Btn_Profile_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.Profile(), true);
        }

        private void Btn_Message_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.Contact(), true);
        }

        private void Btn_Home_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Views.MainMenu(EnvConsts.AppPage.None, false), true);
        }

        private void Btn_Settings_Clicked(object sender, EventArgs e)
        {
        }

        private void Btn_Logout_Clicked(object sender, EventArgs e)
        {
            // Login is pushed on top, so earlier pages stay beneath it on the stack.
            Navigation.PushAsync(new Login(), true);
        }
    }
}
