/*
 * Code-behind for a home page that uses a HomeViewModel as its binding context and runs each
 * button action only after a camera and storage permission check passes. The two list buttons set
 * the view model's State flag and then run ShowItemsCommand. The two add buttons set the app-wide
 * IsMulitPage flag and then open CropImageView modally inside a NavigationPage, so the flag is
 * already set when that page is pushed.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using dordaNor.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace dordaNor.Views
{
    [DesignTimeVisible(false)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Casts BindingContext again on every access, so it yields null if the binding context is
        /// ever replaced with an object of another type.
        /// </summary>
        private HomeViewModel _vm =>
            BindingContext as HomeViewModel;

        public HomePage()
        {
            InitializeComponent();

            BindingContext = new HomeViewModel();
        }
      

        private async void SentItem_Clicked(object sender, EventArgs e)
        {
            if (await CheckPermissions())
            {
                // State is assigned before Execute: true here for sent items, false in
                // TempItem_Clicked.
                _vm.State = true;
                _vm.ShowItemsCommand.Execute(null);
            }
        }

        private async void TempItem_Clicked(object sender, EventArgs e)
        {
            if (await CheckPermissions())
            {
                _vm.State = false;
                _vm.ShowItemsCommand.Execute(null);
            }
        }

        [Obsolete]
        private async void AddItem_Clicked(object sender, EventArgs e)
        {
            if (await CheckPermissions())
            {
                DordaNorApp.IsMulitPage = false;
                await Navigation.PushModalAsync(new NavigationPage(new CropImageView()));
            }
        }

        [Obsolete]
        private async void AddMultiItem_Clicked(object sender, EventArgs e)
        {
            if (await CheckPermissions())
            {
                DordaNorApp.IsMulitPage = true;
                await Navigation.PushModalAsync(new NavigationPage(new CropImageView()));
            }
        }

        /// <summary>
        /// Returns true only if both camera and storage end up Granted, and checks camera first. A
        /// permission is requested only when its first check is not Granted. For example, if camera
        /// is Granted and storage stays Denied after the request, the method returns false.
        /// </summary>
        private async Task<bool> CheckPermissions()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);


            if (cameraStatus != PermissionStatus.Granted)
            {
                // On iOS, an explanatory alert is shown and awaited before the permission request.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await DisplayAlert("Need camera.", "This app needs access to the camera to scan your documents.", "OK");
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                // The request result replaces the first status, so a refused prompt leaves it not
                // Granted.
                cameraStatus = results[Permission.Camera];
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                storageStatus = results[Permission.Storage];
            }

            return (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted);
        }


      
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            
        }
    }
}
