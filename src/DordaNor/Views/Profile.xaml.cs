/*
 * Shows the logged-in user's profile details and photo, all read from AppSettings. The constructor
 * fills the labels from stored values straight away, then fetches the simple profile in the
 * background and refills them if that call succeeds. The buttons either open the change-password
 * page on the current tab or go back home through the tabbed page at the bottom of the navigation
 * stack.
 */
using Flurl.Http;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DordaNor.Views.UserPages;
using DordaNor.Localization;
using DordaNor.libs;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.UserDto;
using System.Threading.Tasks;
using System.IO;

namespace DordaNor.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Profile : ContentPage
	{
		public Profile()
		{
            InitializeComponent();

            // For a guest nothing is filled, so the page keeps its XAML defaults.
            if (AppSettings.isLoggedIn())
            {
                // Placeholder photo, which stays unless a stored image decodes.
                imageProfile.Source = "user_profile_1.png";

                labelScore.IsVisible = libs.AppSettings.TENANTHASGIFT; 
                LoadProfileInf();
                // Not awaited, so the constructor returns while the fetch runs and the stored
                // values show first.
                LoadAsync();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task LoadAsync()
        {
            loadingIndicator1.ShowIndicator = true;
            // Task.Run keeps the profile request off the UI thread while the indicator shows.
            var outputResult = await Task.Run(() => libs.EnvController.UserController.GetUserSimpleProfile());
            if (outputResult.success == true)
            {
                LoadProfileInf();
            }
            loadingIndicator1.ShowIndicator = false;
        }

        private void LoadProfileInf()
        {
            labelPhoneNumber.Text = libs.AppSettings.USERPHONENUMBER;
            labelUsername.Text = libs.AppSettings.USERNAME;
            labelEmailAddress.Text = libs.AppSettings.USEREMAILADDRESS;
            labelFullname.Text = libs.AppSettings.FULLNAME;
            // Puts the score in place of the ###puan### token, so a score of 40 shows as "40"
            // inside the localized text.
            labelScore.Text = MobileResource.Puan__.Replace("###puan###", libs.AppSettings.USERGAMIFICATIONSCORE.ToString());
            string profilePhotoAsBase64String = libs.AppSettings.USERPROFILEIMAGEBASE64STRING;
            if (!string.IsNullOrEmpty(profilePhotoAsBase64String))
            {
                try
                {
                    // Malformed base64 throws here and is logged below, leaving the placeholder
                    // image.
                    Byte[] byteArray = Convert.FromBase64String(profilePhotoAsBase64String);
                    // The factory wraps the same bytes in a new stream each time the image reads
                    // it.
                    imageProfile.Source = ImageSource.FromStream(() => new MemoryStream(byteArray));
                }
                catch (Exception ex)
                {
                    libs.Logger.AddLog(ex);
                }
            }
        }

        private async void ButtonChangePassword_Clicked(System.Object sender, System.EventArgs e)
        {
            // The first page of the main stack is cast to the tabbed page, and ChangePassword is
            // pushed onto the selected tab's navigation.
            await ((MainPageCustomTabbedPage)Application.Current.MainPage.Navigation.NavigationStack.First()).CurrentPage.Navigation.PushAsync(new ChangePassword());
        }

        private async System.Threading.Tasks.Task ButtonBack_ClickedAsync(System.Object sender, System.EventArgs e)
        {
            ((MainPageCustomTabbedPage)Application.Current.MainPage.Navigation.NavigationStack.First()).ReturnHome();
        }
    }
}
